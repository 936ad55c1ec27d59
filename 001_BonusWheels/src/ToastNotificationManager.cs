/*
 * Shows queued notifications as toasts one at a time, ordered by the priority stored under "z" in
 * each notification's data. LateUpdate starts a toast only while CanShowToasts is true and none is
 * on screen. ShowToast picks a prefab by notification name, and BeginToast counts Timer up to
 * DisplayTime in a coroutine. When the count ends, the toast's exit tween plays and the slot is
 * freed. Once the queue drains, quick mode resets and onNotifsComplete fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ToastNotificationManager : MonoSingleton<ToastNotificationManager>
{
	public delegate void NotifCompleteDelegate();

	public const string SIMPLE_MESSAGE = "simple_message"; // used for like notes etc.
	public const string DAILY_GOAL = "dailygoal";
	public const string ACHIEVEMENT = "achievement";
	public const string CLUB_POINTS = "club_points";

	public const int PRIORITY_FIRST = 1;
	public const int PRIORITY_MIDDLE = 50;
	public const int PRIORITY_LAST = 100;

	public const int PRIORITY_SHIFTUP = -10;
	public const int PRIORITY_SHIFTBACK = 10;

	[SerializeField] private PrefabsFromFolder prefabsFromFolder;

	public bool CanShowToasts
	{
		get{ return canShowToasts; }
		set{ canShowToasts = value; }
	}

	private Queue<Notification> toastsToShow = new Queue<Notification>();
	private bool canShowToasts = false;
	private float _displayTime = 4.5f;
	private float _quickDisplayTime = 3.5f;

	private GameObject currentToastObject = null;
	private float _timer = 0;

	private float Timer
	{
		get {return _timer;}
		set {_timer = value;}
	}

	private float DisplayTime
	{
		get
		{
			if(wasMultipleInQueue)
				return _quickDisplayTime;
			return _displayTime;
		}
	}

	private bool wasMultipleInQueue = false;

	public NotifCompleteDelegate onNotifsComplete = null;

	void Awake()
	{
		CacheInstance();
	}

	public void AddNotificationToQueue(Notification n, int priority = PRIORITY_MIDDLE)
	{
		// Add throws if the data already has a "z" entry, so the same Notification object cannot
		// be queued twice.
		n.data.Add("z", priority);//optional parameter for ordering in the queue
		toastsToShow.Enqueue(n);// append notification to display queue
		// A second waiting toast or one already on screen switches every toast to the 3.5 second
		// time until the queue empties; this includes the toast currently showing, because
		// DisplayTime is read each frame.
		if(toastsToShow.Count > 1 || currentToastObject != null)
		{
			wasMultipleInQueue = true;
		}
		SortQueue();
	}

	public void EmergencyRemoveFromQueue(string name,string key, object data)
	{
		List<Notification> list = this.toastsToShow.ToList();
		// Removes every queued notification with this name whose data[key] equals data; the toast
		// already on screen is not touched.
		list.RemoveAll(x => (x.name==name && x.data.ContainsKey(key) && object.Equals(x.data[key], data))  );
		this.toastsToShow = new Queue<Notification>(list);
	}

	private void SortQueue()
	{
		// OrderBy is stable and ascending, so lower numbers come first and equal priorities keep
		// arrival order: queuing A at 50 and then B at 1 gives B, A. The "z" value must parse as
		// an int.
		toastsToShow = new Queue<Notification>(toastsToShow.OrderBy(x => int.Parse(x.data["z"].ToString())));//this looks great
	}

	void LateUpdate()
	{
		if(canShowToasts && toastsToShow.Count > 0 && currentToastObject == null)// check if we will display a toast
		{
			ShowToast();
		}
	}

	private void ShowToast()
	{
		Notification toast = toastsToShow.Dequeue();// get first toast to show

		// A name matching none of the four branches is dequeued and dropped unshown;
		// currentToastObject stays null, so the next LateUpdate moves on to the next toast.
		if(toast.name.Equals(SIMPLE_MESSAGE) && toast.data[SIMPLE_MESSAGE] != null)
		{
			SimpleMessageToast s = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<SimpleMessageToast>();
			s.Setup(toast);
			currentToastObject = s.gameObject;
			BeginToast();
		}
		else if(toast.name.Equals(DAILY_GOAL))
		{
			DailyGoalsBannerToast dailyGoalToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<DailyGoalsBannerToast>();
			dailyGoalToast.Setup(toast);
			currentToastObject = dailyGoalToast.gameObject;
			BeginToast();

		}
		else if(toast.name.Equals(ACHIEVEMENT))
		{
			AchievementLevelBanner achievementToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<AchievementLevelBanner>();
			achievementToast.Setup(toast);
			currentToastObject = achievementToast.gameObject;
			BeginToast();
		}
		else if(toast.name.Equals(CLUB_POINTS))
		{
			ClubPointsToast clubPointToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<ClubPointsToast>();
			clubPointToast.Setup(toast);
			currentToastObject = clubPointToast.gameObject;
			BeginToast();
		}
	}

	private void BeginToast()
	{
		
		UIEventListener.Get(currentToastObject).onClick += ToastNotificationClicked;
		Timer = 0;
		StartCoroutine(ShowingToast());
	}

	/// <summary>
	/// Jumping Timer to DisplayTime makes the coroutine loop exit on its next check, so a click
	/// ends the toast early.
	/// </summary>
	private void ToastNotificationClicked(GameObject sender = null)
	{
		Timer = DisplayTime;
	}

	private IEnumerator ShowingToast()
	{
		while(Timer < DisplayTime)
		{
			Timer += Time.deltaTime;
			yield return null;
		}

		// Tween group 1 plays when more toasts are waiting and group 2 when this is the last one,
		// so the exit animation can differ between the two cases.
		currentToastObject.GetComponent<UIButtonTween>().tweenGroup = (toastsToShow.Count > 0) ? 1 : 2;
		currentToastObject.GetComponent<UIButtonTween>().Play(true);
		UIEventListener.Get(currentToastObject).onClick -= ToastNotificationClicked;
		currentToastObject = null;

		if(toastsToShow.Count == 0)
		{
			wasMultipleInQueue = false;
			if(onNotifsComplete != null)
				onNotifsComplete.Invoke();
		}
	}
}
