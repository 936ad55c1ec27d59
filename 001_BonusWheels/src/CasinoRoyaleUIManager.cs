/*
 * Shows the active game event in the slot UI, reading every value from SlotsEngine.Instance when
 * UpdateLabel is called. UpdateLabel also records a new progress value, and Update then eases the
 * slider toward it each frame. A three-step tween chain scales a tooltip in, holds it, and scales
 * it out.
 */
using UnityEngine;
using System;

public class CasinoRoyaleUIManager : MonoBehaviour
{
	[SerializeField]
	private UILabel 	scoreLabel;

	[SerializeField]
	private UILabel		targetLabel;

	[SerializeField]
	private UILabel		totalNumberOfTicketsLabel;	

	[SerializeField]
	private UILabel  	spinExchangeRatesLabel;	

	[SerializeField]
	private UILabel		spinExchangeRatesCostLabel;

	[SerializeField]
	private UILabel		totalNumberOfSpinsLabel;	

	[SerializeField]
	private UILabel		lastWinLabel;	

	[SerializeField]
	private UISprite 	gameModeImage;	

	[SerializeField]
	private UISlider	targetSlider;	
	
	[SerializeField]
	private TweenScale 	tooltipTween;

	private int 		currRateCost = 1;

	private string 		inGameSpriteName = "icon_{0}_ingame";
	private float 		newScore;
	private bool 		animateScoreBar;
	private float 		animationDuration = 1.0f;

	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowEventTooltip");
	}

	public void UpdateLabel()
	{
		// Leaves all labels as they were while no event is active.
		if(SlotsEngine.Instance.currentGameEvent == null) return;

		gameModeImage.spriteName = string.Format(inGameSpriteName, SlotsEngine.Instance.currentGameEvent.getCurrentReward().name.ToLower());

		totalNumberOfTicketsLabel.text = SlotsEngine.Instance.currentGameEvent.hardCurrencyAmount.ToString();

		// The plural needs a rate above one, so 0 and 1 both use the singular word.
		spinExchangeRatesLabel.text = "+" + SlotsEngine.Instance.GetGameEventCurrencyExchange().ToString() + " " + (SlotsEngine.Instance.GetGameEventCurrencyExchange() > 1 ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));

		spinExchangeRatesCostLabel.text = Localization.Localize("cost", "COST") + ":  " + currRateCost.ToString();

		scoreLabel.text = Localization.Localize("score", "SCORE") + ": " + SlotsEngine.Instance.GetGameEventScore(string.Empty).ToString("#,##0");

		// "##,###" prints nothing for zero, while 12500 prints as 12,500 with the culture's group
		// separator.
		targetLabel.text = Localization.Localize("target_upper", "TARGET") + ": " + SlotsEngine.Instance.currentGameEvent.getCurrentReward().softCurrencyTarget.ToString("##,###");

		newScore = (float)SlotsEngine.Instance.currentGameEvent.getCurrentProgress();

		animateScoreBar = true;

		totalNumberOfSpinsLabel.text = SlotsEngine.Instance.GetGameEventSpinCurrency().ToString() + "\n" + (SlotsEngine.Instance.GetGameEventSpinCurrency() > 1 ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));

		lastWinLabel.text = Localization.Localize("WIN", "WIN") + ": " + (SlotsEngine.Instance.GetLastWinPoints() > 0 ? SlotsEngine.Instance.GetLastWinPoints().ToString("##,###") : string.Empty);
	}

	private void AnimateScoreBar()
	{
		if(targetSlider.sliderValue == newScore)
		{
			animateScoreBar = false;
			return;
		}

		float currScore = targetSlider.sliderValue;		
		// Moves a fraction deltaTime/animationDuration of the remaining gap. From 0.2 toward 0.6,
		// with a 0.1 s frame and a 1 s duration, it gains 0.04 and reaches 0.24, so motion slows
		// near the target. It stops only once the two values match exactly.
		targetSlider.sliderValue += ((newScore - currScore)) * (Time.deltaTime/animationDuration);
	}
	
	void Update()
	{
		if(animateScoreBar)
		{
			AnimateScoreBar();
		}
	}

	#region Tooltip Methods
	
	private void ResetTooltipTween(float initX, float initY, float initZ, float newX, float newY, float newZ, float delayDuration, string func = "")
	{
		tooltipTween.from = new Vector3(initX, initY, initZ);
		tooltipTween.to = new Vector3(newX, newY, newZ);
		tooltipTween.delay = delayDuration;
		tooltipTween.callWhenFinished = func;			
		tooltipTween.Reset();	
	}
	
	public void ShowEventTooltip()
	{
		if(tooltipTween.gameObject.activeSelf) return;
		
		tooltipTween.gameObject.SetActive(true);			
		tooltipTween.enabled = true;		
		// Grows the tooltip's Y scale from 0 to 1, then hands off to
		// ExchangeSpinTooltipTweenEnded.
		ResetTooltipTween(1, 0, 1, 1, 1, 1, 0, "ExchangeSpinTooltipTweenEnded");
	}
	
	public void ExchangeSpinTooltipTweenEnded()
	{		
		tooltipTween.enabled = true;
		// Holds for 5 seconds, then shrinks Y back to 0 and hands off to DisableTooltip.
		ResetTooltipTween(1, 1, 1, 1, 0, 1, 5.0f, "DisableTooltip");
	}
	
	public void DisableTooltip()
	{		
		// Restores the opening settings before hiding, so the next ShowEventTooltip starts from
		// the same state.
		ResetTooltipTween(1, 0, 1, 1, 1, 1, 0, "ExchangeSpinTooltipTweenEnded");
		
		tooltipTween.gameObject.SetActive(false);
	}
	#endregion
}
