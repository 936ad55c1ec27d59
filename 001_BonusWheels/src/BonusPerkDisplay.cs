using System;
using UnityEngine;

public class BonusPerkDisplay : MonoBehaviour
{
	public UILabel titleSingleLabel;
	public UILabel titleTopSmallLabel;
	public UILabel titleBottomBigLabel;
	public UILabel titleTopBigLabel;
	public UILabel titleBottomSmallLabel;
	public UILabel timeLabel;
	public UISprite iconSprite;
	public UICheckbox checkBox;
	public UITweener additionalCheckTween;

	public BonusPerkDisplay Refresh(SaleType type)
	{
		LimitedTimePerksDisplay.UpdateTitleAndIcon(type, iconSprite, titleTopSmallLabel, titleBottomSmallLabel, titleTopBigLabel, titleBottomBigLabel, titleSingleLabel);
		TimeSpan time = new TimeSpan(0, TimedSalesHandler.ChooseDurationForSaleType(type), 0);
		timeLabel.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
		return this;
	}

	public void SetCheckStatus(bool isChecked)
	{
		checkBox.isChecked = isChecked;

		// Having to surface an extra check tween for one-off behaviour to support local Checks to cover the world space we have to blur.
		if (null != additionalCheckTween)
		{
			additionalCheckTween.Play(isChecked);
		}
	}
}
