/*
 * Shows the current event's tickets, spin currency, last win, exchange rate and per-tier
 * score/target progress, plus each tier's requirement in thousands. Notifications drive it.
 * ShowWinRewards aims a ticket animation at the won tier's slot and, if asked, enables it 0.1 s
 * later through ActivateAnimation. ReachDestination refreshes the tier scores and hides the
 * ticket. The tooltip uses a three-step scale chain: grow, hold for 5 seconds, then shrink and
 * hide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DollaBillzUIManager : MonoBehaviour
{
	[SerializeField]
	private UILabel 			totalNumberOfTicketsLabel;	
	
	[SerializeField]
	private UILabel 			totalSoftCurrencyLabel;	

	[SerializeField]
	private UILabel 			lastWinLabel;	
	
	[SerializeField]
	private UILabel 			softCurencyExchangeLabel;	
	
	[SerializeField]
	private UILabel 			hardCurencyExchangeLabel;	

	[SerializeField]
	private UILabel				bronzeObjectiveLabel;
	
	[SerializeField]
	private UILabel				silverObjectiveLabel;
	
	[SerializeField]
	private UILabel				goldObjectiveLabel;
	
	[SerializeField]
	private UILabel				platinumObjectiveLabel;

	[SerializeField]
	private UILabel				bronzeRankLabel;
	
	[SerializeField]
	private UILabel				silverRankLabel;
	
	[SerializeField]
	private UILabel				goldRankLabel;
	
	[SerializeField]
	private UILabel				platinumRankLabel;

	[SerializeField]
	private GameObject[]		rewardPositions;

	[SerializeField]
	private TweenPosition		ticketAnimation;

	[SerializeField]
	private UISprite			ticketSprite;

	[SerializeField]
	private UILabel				ticketRankLabel;

	[SerializeField]
	private TweenScale 			tooltipTween;

	private static Dictionary<string, int> va;

	private float				freeSpinOffset = 200.0f;
	private int 				currRateCost = 1;
	private bool				playAnimation;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowWinRewards");
		NotificationCenter.DefaultCenter.AddObserver(this, "ReachDestination");
		NotificationCenter.DefaultCenter.AddObserver(this, "ActivateAnimation");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowEventTooltip");
	}

	void Start()
	{
		UpdateScore();
		// Requirements are shown in thousands with a K suffix, so 50000 shows as 50K.
		bronzeRankLabel.text = (SlotsEngine.Instance.GetGameEventRequirement("Bronze")/1000).ToString() + "K";
		silverRankLabel.text = (SlotsEngine.Instance.GetGameEventRequirement("Silver")/1000).ToString() + "K";
		goldRankLabel.text = (SlotsEngine.Instance.GetGameEventRequirement("Gold")/1000).ToString() + "K";
		platinumRankLabel.text = (SlotsEngine.Instance.GetGameEventRequirement("Platinum")/1000).ToString() + "K";
	}

	public void UpdateLabel()
	{
		// Does nothing while no event is active; UpdateScore has the same guard.
		if(SlotsEngine.Instance.currentGameEvent == null) return;

		totalNumberOfTicketsLabel.text = SlotsEngine.Instance.currentGameEvent.hardCurrencyAmount.ToString();
		
		totalSoftCurrencyLabel.text = SlotsEngine.Instance.GetGameEventSpinCurrency().ToString();

		// A last win of zero leaves the label empty rather than showing 0.
		lastWinLabel.text = SlotsEngine.Instance.GetLastWinPoints() > 0 ? SlotsEngine.Instance.GetLastWinPoints().ToString("##,###") : string.Empty;
		
		softCurencyExchangeLabel.text = SlotsEngine.Instance.GetGameEventCurrencyExchange().ToString();
		
		hardCurencyExchangeLabel.text = currRateCost.ToString();
	}

	private void UpdateScore()
	{
		if(SlotsEngine.Instance.currentGameEvent == null) return;

		// Each tier line pairs the event score for that tier with its target, as in 1200/5000.
		bronzeObjectiveLabel.text = SlotsEngine.Instance.GetGameEventScore("Bronze").ToString() + "/" + SlotsEngine.Instance.currentGameEvent.GetRewardTarget("Bronze").ToString();
		silverObjectiveLabel.text = SlotsEngine.Instance.GetGameEventScore("Silver").ToString() + "/" + SlotsEngine.Instance.currentGameEvent.GetRewardTarget("Silver").ToString();
		goldObjectiveLabel.text = SlotsEngine.Instance.GetGameEventScore("Gold").ToString() + "/" + SlotsEngine.Instance.currentGameEvent.GetRewardTarget("Gold").ToString();
		platinumObjectiveLabel.text = SlotsEngine.Instance.GetGameEventScore("Platinum").ToString() + "/" + SlotsEngine.Instance.currentGameEvent.GetRewardTarget("Platinum").ToString();
	}

	private void ShowWinRewards(Notification n)
	{
		string rewardName = (string)n.data["rewardName"];
		playAnimation = (bool)n.data["playAnimation"];
		
		// rewardPositions must hold at least four entries, in Bronze, Silver, Gold, Platinum
		// order. Any other name keeps the previous destination.
		switch(rewardName)
		{
			case ("Bronze"):
			ticketAnimation.to = rewardPositions[0].transform.localPosition;
			break;
			
			case ("Silver"):
			ticketAnimation.to = rewardPositions[1].transform.localPosition;
			break;
			
			case ("Gold"):
			ticketAnimation.to = rewardPositions[2].transform.localPosition;
			break;
			
			case ("Platinum"):
			ticketAnimation.to = rewardPositions[3].transform.localPosition;
			break;
		}

		// During free spins the destination is raised by freeSpinOffset, 200 units on Y, with X
		// and Z unchanged.
		if(SlotsEngine.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			ticketAnimation.to = new Vector3(ticketAnimation.to.x,
			                                 ticketAnimation.to.y + freeSpinOffset,
			                                 ticketAnimation.to.z);
		}

		// A reward named Gold selects the sprite icon_gold_event.
		ticketSprite.spriteName = "icon_" + rewardName.ToLower() + "_event";

		ticketRankLabel.text = (SlotsEngine.Instance.GetGameEventRequirement(rewardName)/1000).ToString() + "K";

		if(playAnimation)
		{
			// Invoke calls ActivateAnimation by name after 0.1 s. With playAnimation false the
			// ticket is only prepared, though ActivateAnimation can still be triggered by its
			// notification.
			Invoke("ActivateAnimation", 0.1f);
		}
	}

	private void ActivateAnimation()
	{
		ticketAnimation.gameObject.SetActive(true);
	}

	private void ReachDestination()
	{
		// Refreshes the tier scores before hiding the ticket, so the progress shown updates on
		// this notification rather than at the win.
		UpdateScore();

		ticketAnimation.gameObject.SetActive(false);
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
		ResetTooltipTween(1, 0, 1, 1, 1, 1, 0, "ExchangeSpinTooltipTweenEnded");
	}
	
	public void ExchangeSpinTooltipTweenEnded()
	{		
		tooltipTween.enabled = true;
		// Waits 5 seconds with the tooltip fully shown, then shrinks its Y scale to 0 and hands
		// off to DisableTooltip.
		ResetTooltipTween(1, 1, 1, 1, 0, 1, 5.0f, "DisableTooltip");
	}
	
	public void DisableTooltip()
	{		
		// Restores the opening tween settings before hiding, so the next ShowEventTooltip replays
		// from the start.
		ResetTooltipTween(1, 0, 1, 1, 1, 1, 0, "ExchangeSpinTooltipTweenEnded");
		
		tooltipTween.gameObject.SetActive(false);
	}
	#endregion
}
