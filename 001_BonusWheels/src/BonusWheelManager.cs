/*
 * Keeps the bonus wheel's spin economy: a count of bought spins, one free spin that returns every
 * Economy periodic interval, whether the jackpot wedge was bought, and the time of the last reset.
 * LoadData pulls these from player properties and PlayerPrefs. The changing methods edit the
 * in-memory copy and then call SaveData to write it back, while Update counts down to the next
 * Reset. Reset and the spin changes dispatch BonusWheelUpdateUI and ReturnToMainWheelScreen on
 * this object's GameObject for BonusWheelWindow. InitializeWheelGrades turns Economy's wheel
 * values into the wedgeGrades the window draws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using pririto.plugins;
using pririto.storage;

public class BonusWheelManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the free-spin flag: 1 while the periodic free spin is unused and 0 once
	/// taken. It is stored apart from the saved player properties.
	/// </summary>
	const string ONE_FREE_SPIN_KEY = "wheel_free_spin";

	/// <summary>
	/// Look of one distinct prize value on the wheel. InitializeWheelGrades fills value at runtime
	/// in descending order, so index 0 holds the largest prize, and uniqueName "Jackpot" marks the
	/// wedge that PrepareWheel orients toward.
	/// </summary>
	[System.Serializable]
	public class WedgeGrade
	{
		public float value;
		public string uniqueName = string.Empty;
		public Color textColor = Color.white;
		public Color effectColor = Color.white;
		public Color wedgeColor = Color.white;
		public Color frameColor = Color.white;
	}

	static BonusWheelManager _instance = null;
	/// <summary>
	/// Searches the scene whenever nothing is cached, so it returns null when no manager is
	/// present; HardReset and BonusWheelWindow check for that.
	/// </summary>
	public static BonusWheelManager Instance {
		get {
			if (_instance == null) {
				_instance = (BonusWheelManager)GameObject.FindObjectOfType (typeof(BonusWheelManager));
			}
			return _instance;
		}
	}

	public static bool GameHasBonusWheel {
		get {
			// True only for that one game and umbrella pairing.
			return SlotsApp.game == GlobalGameNames.GameNames.Rhodeyland && SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Affirm;
		}
	}

	public static bool OpenedWheelVoluntarily = false;

	/// <summary>
	/// The Unix-epoch last spin makes BonusAvailable true at once. Bought spins and the jackpot
	/// purchase go to zero and the free-spin flag is set; then the live instance, if any, resets
	/// too.
	/// </summary>
	public static void HardReset ()
	{
		App.Player.Properties.last_wheel_spin = JsonDictionary.UnixTimeZero;
		App.Player.Properties.wheel_spins = 0;
		App.Player.Properties.twoJackpotWedges = 0;
		PlayerPrefs.SetInt (ONE_FREE_SPIN_KEY, 1);

		if (Instance != null) {
			Instance.Reset ();
		}
	}

	public void HackResetTimeToShortTimeRemaining ()
	{
		// Backdates the last spin so only 30 seconds of the interval remain; with a 3600-second
		// interval it is set 3570 seconds in the past. Both the saved time and the live countdown
		// field change.
		App.Player.Properties.last_wheel_spin = lastResetTime = DateTimeCheat.UtcNow.AddSeconds (-(Economy.getPeriodicIntervalSeconds () - 30));
	}

	public string TimerMessage {
		get { 
			if (remaining.TotalSeconds < 0) {
				return "0:00:00"; //instead of returning negative numbers
			}

			// Example: 1 h 5 min 7 s gives "1:05:07"; hours are not zero-padded.
			string output = remaining.Hours.ToString () + ":"
			                + remaining.Minutes.ToString ("00") + ":"
			                + remaining.Seconds.ToString ("00");

			return output;
		}
	}

	public bool HasPurchasedJackpotWedge {
		get { return hasPurchasedJP; }
	}

	public bool ResetToggle { get; set; }

	/// <summary>
	/// Reads the saved values directly, so it works without a manager instance; the free-spin key
	/// adds 0 or 1.
	/// </summary>
	public static int NumberOfSpinsStatic {
		get { return (App.Player.Properties.wheel_spins + PlayerPrefs.GetInt (ONE_FREE_SPIN_KEY, 0)); }
	}

	public bool FreeSpinAvailable {
		get { return oneFreeSpin > 0; }
	}

	public int NumberOfSpins {
		get {
			return numberOfSpins + oneFreeSpin; //oneFreeSpin will return 1 if true and 0 if false
		}
	}

	/// <summary>
	/// Positive while waiting, and negative once a full interval has passed since the saved last
	/// spin.
	/// </summary>
	public static TimeSpan GetTimeUntilNextBonusWheelSpin ()
	{
		return App.Player.Properties.last_wheel_spin.AddSeconds (Economy.getPeriodicIntervalSeconds ()) - DateTimeCheat.UtcNow;
	}

	void OnLevelWasLoaded ()
	{
		// On returning to the lobby the grades are rebuilt and a due free spin is granted; the
		// wheel window opens if a free spin is waiting.
		if (GameLevelLoadLogic.GetCurrentLoadedScene () == eAvailableSceneIDs.LOBBY) {
			InitializeWheelGrades ();
			if(BonusAvailable())
				Reset ();

			if (FreeSpinAvailable) {
				ShowWindow (128);
			}
		}
	}

	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDataReady");
	}

	public void OnDataReady ()
	{
		// Remembered so the wheel is rebuilt only when loading changes the jackpot purchase. A
		// spinning window is not repainted, so the result wedge stays where the running tween
		// expects it.
		var oldPurchased = hasPurchasedJP;
		LoadData ();

		if (hasPurchasedJP != oldPurchased) { //We need to refresh our wheel to get a new one
			InitializeWheelGrades ();
			if (ConnectionlessPopupSingleton<BonusWheelWindow>.Exists () && !ConnectionlessPopupSingleton<BonusWheelWindow>.Instance.IsSpinning) {
				ConnectionlessPopupSingleton<BonusWheelWindow>.Instance.PrepareWheel ();
			}
		}
	}

	public bool BonusAvailable ()
	{
		// Example: with an interval of 3600 and a last spin 3700 seconds ago, this returns true.
		return (DateTimeCheat.UtcNow - App.Player.Properties.last_wheel_spin).TotalSeconds >= Economy.getPeriodicIntervalSeconds ();
	}

	void OnEnable ()
	{
		//Updating what is used in the game at a necessary time
		LoadData ();
		// Loads before building the grades so the jackpot purchase is known. Reset runs only when
		// a full interval has passed since the saved spin.
		InitializeWheelGrades ();

		if (!BonusAvailable ())
			return;

		Reset ();
	}

	void Update ()
	{
		// Reset sets lastResetTime to now, so once remaining goes negative it fires a single time
		// and the countdown restarts at a full interval.
		remaining = lastResetTime.AddSeconds (Economy.getPeriodicIntervalSeconds ()) - DateTimeCheat.UtcNow;

		if (remaining.TotalSeconds < 0) {
			Reset ();
		}

		// Editor only: pressing 9 forces a Reset.
		if (UnityEngine.Application.isEditor) {
			if (UnityEngine.Input.GetKeyDown ("9")) {
				Reset ();
			}
		}
	}

	public void RemoveSpins (int v)
	{
		// The free spin is used first, and then v is ignored; bought spins drop by v only when no
		// free spin is left. With one free spin and 3 bought spins, RemoveSpins(1) leaves 0 free
		// and 3 bought.
		if (oneFreeSpin > 0) {
			oneFreeSpin = 0;
		} else {
			numberOfSpins -= v;
		}

		SendUpdateUI ();
		SaveData ();
	}

	public void AddSpins (int v)
	{		
		numberOfSpins += v;
		SendUpdateUI ();
		SaveData ();
	}

	/// <summary>
	/// Changes saved player data only, not this instance's numberOfSpins; the next LoadData picks
	/// it up.
	/// </summary>
	public static void AddSpinsToPlayerData (int number)
	{
		App.Player.Properties.wheel_spins += number;
		App.Player.SaveState ();
	}

	public void JackpotWedgePurchased ()
	{
		// The flag is set before InitializeWheelGrades and PrepareWheel, so the rebuilt grades and
		// wheel are made after the purchase is recorded. SaveData then persists the flag together
		// with the extra spin.
		hasPurchasedJP = true;
		AddSpins (1);
		InitializeWheelGrades ();

		//Update UI
		ConnectionlessPopupSingleton<BonusWheelWindow>.Instance.PrepareWheel ();

		SendUpdateUI ();
		EventExtension.DispatchEvent (this.gameObject, "ReturnToMainWheelScreen");
		SaveData ();
	}

	public void SpinsPurchased ()
	{ 
		EventExtension.DispatchEvent (this.gameObject, "ReturnToMainWheelScreen");
	}

	public void InitializeWheelGrades ()
	{
		//This if statement should prevent a bug I was unable to reproduce internally and only occured on iPads.
		//The bug caused the Jackpot wedge to be placed somewhere it wasn't supposed to go, on a second spin.
		//Using the iPad, I was never able to recreate the error, only catch it happening once in the wild.
		//So, if there is another spin happening it will early out and keep the current set-up.
		if (ConnectionlessPopupSingleton<BonusWheelWindow>.Exists () && ConnectionlessPopupSingleton<BonusWheelWindow>.Instance.IsSpinning) {
			return;
		}

		//Regenerate the bonus wheel if it isn't in use
		Economy.constructBonusWheel ();

		// Example: [500, 100, 500, 250, 100] sorts descending to [500, 500, 250, 100, 100], and
		// the loop below keeps [500, 250, 100]. Equal values sit next to each other after sorting,
		// so comparing neighbours is enough.
		List<decimal> updatedBonusWheel = new List<decimal> (Economy.bonusWheel);
		updatedBonusWheel.Sort ((x, y) => y.CompareTo (x));

		//Remove duplicates
		//if one is equal to the one after it then we remove it and continue checking at that position/index
		int i = 0;
		while (i < updatedBonusWheel.Count) {
			if ((i + 1) > (updatedBonusWheel.Count - 1)) {
				break;
			}

			if (updatedBonusWheel [i] == updatedBonusWheel [i + 1]) {
				updatedBonusWheel.RemoveAt (i);
			} else {
				i++;
			}
		}

		// Each distinct value goes to the grade of the same rank, so wedgeGrades needs at least as
		// many entries as there are distinct values. The values must be whole numbers for
		// int.Parse to accept their text.
		for (int j = 0; j < updatedBonusWheel.Count<decimal>(); j++) {
			wedgeGrades [j].value = int.Parse (updatedBonusWheel [j].ToString ());
		}
	}

	public int GetGradeIndexFromValue (decimal val)
	{
		// Matches by whole value against the grades and returns -1 when no grade holds that value.
		int value = int.Parse (val.ToString ());

		for (int i = 0; i < wedgeGrades.Length; i++) {
			if (value == wedgeGrades [i].value) {
				return i;
			}
		}

		return -1;
	}

	public WedgeGrade[] wedgeGrades;

	public bool autoShowWindowAfterReset = false;
	public bool openStoreFirst = false;
	/// <summary>
	/// Time left until the next reset; Update sets it every frame and TimerMessage reads it.
	/// </summary>
	System.TimeSpan remaining;
	DateTime lastResetTime = DateTimeCheat.UtcNow;
	int numberOfSpins = 0;
	int oneFreeSpin = 0;
	/// <summary>
	/// Static, so it holds across manager instances within the session.
	/// </summary>
	static bool hasShownWindow = false;
	/// <summary>
	/// Static and shared by all instances; LoadData refreshes it from the saved jackpot wedge
	/// count.
	/// </summary>
	static bool hasPurchasedJP = false;

	void Reset ()
	{
		// Skips the reset entirely for that game, leaving the timer and the free spin as they
		// were.
		if(GlobalGameNames.currentGame == GlobalGameNames.GameNames.RhodeyAndFriends){
			return;
		}
		
		lastResetTime = DateTimeCheat.UtcNow;
		// The free spin is set to 1, not incremented, so an unused free spin does not stack.
		oneFreeSpin = 1;
		InitializeWheelGrades ();

		//Update our UI
		ConnectionlessPopupSingleton<BonusWheelWindow>.Instance.PrepareWheel ();
		SendUpdateUI ();

		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");

		if (autoShowWindowAfterReset && !hasShownWindow) {
			hasShownWindow = true;
		}

		// Saving makes the new time the saved last spin; notifications are then rescheduled from
		// now.
		SaveData ();
		SchedulePushNotifications ();
	}

	void SendUpdateUI ()
	{
		EventExtension.DispatchEvent (this.gameObject, "BonusWheelUpdateUI");
	}

	public void ShowWindow (int priority = 128)
	{
		ConnectionlessPopupManager.EnableWindow<BonusWheelWindow> (priority, true);
	}

	public void QueShowWindow (bool openedWindowVoluntarily = false)
	{
		OpenedWheelVoluntarily = openedWindowVoluntarily;
		ConnectionlessPopupManager.EnableWindow<BonusWheelWindow> (128, true);
	}

	void SaveData ()
	{
		// The free-spin flag goes to PlayerPrefs and the other values to player properties.
		// lastResetTime also becomes the daily-credits time.
		PlayerPrefs.SetInt (ONE_FREE_SPIN_KEY, oneFreeSpin);
		App.Player.Properties.SaveJackpotWedgePurchase (hasPurchasedJP ? 1 : 0);
		App.Player.Properties.SaveWheelSpins (numberOfSpins, lastResetTime);
		App.Player.Properties.last_wheel_spin = lastResetTime;

		App.Player.last_daily_credits = lastResetTime;

		App.Player.SaveState ();
		NotificationCenter.DefaultCenter.PostNotification (this, "OnBonusCollected");
	}

	void LoadData ()
	{
		// Mirror of SaveData; the jackpot counts as purchased when the saved wedge count is above
		// zero.
		hasPurchasedJP = App.Player.Properties.twoJackpotWedges > 0;
		oneFreeSpin = PlayerPrefs.GetInt (ONE_FREE_SPIN_KEY, 0);
		lastResetTime = App.Player.Properties.last_wheel_spin;
		numberOfSpins = App.Player.Properties.wheel_spins;
	}

	public void SchedulePushNotifications ()
	{
		try {
			// Old bonus notifications are removed first so rescheduling never stacks them. Two are
			// posted, at one and two intervals plus 5 seconds: 3605 and 7205 seconds for a
			// 3600-second interval. Any exception is only logged.
			LocalNotificationsPlugin.KillNotification (NotificationType.BONUS_CREDITS);
			int periodicIntervalSeconds = Economy.getPeriodicIntervalSeconds ();
			Dictionary<string, object> data = new Dictionary<string, object> { 
				{ "notification_type", "1" }
			};

			LocalNotificationsPlugin.PostNotification (NotificationType.BONUS_CREDITS, System.DateTime.UtcNow.AddSeconds (periodicIntervalSeconds + 5), null, data);
			LocalNotificationsPlugin.PostNotification (NotificationType.BONUS_CREDITS, System.DateTime.UtcNow.AddSeconds (periodicIntervalSeconds * 2 + 5), null, data);
		} catch (Exception e) {
			Debug.LogError ("Exception while pushing bonus spin notifications: " + e.Message + ", " + e.StackTrace);
		}
	}
}
