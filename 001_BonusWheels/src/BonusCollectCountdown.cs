/*
 * Shows either a ready-to-collect group or a countdown group with the time left until the next
 * bonus. It picks wheel-spin or daily-credit rules by BonusWheelManager.GameHasBonusWheel.
 * OnEnable refreshes at once and arms Update, which then refreshes every twentieth frame.
 */
using UnityEngine;
using System;

public class BonusCollectCountdown : MonoBehaviour
{
	[SerializeField]
	private GameObject ReturnToLobbyGroup;
	[SerializeField]
	private GameObject OOCGroup;
	
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private UILabel CollectBonusLabel;
	[SerializeField] private UILabel CollectSoonLabel;

	private int currentFrame;
	private bool initialized;
	/// <summary>
	/// Refresh period in frames; at 60 frames per second, 20 gives about three refreshes a second.
	/// </summary>
	private int frameSkipper = 20;

	private DateTime lastCollected
	{
		get 
		{
			if(BonusWheelManager.GameHasBonusWheel)
			{
				return App.Player.Properties.last_wheel_spin;
			}
			else
			{
				return App.Player.last_daily_credits;
			}
		}
	}

	private int CollectInterval
	{
		get
		{
			if(BonusWheelManager.GameHasBonusWheel)
			{
				return Economy.getPeriodicIntervalSeconds();
			}
			else
			{
				return Economy.getPeriodicIntervalSeconds();
			}
		}
	}

	void Start()
	{
		if (BonusWheelManager.GameHasBonusWheel)
		{
			CollectBonusLabel.text = Localization.Localize("bonus_wheel_spin_avail", "Bonus Wheel Spin Available", false);
			CollectSoonLabel.text = Localization.Localize("bonus_wheel_spin_ready", "Bonus Wheel Spin Ready In:", false);
		}
		else
		{
			CollectBonusLabel.text = Localization.Localize("collect_bonus", "Collect Your Bonus", false);
			CollectSoonLabel.text = Localization.Localize("collect_bonus_in_lower", "Collect Bonus In:", false);
		}
	}

	public void OnEnable()
	{
		UpdateTimer();
		initialized = true;
	}

	void Update()
	{
		if (!initialized)
			return;

		currentFrame++;
		if (currentFrame % frameSkipper == 0) 
		{
			UpdateTimer();
			currentFrame = 0;
		}
	}

	bool UserCanCollect()
	{
		if (BonusWheelManager.GameHasBonusWheel)
		{
			// With the wheel, collection is open while spins are banked or once the next-spin time
			// has passed, which shows as a negative span.
			return BonusWheelManager.NumberOfSpinsStatic > 0 || BonusWheelManager.GetTimeUntilNextBonusWheelSpin().TotalSeconds < 0;
		}
		else
		{
			return GetTimeUntilNextBonus().TotalSeconds < 0;
		}
	}

	TimeSpan GetTimeUntilNextBonus()
	{
		if (BonusWheelManager.GameHasBonusWheel)
		{
			return BonusWheelManager.GetTimeUntilNextBonusWheelSpin();
	    }
	    else
	    {
			// Earliest collection is the last collection plus the interval in seconds. For
			// example, last at 10:00:00 UTC with an interval of 3600 gives 11:00:00, and at
			// 10:15:30 the result is 0:44:30, positive until that moment passes.
			var earliestCollect = lastCollected.AddSeconds(CollectInterval);
			var diff = earliestCollect - DateTimeCheat.UtcNow;

			return diff;
		}
	}
    void UpdateTimer()
	{
		if ( UserCanCollect() )
		{
			NGUITools.SetActive(ReturnToLobbyGroup, true);
			NGUITools.SetActive(OOCGroup, false);
		}
		else
		{
			NGUITools.SetActive(ReturnToLobbyGroup, false);
			NGUITools.SetActive(OOCGroup, true);

			TimeSpan diff = GetTimeUntilNextBonus();
	        // Hours print without padding and minutes and seconds with two digits, as in 2:05:09.
	        timerLabel.text = diff.Hours + ":" + diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00");
		}
	}
}
