/*
 * Switches the slot screen between normal and full-screen views. It tweens the reel border, reel
 * background and five-star panel, hides or shows help and game controls, and can fade the reels.
 * Awake records the five-star panel's positions and subscribes to the mount event that supplies
 * the foreground border. Start finds reel transforms left empty by tag and records their original
 * scales, which the return tween uses as targets. GoFullScreen does the work: it sets the static
 * flags other code reads, posts OnFullScreenToggle at once and posts OnFullScreenComplete after
 * transitionDuration.
 */
using UnityEngine;
using System.Collections;

public class FullScreenManager : MonoBehaviour
{
	public float transitionDuration = 0.45f;
	public UITweener.Method transitionEaseType = UITweener.Method.EaseInOut;
	

	/// <summary>
	/// Target scales used only in full screen; going back tweens to the original scales recorded at
	/// start-up instead.
	/// </summary>
	public Vector3 panelFG_ReelsBorder_scaleUp = new Vector3(1.3f, 1.3f, 1.0f);
	public Vector3 panelBG_ReelsBackground_scaleUp = new Vector3(1.08f, 1.08f, 1.0f);
	public Vector3 reelScaleDown = new Vector3(0.5f, 0.5f, 0.5f);
	/// <summary>
	/// Upward offset for the five-star panel in full screen: with the default 200, a panel at local
	/// y 100 tweens to y 300.
	/// </summary>
	public float panelFiveStar_moveDistance = 200;

	public float controlsFadeDuration = 0.5f;
	public float controlsMovementDuration = 0.5f;
	public UITweener.Method controlsInMovementMethod = UITweener.Method.EaseIn;
	public UITweener.Method controlsOutMovementMethod = UITweener.Method.EaseOut;

	public Transform fullScreenHelpRoot;
	public Transform fullScreenHelpControls;

	public Transform panelFG_ReelsBorder;
	private Vector3 panelFG_ReelsBorder_originalScale;
	private Vector3 panelFG_ReelsBorder_originalPosition;

	public Transform panelBG_ReelsBackground;
	private Vector3 panelBG_ReelsBackground_originalScale;
	
	public Transform reelScale;
	private Vector3 reelScale_originalScale;

	public Transform panelFiveStar;
	private Vector3 panelFiveStar_positionOut;
	private Vector3 panelFiveStar_originalPosition;

