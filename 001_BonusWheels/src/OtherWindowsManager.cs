/*
 * Queues window objects, shows them one at a time, and keeps the dimming backgrounds, the
 * click-blocking collider and full-screen mode in step with what is on screen. ShowWindow and
 * AddToQueue add WindowAttributes entries to queuedWindows. Each LateUpdate counts active windows,
 * which are active children of this transform or of any tagged additional root. When none is
 * active and no show is pending, it starts ShowNextQueuedWindow, which sorts the queue, activates
 * the head and removes it. LateUpdate also compares this frame's total with the last frame's to
 * fade backgrounds out, allow click-through and leave full screen once everything has closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherWindowsManager : AbstractWindowsManager
{
	static OtherWindowsManager _instance;
	/// <summary>
	/// Looks the manager up lazily; if none exists it logs an error and returns null, and it
	/// searches again on every later access until one is found.
	/// </summary>
	public static OtherWindowsManager Instance    
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType<OtherWindowsManager>();
				if (_instance == null)
				{
					D.LogClientError("No OtherWindowsManager present in " + Application.loadedLevelName);
				}
			}         
			return _instance;
		}
	}

	// Prefab Members
	[SerializeField]
	[Tooltip("The full background UIPanel, serves to dim the background")]
	GameObject backgroundFull;
	[Tooltip("The background banner UIPanel, serves to dim the background")]
	[SerializeField]
	GameObject backgroundBanner;
	[Tooltip("The background game UIPanel, hides the background")]
	[SerializeField]
	GameObject backgroundGame;
	[Tooltip("A vignette background UIPanel, serves to dim the peripheral area of the screen")]
	[SerializeField]
	GameObject backgroundVignette;
	/// <summary>
	/// Taken from backgroundVignette in Awake; the vignette is shown and hidden through its PlayIn
	/// and PlayOut triggers, not through an alpha tween.
	/// </summary>
	Animator vignetteAnimator;
	[Tooltip("A collider to prevent clicking through")]
	[SerializeField]
	GameObject backgroundClickStop;

	/// <summary>
	/// Each of these calls GetComponent on every access and may return null. ShowBackground treats
	/// a tween whose target alpha is at or below zero as a background that is fading out, so it
	/// shows that background again.
	/// </summary>
	private TweenAlpha backgroundFullAlpha	{ get { return backgroundFull.GetComponent<TweenAlpha>(); } }
	private TweenAlpha backgroundBannerAlpha	{ get { return backgroundBanner.GetComponent<TweenAlpha>(); } }
	private TweenAlpha backgroundGameAlpha	{ get { return backgroundGame.GetComponent<TweenAlpha>(); } }

	// Private Members
	private bool showingThisFrame = false;
	/// <summary>
	/// Queued plus active window count from the previous LateUpdate; a change from zero to
	/// positive, or back to zero, triggers the background and full-screen handling.
	/// </summary>
	private int lastWindowCount = 0;
	private int debugWindowIndex = 0;
	private int currentActiveWindowCount = 0;
	private int currentWindowCount = 0;
	/// <summary>
	/// Compared with CurrentActiveWindow each frame so that full-screen settings are reapplied when
	/// the front window changes.
	/// </summary>
	private GameObject lastActiveWindow;
	private int backgroundsCount = 0;
	/// <summary>
	/// Filled in Awake in the order full, banner, game, vignette. The fade and toggle helpers loop
	/// over it, and backgroundClickStop is not part of it.
	/// </summary>
	private List<GameObject> backgrounds = new List<GameObject>();

	// QueuedWindow Prioritization
	public class WindowAttributes
	{
		public GameObject windowObject;
		/// <summary>
		/// Lower values are shown first because SortListByPriority sorts ascending; with the
		/// default of 128, an entry given priority 5 is shown before a default entry.
		/// </summary>
		public int priorityIndex = DefaultPriorityIndex;

		public static int DefaultPriorityIndex
		{
			get 
			{
				return 128;
			}
		}
		
		public WindowAttributes(GameObject window)
		{
			windowObject = window;
		}

		/// <summary>
		/// Negative priorities are clamped, so -3 is stored as 0, the earliest possible slot.
		/// </summary>
		public WindowAttributes(GameObject window, int priority)
		{
			windowObject = window;
			if (priority < 0)
				priority = 0;
			priorityIndex = priority;
		}

		public override string ToString ()
		{
			return string.Format ("[WindowAttributes: {0}, {1}]", windowObject != null ? windowObject.name : "null", priorityIndex);
		}
	}

	/// <summary>
	/// Windows waiting to be shown; none of them is active yet. The list is only sorted inside
	/// ShowNextQueuedWindow, so between shows it stays in insertion order.
	/// </summary>
	List<WindowAttributes> queuedWindows = new List<WindowAttributes>();



	/// <summary>
	/// The backgrounds list and vignetteAnimator must be set here before any ShowBackground or fade
	/// call, because both use them.
	/// </summary>
	void Awake()
	{
		// Build the background list for easy handling later
		backgrounds.Add(backgroundFull);
		backgrounds.Add(backgroundBanner);
		backgrounds.Add(backgroundGame);
		backgrounds.Add(backgroundVignette);
		vignetteAnimator = backgroundVignette.GetComponent<Animator>();

		GetAdditionalWindowRoots();
	}

	/// <summary>
	/// Drops every queued entry and deactivates only the first active window; any other active
	/// windows stay on. It switches all backgrounds off at once with no fade and removes the click
	/// stop.
	/// </summary>
	public override void ClearQueueAndDisableCurrentWindow ()
	{
		if (queuedWindows.Count > 0)
		{
			string queued = string.Empty;
			if (null != this.CurrentActiveWindow)
				queued = queued + this.CurrentActiveWindow.name + "(CurrentActiveWindow)\n";
			foreach (WindowAttributes window in queuedWindows)
			{
				queued = queued + window.windowObject.name + "\n";
			}
			queuedWindows.Clear();
		}

		// Only the first entry of GetActiveWindows is deactivated.
		if (null != this.CurrentActiveWindow)
		{
			NGUITools.SetActive(this.CurrentActiveWindow, false);
		}

		SetBackgroundsActive(false);
		AllowClickThrough(true);
		showingThisFrame = false;

	}

	/// <summary>
	/// Rescans the tagged roots after a level load, so the roots found for the previous level are
	/// no longer used.
	/// </summary>
	void OnLevelWasLoaded()
	{
		GetAdditionalWindowRoots();
	}

	private void GetAdditionalWindowRoots()
	{
		// Replaces the array with the active objects tagged "OtherWindows". FindGameObjectsWithTag
		// skips inactive objects, so an inactive root found no windows here.
		additionalRoots = GameObject.FindGameObjectsWithTag("OtherWindows");
	}

	/// <summary>
	/// Children of these roots count as windows just like this transform's children, for the active
	/// count, the names and CurrentActiveWindow.
	/// </summary>
	public GameObject[] additionalRoots = new GameObject[] {};

	public void LateUpdate()
	{

		// Every decision below depends on this count of currently active windows.
		currentActiveWindowCount = DebugGetActiveWindowsCount();
		if (queuedWindows.Count > 0)	// if we have a queued window..
		{
			// Remove bad entries
			if (queuedWindows[0] == null || queuedWindows[0].windowObject == null)
			{
				// Unity's overloaded == treats a destroyed object as null, so the entry of a
				// destroyed window is matched by RemoveFromQueue(null) and dropped.
				RemoveFromQueue(null);
			}

			// Starts a show only when no window is active and no coroutine is already pending; the
			// coroutine clears the flag when it finishes.
			if (currentActiveWindowCount <= 0 && !showingThisFrame)  // no other windows active at this moment
			{
				showingThisFrame = true;
				StartCoroutine(ShowNextQueuedWindow());
			}
		}

		// Queued windows count too, so a window still waiting in the queue keeps the background
		// logic from treating the screen as empty.
		currentWindowCount = queuedWindows.Count + currentActiveWindowCount;

		// Active window has disappeared without calling ClearQueue (typical cause would be a manual disable)
		// Is none windows visible, no queued windows -- remove the darkening game background and turn off click through
		if (currentWindowCount == 0)
		{
			// Runs every frame while nothing is active or queued. It only acts on backgrounds that
			// are still active, so once they are off it does nothing.
			FadeAndDisableActiveBackgrounds(0.15f);
			AllowClickThrough(true);
		}
		
		// Handle the background when the first window in queue changes or a window becomes active
		if (currentWindowCount > 0
			&& CurrentActiveQueuedWindow == null
			&& CurrentActiveWindow != null)
		{
			// An active window without a QueuedWindow component gets no background, and clicks
			// pass through behind it.
			FadeAndDisableActiveBackgrounds(0.15f);
			AllowClickThrough(true);
		}
		
		// Reapplies full screen whenever the front window changes, but only when that window has a
		// QueuedWindow.
		if (CurrentActiveWindow != lastActiveWindow && CurrentActiveQueuedWindow != null)
		{
			SetFullScreen(CurrentActiveQueuedWindow.useFullScreen, CurrentActiveQueuedWindow.hideReelsInFullScreen);
		}
		// Turn on the appropriate darkening background for the first active window
		if (lastWindowCount == 0 && currentWindowCount > 0)		// If we did not have queued windows this frame, but we do now..
		{
			if (null != CurrentActiveQueuedWindow)
			{
				ShowBackground(CurrentActiveQueuedWindow.DarkenBackgroundType);
				AllowClickThrough(CurrentActiveQueuedWindow.AllowClickThrough);
			}
		}
		else if (lastWindowCount > 0 && currentWindowCount <= 0)		// If we had windows last frame but now we don't, leave full screen
		{
			// The total dropped from positive to zero this frame, so full screen is left even
			// though no queued window asked for it.
			if (FullScreenManager.isFullScreenView)
			{
				SetFullScreen(false, false);
			}
		}

		lastWindowCount = currentWindowCount;
		lastActiveWindow = CurrentActiveWindow;

		// Editor-only debug keys: W queues a random window under this manager, Shift+W queues a
		// random window from a random additional root, and E steps through this manager's windows.
		if (Application.isEditor)
		{
			if (Input.GetKeyDown("w") && Input.GetKey(KeyCode.LeftShift) == false && Input.GetKey(KeyCode.RightShift) == false) 
			{
				QueuedWindow[] allWindows = GetComponentsInChildren<QueuedWindow>(true);
				int debugWindowIndex = Random.Range(0, allWindows.Length);
				string name = allWindows[debugWindowIndex].gameObject.name;
				this.ShowWindow(allWindows[debugWindowIndex].gameObject);
			}
			else
				if (Input.GetKeyDown("w")) 
			{
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				{
					if (additionalRoots.Length > 0)
					{
						int rootIndex = Random.Range(0, additionalRoots.Length);
						QueuedWindow[] allWindows = additionalRoots[rootIndex].GetComponentsInChildren<QueuedWindow>(true);
						if (allWindows.Length > 0)
						{
							int debugWindowIndex = Random.Range(0, allWindows.Length);
							string name = allWindows[debugWindowIndex].gameObject.name;
							this.ShowWindow(allWindows[debugWindowIndex].gameObject);
						}
					}
				}
			}
			
			// Uses the debugWindowIndex field, so each press moves to the next child and wraps to
			// 0 after the last one.
			if (Input.GetKeyDown("e"))
			{
				QueuedWindow[] allWindows = GetComponentsInChildren<QueuedWindow>(true);
				string name = allWindows[debugWindowIndex].gameObject.name;
				this.ShowWindow(allWindows[debugWindowIndex].gameObject);
				debugWindowIndex++;
				if (debugWindowIndex >= allWindows.Length)
				{
					debugWindowIndex = 0;
				}
			}
		}
	}

	// Prefab Control
	public override string DebugGetCurrentWindowName()
	{
		GameObject current = this.CurrentActiveWindow;
		// Empty string when no window is active.
		return current != null ? current.name : string.Empty;
	}
	
	// Prefab Control
	public override void AddToQueue( GameObject window )
	{
		// Both AddToQueue overloads forward to ShowWindow, so they share its active and duplicate
		// checks.
		this.ShowWindow(window);
	}
	
	public override void AddToQueue( GameObject window, int priority )
	{
		this.ShowWindow(window, priority);
	}

	// Queue this window for display, unless it is already being shown, or is in queue
	public void ShowWindow( GameObject window )
	{
		// A window that is already active or already queued is ignored. Calling again with a
		// different priority does not change the entry that is already queued.
		if (!window.activeSelf && !isDuplicate(window))
		{
			queuedWindows.Add(new WindowAttributes(window));
		}
	}
	
	// Queue this window for display, unless it is already being shown, or is in queue
	public void ShowWindow( GameObject window, int priority )
	{
		if (!window.activeSelf && !isDuplicate(window))
		{
			queuedWindows.Add(new WindowAttributes(window, priority));
		}
	}

	// Coroutine for showing QueuedWindows, accounting for another active UIWindow of this type
	private IEnumerator ShowNextQueuedWindow()
	{
		// The sort runs after the end-of-frame wait, so entries queued in the rest of this frame
		// take part in choosing the head.
		yield return new WaitForEndOfFrame();
		
		// List.Sort is not stable, so windows with equal priority are not guaranteed to keep their
		// insertion order.
		SortListByPriority();

		// ClearQueueAndDisableCurrentWindow may have emptied the queue during the wait; that case
		// falls to the error log.
		if (queuedWindows.Count >= 1 && queuedWindows[0] != null)	// Check to make sure we still have something to show
		{
			// Perform the standard actions
			DisplayWindow(queuedWindows[0].windowObject);
			// A window without a QueuedWindow component is still activated, but the background,
			// click-through and full-screen settings stay as they were.
			QueuedWindow qw = queuedWindows[0].windowObject.GetComponent<QueuedWindow>();
			if (null != qw)
			{
				// show the background
				ShowBackground(qw.DarkenBackgroundType);
				AllowClickThrough(qw.AllowClickThrough);
				SetFullScreen(qw.useFullScreen, qw.hideReelsInFullScreen);
			}
			// The entry is removed only after its window has been activated.
			queuedWindows.RemoveAt(0);
		}
		else
		{
			UnityEngine.Debug.LogError(("OtherWindowsManager Started to try to ShowNextQueuedWindow, but didn't have one to show! queuedWindows: " + PrettyPrint.printJSON(queuedWindows, false, false)));
		}

		// Cleared in both branches so that LateUpdate can start the next show.
		showingThisFrame = false;
	}

	// Display this UIWindow
	private void DisplayWindow( GameObject window )
	{
		NGUITools.SetActive(window, true);
	}

	// Return the gameObject component of the CurrentActiveWindow (NULL)
	public GameObject CurrentActiveWindow
	{
		// The first active window found, in hierarchy order under this transform first and then
		// under each additional root in array order.
		get 
		{
			if (GetActiveWindows().Count > 0)
			{
				return GetActiveWindows()[0];
			}
			return null;
		}
	}

	// Return the UIWindow component of the CurrentActiveWindow
	public QueuedWindow CurrentActiveQueuedWindow
	{
		get
		{
			// Each access to CurrentActiveWindow rescans the hierarchy; null when nothing is
			// active or the front window has no QueuedWindow.
			if (CurrentActiveWindow != null)
			{
				QueuedWindow qw = CurrentActiveWindow.GetComponent<QueuedWindow>();
				if (null != qw)
				{
					return qw;
				}
				return null;
			}
			return null;
		}
	}

	// Return the queuedWindows[0] if any, else null
	public GameObject GetNextQueuedWindow()
	{
		if (queuedWindows.Count > 0 && queuedWindows[0] != null)
		{
			return queuedWindows[0].windowObject;
		}
		return null;
	}

	// Return all the Active WindowsList
	private List<GameObject> actives = new List<GameObject>();
	/// <summary>
	/// Clears and refills one shared list and returns that same instance each time, so a list a
	/// caller kept will change on the next call.
	/// </summary>
	public List<GameObject> GetActiveWindows()
	{
		actives.Clear();
		for (int i=0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == null)
				continue;
			if (transform.GetChild(i).gameObject.activeSelf == true)
			{
				actives.Add(transform.GetChild(i).gameObject);
			}
		}

		foreach(GameObject additionalRoot in additionalRoots)
		{
			for (int i=0; i < additionalRoot.transform.childCount; i++)
			{
				if (additionalRoot.transform.GetChild(i) == null)
					continue;
				if (additionalRoot.transform.GetChild(i).gameObject.activeSelf == true)
				{
					actives.Add(additionalRoot.transform.GetChild(i).gameObject);
				}
			}
		}

		return actives;
	}

	// Return the count of Active Windows
	public override int DebugGetActiveWindowsCount()
	{
		// Same scan as GetActiveWindows but only counts the windows; LateUpdate uses this count to
		// decide when to show the next window.
		int count = 0;
		for (int i=0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == null)
				continue;
			if (transform.GetChild(i).gameObject.activeSelf == true)
			{
				count++;
			}
		}

		foreach(GameObject additionalRoot in additionalRoots)
		{
			for (int i=0; i < additionalRoot.transform.childCount; i++)
			{
				if (additionalRoot.transform.GetChild(i) == null)
					continue;
				if (additionalRoot.transform.GetChild(i).gameObject.activeSelf == true)
				{
					count++;
				}
			}
		}

		return count;
	}
	
	// Debug popup list of Queued windows
	public override string DebugGetQueuedWindowsList()
	{
		return this.GetQueuedWindowNames();
	}
	
	public string GetActiveWindowNames( string spacer = "\n" )
	{
		// Every name is followed by the spacer, including the last one.
		string windowList = string.Empty;
		for (int i=0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf == true)
			{
				windowList = windowList + transform.GetChild(i).name + spacer;
			}
		}
		foreach(GameObject additionalRoot in additionalRoots)
		{
			for (int i=0; i < additionalRoot.transform.childCount; i++)
			{
				if (additionalRoot.transform.GetChild(i).gameObject.activeSelf == true)
				{
					windowList = windowList + additionalRoot.transform.GetChild(i).name + spacer;
				}
			}
		}
		return windowList;
	}

	// Return int of # of Queued Windows
	public override int DebugGetQueuedWindowsCount()
	{
		return queuedWindows.Count;
	}

	public string GetQueuedWindowNames()
	{
		// One line per entry as "name (priority)", in the list's current order, which may be
		// unsorted.
		string windowList = string.Empty;
		for (int i=0; i < queuedWindows.Count; i++)
		{
			windowList = windowList + queuedWindows[i].windowObject.name + " (" + queuedWindows[i].priorityIndex.ToString() + ")\n";
		}
		return windowList;
	}

	public string GetWindowRootNames()
	{
		string names = string.Empty;
		for (int i = 0; i < additionalRoots.Length; i++)
		{
			names = names + additionalRoots[i].name + "\n";
		}
		return names;
	}

	private bool isDuplicate( GameObject window )
	{
		// Compares object references against queued entries only; windows that are already active
		// are handled by the activeSelf check in ShowWindow.
		bool test = false;
		if (queuedWindows.Count > 0)
		{	
			for (int i=0; i < queuedWindows.Count; i++)
			{
				if (queuedWindows[i].windowObject == window)
				{
					test = true;
					break;
				}
			}
		}
		return test;
	}

	private void RemoveFromQueue( GameObject window )
	{
		// Removes only the first matching entry. If nothing matches, null is passed to Remove,
		// which takes out a null entry if there is one and otherwise leaves the list unchanged.
		WindowAttributes window_attributes = FindWindowAttributeFromObject(window);
		queuedWindows.Remove( window_attributes );
	}

	// Return the WindowAttributes for the supplied GameObject
	private WindowAttributes FindWindowAttributeFromObject(GameObject window)
	{
		WindowAttributes window_attribute = null;

		// We have to cycle through the array to find this window and remove it
		for(int i = 0; i < queuedWindows.Count; i++)
		{
			if (queuedWindows[i].windowObject == window)
			{
				window_attribute = queuedWindows[i];
				break;
			}
		}
		return window_attribute;
	}

	// Sort queuedWindows by Priority index
	private void SortListByPriority()
	{
		queuedWindows.Sort(
			(WindowAttributes x, WindowAttributes y) =>
		{
			// Ascending order, so the smallest priorityIndex ends up at index 0.
			return x.priorityIndex.CompareTo (y.priorityIndex);
		}
		);
	}

	public void ShowBackground(WindowDarkenType darkenType)
	{
		// A background is restarted only when it is inactive or fading toward zero. For example,
		// Full already shown at 0.75 is left alone. If it is fading out, the fade call starts a 0
		// tween, and then Begin retargets it to 0.75 over 0.15s. WaitAndDisableBackground later
		// sees the target above zero and leaves it on.
		switch(darkenType)
		{
		case WindowDarkenType.None :
			FadeAndDisableActiveBackgrounds();
			break;
		case WindowDarkenType.Full :
			if (!backgroundFull.activeInHierarchy || (backgroundFullAlpha != null && backgroundFullAlpha.to <= 0f))
			{
				FadeAndDisableActiveBackgrounds();
				NGUITools.SetActive(backgroundFull, true);
				TweenAlpha.Begin(backgroundFull, 0.15f, 0.75f);
			}
			break;
		case WindowDarkenType.Banner :
			if (!backgroundBanner.activeInHierarchy || (backgroundBannerAlpha != null && backgroundBannerAlpha.to <= 0f))
			{
				FadeAndDisableActiveBackgrounds();
				NGUITools.SetActive(backgroundBanner, true);
				TweenAlpha.Begin(backgroundBanner, 0.15f, 0.75f);
			}
			break;
		case WindowDarkenType.Game :
			if (!backgroundGame.activeInHierarchy || (backgroundGameAlpha != null && backgroundGameAlpha.to <= 0f))
			{
				FadeAndDisableActiveBackgrounds();
				NGUITools.SetActive(backgroundGame, true);
				// The game background goes to full opacity and hides the scene, unlike the 0.75
				// dimming of Full and Banner.
				TweenAlpha.Begin(backgroundGame, 0.15f, 1.0f);
			}
			break;
		case WindowDarkenType.Vignette :
			if (!backgroundVignette.activeInHierarchy)
			{
				FadeAndDisableActiveBackgrounds();
				NGUITools.SetActive(backgroundVignette, true);
				vignetteAnimator.SetTrigger("PlayIn");
			}
			break;
		}
	}

	public void FadeAndDisableActiveBackgrounds(float duration=0.15f)
	{
		// The vignette is faded through its animator; every other active background tweens to
		// alpha 0 over duration and is then switched off.
		backgroundsCount = backgrounds.Count;
		for (int i=0; i < backgroundsCount; i++)
		{
			if (backgrounds[i].activeInHierarchy)
			{
				if (backgrounds[i] == backgroundVignette)
				{
					vignetteAnimator.SetTrigger("PlayOut");
					StartCoroutine(WaitForVignetteAndDisable());
				}
				else
				{
					TweenAlpha.Begin(backgrounds[i], duration, 0.0f);
					StartCoroutine(WaitAndDisableBackground(backgrounds[i], duration));
				}
			}
		}
	}

	IEnumerator WaitAndDisableBackground(GameObject go, float delay)
	{
	  // After the delay, a target alpha above zero means the background was shown again meanwhile,
	  // so it is not disabled.
	  if(!go.activeInHierarchy)
	    yield break;
	  yield return new WaitForSeconds(delay);
	  TweenAlpha tween = go.GetComponent<TweenAlpha>();
	  if (tween != null && tween.to > 0f)
	    yield break;
	  NGUITools.SetActive(go,false);
	}

	IEnumerator WaitForVignetteAndDisable()
	{
		if (!backgroundVignette.activeInHierarchy)
		    yield break;
		// Polls once per frame until layer 0 of the animator is in a state named "done"; only then
		// is the vignette switched off.
		while (!vignetteAnimator.GetCurrentAnimatorStateInfo(0).IsName("done"))
		{
			yield return null;
		}
		NGUITools.SetActive(backgroundVignette, false);
	}

	public void SetBackgroundsActive(bool active)
	{
		// Switches every background at once with no tween.
		foreach(GameObject bg in backgrounds)
			NGUITools.SetActive(bg,active);
	}

	public void AllowClickThrough(bool allow)
	{
		// The click-stop collider is active exactly when clicks must not pass through.
		NGUITools.SetActive(backgroundClickStop, !allow);
	}

	public void OnDestroy()
	{
		// If we're being destroyed, make sure we remove our overlays.
		
		if (SlotsEngine.Instance != null)
		{
			SlotsEngine.Instance.RemoveOverlay(null);
		}
	}

	private void SetFullScreen(bool setFullScreen, bool hideReels)
	{	
		// Does nothing outside the game scene.
		if (Game.currentScene != Game.GameScenes.game)
		{
			return;
		}
		if (setFullScreen)
		{
			if (!FullScreenManager.isFullScreenView)
			{
				FullScreenManager.Instance.GoFullScreen(true, false, hideReels);
			}
		}
		else
		{
			if (FullScreenManager.isFullScreenView)
			{
				// Stays in full screen if the next queued window also wants it, so the view does
				// not switch out and back in between two full-screen windows.
				GameObject gameObject = GetNextQueuedWindow();
				QueuedWindow window = gameObject ? gameObject.GetComponent<QueuedWindow>() : null;
				if (!window || (window && !window.useFullScreen))
				{
					FullScreenManager.Instance.GoFullScreen(false, false, false);
				}
			}
		}
	}
}
