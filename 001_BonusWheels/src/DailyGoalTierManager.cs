using UnityEngine;

// The daily goals' tiers: each group of goals is a tier, shown in its colour; completing a tier pays its reward,
// REWARD_MULTIPLIERS[tier] times the periodic bonus.
public static class DailyGoalTierManager
{
	public enum DailyGoalTier
	{
		Bronze,
		Silver,
		Gold
	}

	static readonly int[] REWARD_MULTIPLIERS = { 1, 2, 4 };
	static readonly Color[] COLORS = { new Color(0.8f, 0.5f, 0.2f), new Color(0.75f, 0.75f, 0.75f), new Color(1f, 0.84f, 0f) };

	public static decimal GetReward(DailyGoalTier tier)
	{
		return (decimal)Economy.periodicCreditBonus * REWARD_MULTIPLIERS[(int)tier];
	}

	public static Color GetColor(DailyGoalTier tier)
	{
		return COLORS[(int)tier];
	}

	public static string GetLocalizationKey(DailyGoalTier tier)
	{
		return "daily_goals_tier_" + tier.ToString().ToLower();
	}
}
