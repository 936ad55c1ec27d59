/*
 * Rebuy bonus popup that fills its percent and description labels once in Awake, then hides itself
 * once the rebuy time from RebuyBonusHandler runs out, showing the time left in the same format as
 * the badge.
 */
using UnityEngine;
using System;

public class RebuyBonusWindow : FrameSkipper
{
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private UILabel percentLabel;
	[SerializeField] private UILabel percentLabelShadow;
	[SerializeField] private UILabel descLabel;
	[SerializeField] private GameObject openVaultButton;

	void Awake()
	{
		UIEventListener.Get(openVaultButton).onClick += OpenStore;
		// 0.25 × 100 formatted with "00" gives "25", used in both the percent label and the
		// description.
		string perc = (RebuyBonusHandler.REBUY_BONUS_MULT * 100).ToString("00");
		if (percentLabel != null)
		{
			percentLabel.text = string.Format("+{0}%", perc);
		}
		if (percentLabelShadow != null)
		{
			percentLabelShadow.text = percentLabel.text;
		}
		if (descLabel != null)
		{
			string s = Localization.Localize("rebuy_info", "Make another purchase within {0} hours\n and get +{1}% on that purchase FREE\n (collect free coins with your purchase)");
			// Fills {0} with 25 hours, matching the window length in GetRebuyTimeRemaining, and
			// {1} with the percent.
			s = string.Format(s, 25, perc);
			descLabel.text = s;
		}
	}
	
	protected override void UpdateLogic()
	{
		TimeSpan ts = DefaultHandler<RebuyBonusHandler>.Instance.GetRebuyTimeRemaining();
		NGUITools.SetActive(gameObject, ts > TimeSpan.Zero);
		timerLabel.text = string.Format("{0}:{1}:{2}", Math.Truncate(ts.TotalHours).ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
	}
	
	/// <summary>
	/// Clicking the vault button closes only this window.
	/// </summary>
	private void OpenStore(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
