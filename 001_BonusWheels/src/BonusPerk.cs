using System;
using UnityEngine;

// A free perk at each milestone level: the feature locker's milestoneStartLevel, then every milestoneLevelGap levels.
// Reaching a milestone opens the award window, where the player picks one of two perks; the last milestone granted is
// kept in PlayerPrefs.
public static class BonusPerk
{
	const string KEY_GRANTED = "bonus_perk_granted_level";

	public static event Action<int> OnNextBonusPerkLevelChanged;

	private static int shownNextLevel;

	private static FeatureLockerConfig Milestones
	{
		get { return App.Configuration.gameConfig.featureLockerConfig; }
	}

	// The highest milestone at or below the level; 0 below the first.
	private static int MilestoneReached(int level)
	{
		if (level < Milestones.milestoneStartLevel)
		{
			return 0;
		}
		return level - (level - Milestones.milestoneStartLevel) % Milestones.milestoneLevelGap;
	}

	public static int GetNextBonusPerkLevel()
	{
		int reached = MilestoneReached(App.Player.level);
		return reached == 0 ? Milestones.milestoneStartLevel : reached + Milestones.milestoneLevelGap;
	}

	public static void Refresh()
	{
		int reached = MilestoneReached(App.Player.level);
		if (PlayerPrefs.GetInt(KEY_GRANTED, 0) > reached)
		{
			PlayerPrefs.SetInt(KEY_GRANTED, reached);
		}
		int next = GetNextBonusPerkLevel();
		if (next != shownNextLevel)
		{
			shownNextLevel = next;
			if (OnNextBonusPerkLevelChanged != null)
			{
				OnNextBonusPerkLevelChanged(next);
			}
		}
	}

	public static void CheckBonusPerkReward()
	{
		if (MilestoneReached(App.Player.level) > PlayerPrefs.GetInt(KEY_GRANTED, 0) && SalesHandler.GameTimedSalesPerks.Length >= 2)
		{
			ConnectionlessPopupManager.EnableWindow<BonusPerkAwardWindow>(OtherWindowsManager.WindowAttributes.DefaultPriorityIndex + 10);
		}
	}

	public static void ConfirmGranted()
	{
		PlayerPrefs.SetInt(KEY_GRANTED, MilestoneReached(App.Player.level));
		PlayerPrefs.Save();
		Refresh();
	}
}
