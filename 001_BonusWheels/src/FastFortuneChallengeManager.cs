/*
 * Drives the challenge HUD: timer label, progress sliders, and an info tooltip on a chest button.
 * ExplainFeature opens the HUD and tooltip after the player opts in. The first tooltip stays open
 * until the player closes it or a spin starts, and every close calls Play on FastFortuneChallenge,
 * which starts the run. Later tooltips opened from the chest close themselves after
 * earnToolWaitLength. FastFortuneChallenge calls SetTimerLabel, SetSlider and the end-game methods
 * as the run goes on. Closing is animated, and isAnimatingToolTip blocks other toggles until the
 * tween time has passed.
 */
using System;
using System.Collections;
using UnityEngine;

public class FastFortuneChallengeManager : MonoSingleton<FastFortuneChallengeManager>
{
	[Header("Control")]
	[SerializeField] private GameObject				rootNode;

	[Header("Updatable UI Elements")]
	[SerializeField] private UILabel				timerLabel;
	[SerializeField] private UILabel				infoLabel;
	[SerializeField] private UILabel				infoRewardLabel;
	[SerializeField] private UILabel				ootRewardLabel;
	[SerializeField] private UISlider[]				progressSliders = new UISlider[2];
	[SerializeField] private FrameSkipper			frameSkipper;

	[Header("Registered Event Buttons")]
	[SerializeField] private GameObject				ootCloseButton;
	[SerializeField] private GameObject				chestButton;
	[SerializeField] private GameObject				toolTipCloseButton;

	[Header("Animation Variables")]
	[SerializeField] private GameObject				staticChest;
	[SerializeField] private GameObject				animatedChest;
	[SerializeField] private GameObject				earnToolTipPrefab;
	[SerializeField] private TweenPosition			earnToolTween;
	[SerializeField] private TweenAlpha[]			earnToolAlphaTweenGrp;
	[SerializeField] private float					earnToolTweenLength;
	[SerializeField] private float					earnToolWaitLength;
	[SerializeField] private GameObject				outOfTimePrefab;
	[SerializeField] private Animation				chestAnimation;
	[SerializeField] private AnimationClip			chestWiggle;

