/*
 * Shows the rebuy badge while rebuy time remains and prints it as hours:minutes:seconds, with
 * hours not wrapped at 24, e.g. 24.5 hours reads 24:30:00.
 */
using UnityEngine;
using System;

public class RebuyBonusButton : FrameSkipper
{
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private GameObject UIObject;
	
	protected override void UpdateLogic()
	{
		TimeSpan ts = DefaultHandler<RebuyBonusHandler>.Instance.GetRebuyTimeRemaining();
		NGUITools.SetActive(UIObject, ts > TimeSpan.Zero);
		timerLabel.text = string.Format("{0}:{1}:{2}", Math.Truncate(ts.TotalHours).ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
	}
}