	static FullScreenManager _instance = null;
	/// <summary>
	/// Returns the cached instance, searching the scene only when nothing is cached; if the scene
	/// has none it logs an error and returns null. Awake overwrites the cache, so the manager that
	/// woke last wins.
	/// </summary>
	public static FullScreenManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(FullScreenManager)) as FullScreenManager;
				if (_instance == null)
				{
					Debug.LogError("FullScreenManager is null in " + Application.loadedLevelName);
				}
			}
			return _instance;
		}
	}



	public const string screenKey = "isFullScreen";
	/// <summary>
	/// Static so other scripts can read the view without a reference; Awake and OnDisable reset it,
	/// so a new scene or a disabled manager reads as normal view.
	/// </summary>
	public static bool isFullScreenView = false;
	
	/// <summary>
	/// Holds the hideReels argument of the last GoFullScreen call, so leaving full screen with
	/// false clears it.
	/// </summary>
	public static bool isHidingReels = false;

	/// <summary>
	/// Set at the end of Awake; onFG records the border's original scale and position only after
	/// this, and otherwise leaves that to Start.
	/// </summary>
	bool didAwake = false;
	
	void Awake()
	{
		// Subscribing in Awake lets a foreground mounted during scene load replace the inspector
		// border; OnDestroy unsubscribes in case the event never fires.
		UIAttachToMountPoint.attachToMountStart += onFG;

		isFullScreenView = false;
		isHidingReels = false;
		// look in Start for more Awake functionality

		if (panelFiveStar)
		{
			panelFiveStar_originalPosition = panelFiveStar.localPosition;
			// Only y changes, so the panel slides straight up by panelFiveStar_moveDistance.
			panelFiveStar_positionOut = new Vector3(panelFiveStar_originalPosition.x, panelFiveStar_originalPosition.y + panelFiveStar_moveDistance, panelFiveStar_originalPosition.z);
		}

		_instance = this;

		didAwake = true;
	}

	void OnDestroy()
	{
		UIAttachToMountPoint.attachToMountStart -= onFG;
	}

	void onFG(Transform fg)
	{
		// Unsubscribes on the first call, so only the first mounted foreground is taken.
		UIAttachToMountPoint.attachToMountStart -= onFG;

		panelFG_ReelsBorder = fg;

		if (didAwake)
		{
			panelFG_ReelsBorder_originalScale = panelFG_ReelsBorder.localScale;
			panelFG_ReelsBorder_originalPosition = panelFG_ReelsBorder.localPosition;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Tag lookups fill only references left empty in the inspector; if no tagged object exists
		// the field stays null and its tween is skipped later.
		if (!reelScale)
		{
			GameObject reelScaleObj = GameObject.FindGameObjectWithTag("ReelScale");
			if (reelScaleObj)
			{
				reelScale = reelScaleObj.transform;
			}
		}
		if (reelScale)
		{
			reelScale_originalScale = reelScale.localScale;
		}

		if (!panelFG_ReelsBorder)
		{
			GameObject fgObj = GameObject.FindGameObjectWithTag("ReelFG");
			if (fgObj)
			{
				panelFG_ReelsBorder = fgObj.transform;
			}
		}
		if (panelFG_ReelsBorder)
		{


			// These are the targets GoFullScreen(false) tweens back to, so they must be captured
			// before any full-screen tween changes the border.
			panelFG_ReelsBorder_originalScale = panelFG_ReelsBorder.localScale;
			panelFG_ReelsBorder_originalPosition = panelFG_ReelsBorder.localPosition;


		}

		if (panelBG_ReelsBackground)
		{
			panelBG_ReelsBackground_originalScale = panelBG_ReelsBackground.localScale;
		}
	}
	
	/// <summary>
	/// Clears only the view flag; isHidingReels keeps its last value.
	/// </summary>
	void OnDisable()
	{
		isFullScreenView = false;
	}

	/// <summary>
	/// Entering uses the caller's showHelp. Leaving passes false, but GoFullScreen hides help on
	/// leaving whatever it is given.
	/// </summary>
	public void ToggleFullScreen(bool showHelp=true, bool hideReels=false)
	{
		if (!isFullScreenView)
		{ //gonna go full
			GoFullScreen(true, showHelp, hideReels);
		}
		else
		{ //going back to normal
			GoFullScreen(false, false, hideReels);
		}
	}

	// This function is used so that when a level loads up and ft button was pressed (fullscreen) last time
	// then the ReelsManager can be automatically hidden
	public static void FireFullScreen()
	{
		// Runs no tweens and leaves controls and help alone; only listeners of OnFullScreenToggle
		// react.
		isFullScreenView = true;
		
		Instance.PostOnFullScreenToggle();
	}

	public void GoFullScreen(bool state, bool showHelp, bool hideReels = false)
	{
		if (state)
		{
			isFullScreenView = true;
		}
		else
		{
			isFullScreenView = false;
		}
		
		// Stored before hideReels is forced true below, so the flag keeps the caller's choice.
		isHidingReels = hideReels;
		
		// Leaving always runs the reel fade below, so reels hidden on the way in are restored even
		// when the caller passes false.
		if (!state)
		{
			hideReels = true;
		}

		// Each step has its own try block, so a missing singleton or a failed tween is logged
		// without stopping later steps or the notifications at the end.
		try
		{
			if (showHelp && state)
			{
				MonoSingleton<FullScreenHelpInstantiator>.Instance.ShowHelp();
			}
			else if (!state)
			{
				MonoSingleton<FullScreenHelpInstantiator>.Instance.HideHelp();
			}
		}
		catch (System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting FullScreenHelpInstantiator.Instance!");
			Debug.LogException(e);
		}



		try
		{
			if (panelFG_ReelsBorder)
			{
				// Begin returns the tweener so its easing can be set; for example, entering with
				// the defaults scales the border to 1.3 over 0.45 s with EaseInOut.
				UITweener t = (UITweener)TweenScale.Begin(panelFG_ReelsBorder.gameObject, transitionDuration, state ? panelFG_ReelsBorder_scaleUp : panelFG_ReelsBorder_originalScale);
				t.method = transitionEaseType;
			}

		}
		catch (System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure dealing with reelBorder scaling.");
			Debug.LogException(e);
		}

		try
		{
			if (panelBG_ReelsBackground)
			{
				UITweener t = (UITweener)TweenScale.Begin(panelBG_ReelsBackground.gameObject, transitionDuration, state ? panelBG_ReelsBackground_scaleUp : panelBG_ReelsBackground_originalScale);
				t.method = transitionEaseType;
			}


			if (panelFiveStar)
			{
				UITweener t = (UITweener)TweenPosition.Begin(panelFiveStar.gameObject, transitionDuration, state ? panelFiveStar_positionOut : panelFiveStar_originalPosition);
				t.method = transitionEaseType;
			}
		}
		catch (System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure trying to tween something!");
			Debug.LogException(e);
		}

		try
		{
			if (state)
			{
				MonoSingleton<GameControlUI>.Instance.HideAllControls();
			}
			else
			{
				MonoSingleton<GameControlUI>.Instance.ShowAllControls();
			}
		}
		catch (System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting GameControlUI.Instance!");
			Debug.LogException(e);
		}


		try
		{
			if (hideReels)
			{
				// Fade gets !state, which is false when entering with hideReels and true when
				// leaving.
				MonoSingleton<ReelsManager>.Instance.Fade(!state, transitionDuration, hideReels);
			}
		}
		catch (System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting ReelsManager.Instance!");
			Debug.LogException(e);
		}

		StopCoroutine("TransitionState");

		// Passes the updated flag, duration and easing so saved layouts tween in step with the
		// panels.
		UISavedLayoutTransformBasedOnReelSet.TweenAllToNormal(isFullScreenView, transitionDuration, transitionEaseType);

		// Posted immediately, with isFullScreen in the hashtable.
		PostOnFullScreenToggle();

		StartCoroutine("TransitionState");
	}

	IEnumerator TransitionState()
	{
		// Waits as long as the tweens last, so OnFullScreenComplete arrives when they should have
		// finished.
		yield return new WaitForSeconds(transitionDuration);
		OnFullScreenComplete();
	}

	void OnFullScreenComplete()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFullScreenComplete");
	}

	void PostOnFullScreenToggle()
	{
		Hashtable hash = new Hashtable();
		hash.Add(screenKey, isFullScreenView);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFullScreenToggle", hash);
	}
}