	/// <summary>
	/// Stays true until the first close animation completes; while it is true the tooltip does not
	/// close on its own and a spin start begins the run.
	/// </summary>
	[SerializeField] private bool firstToolTipPopup 									= true;
	/// <summary>
	/// Set for the length of the close tween; ToggleInfoTip ignores calls while it is set.
	/// </summary>
	private bool isAnimatingToolTip														= false;


	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		UIEventListener.Get(chestButton).onClick 										+= OnClickChestButton;
		UIEventListener.Get(toolTipCloseButton).onClick									+= OnClickToolTipClose;
	}


	void Start()
	{
		Init();
	}


	#region UI Button Events
	private void OnSpinStarted(Notification n)
	{
		// If there is a FF tool tip on the screen, then we want to start the challenge and close it
		if(firstToolTipPopup && earnToolTipPrefab.activeSelf)
		{
			// deactivateFFToolTipPrefab calls Play again, and that second call does nothing
			// because the run is already active.
			MonoSingleton<FastFortuneChallenge>.Instance.Play();
			ToggleInfoTip(false);
		}
	}

	private void OnClickChestButton(GameObject sender)
	{
		// No tooltip once the challenge is over, and no reopening of one already shown.
		if(MonoSingleton<FastFortuneChallenge>.Instance.isGameOver || earnToolTipPrefab.activeSelf)
		{
			// if the challenge is over, then don't show the tip
			// if the tool tip is already open, don't do it again
			return;
		}
		ToggleInfoTip(true);
	}

	private void OnClickToolTipClose(GameObject sender)
	{
		ToggleInfoTip(false);
	}
	#endregion


	#region Init
	public void Init()
	{
		firstToolTipPopup = true;
	}
	#endregion

	#region HUD Updating
	public void ExplainFeature()
	{
		ToggleHUD(true);

		TimeSpan timeSpan = TimeSpan.FromSeconds(MonoSingleton<FastFortuneChallenge>.Instance.DurationInSeconds);
		// Shows the full duration before the run starts, so 60 seconds reads "01:00".
		timerLabel.text = string.Format("{0}:{1}", timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
		infoLabel.text = string.Format("Earn {0} in winnings in {1} seconds to win", MetricSystem.Abbreviate(MonoSingleton<FastFortuneChallenge>.Instance.WinGoal, 3, true, true, 1000), MonoSingleton<FastFortuneChallenge>.Instance.DurationInSeconds); 
		infoRewardLabel.text = MonoSingleton<FastFortuneChallenge>.Instance.WinReward.ToString(Game.numberFormatInt);
		ToggleInfoTip(true);
	}

	#region End Game Events
	public void ShowOutOfTime()
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneOutOfTimePrompt>(128);
	}

	public void ShowWinSuccess()
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneSuccess>(128);
		// The HUD is hidden on success; after a timeout it stays until the out-of-time window is
		// closed.
		ToggleHUD(false);
	}
	#endregion

	public void ToggleHUD(bool isOn)
	{
		NGUITools.SetActive(rootNode, isOn);
	}

	public void ToggleInfoTip(bool isOn)
	{
		if(isAnimatingToolTip)
		{
			// Do nothing 
			return;
		}
		else
		{
			// Cancels any pending auto-close or close timer so each toggle starts fresh.
			StopAllCoroutines();
		}

		if(isOn)
		{
			// Opening the tooltip doesn't require any animations, it only requires a timer that destroys itself after several seconds, or when the player closes it
			activateFFToolTipPrefab();
		}
		else
		{
			// animate to close the tooltip, AND when it's fully closed, allow input to move back onto the chest
			deactivateFFToolTipPrefab();
		}
	}

	public void SetSlider(float value)
	{
		for(int i = 0; i < progressSliders.Length; i++)
		{
			// A floor of 0.005 keeps a sliver of fill visible at zero progress; values above 1
			// pass through.
			progressSliders[i].sliderValue = Math.Max(value, 0.005f);
		}
	}

	public void SetTimerLabel(string txt)
	{
		timerLabel.text = txt;
	}
	#endregion


	#region Animation/Co-Routine/Timer/Event
	private void ffChestAnim()
	{
		StartCoroutine(ffChestAnimTrigger());
	}

	private IEnumerator ffChestAnimTrigger()
	{
		NGUITools.SetActive(animatedChest, true);
		NGUITools.SetActive(staticChest, false);
		chestAnimation.Play(chestWiggle.name);
		yield return new WaitForSeconds(chestWiggle.length);
		NGUITools.SetActive(animatedChest, false);
		NGUITools.SetActive(staticChest, true);
	}

	private IEnumerator toolTipTweenTimer()
	{
		yield return new WaitForSeconds(earnToolTweenLength);
		NGUITools.SetActive(earnToolTipPrefab, false);
		OnCloseInfoTipComplete();
	}

	private IEnumerator toolTipWaitTimer()
	{
		yield return new WaitForSeconds(earnToolWaitLength);
		deactivateFFToolTipPrefab();
	}

	private void activateFFToolTipPrefab()
	{
		NGUITools.SetActive(earnToolTipPrefab, true);

		// Only tooltips after the first one get the auto-close timer.
		if(!firstToolTipPopup)
		{
			StartCoroutine(toolTipWaitTimer());
		}
	}

	private void deactivateFFToolTipPrefab()
	{
		// Every tooltip close starts the challenge, whether from the close button, the auto-close
		// timer or a spin start.
		MonoSingleton<FastFortuneChallenge>.Instance.Play();
		isAnimatingToolTip = true;

		// Play(false) runs the tweens backwards, from shown to hidden.
		earnToolTween.Play(false);
		for(int i = 0; i <= earnToolAlphaTweenGrp.Length -1; i++)
		{
			TweenAlpha ta = earnToolAlphaTweenGrp[i];
			ta.Play(false);
		}

		// The tooltip is hidden and input unblocked when earnToolTweenLength passes, whatever
		// state the tweens are in.
		StartCoroutine(toolTipTweenTimer());
	}

	private void OnCloseInfoTipComplete()
	{
		isAnimatingToolTip = false;
		if(firstToolTipPopup)
		{
			firstToolTipPopup = false;
		}
	}
	#endregion
}
