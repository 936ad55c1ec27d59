/*
 * Exposes the achievement IDs held in the app configuration and forwards display and unlock
 * requests to the game services plugin, doing nothing when achievements are disabled for the game.
 */
using UnityEngine;

public static class AchievementsManager 
{
	/// <summary>
	/// Each ID is read from the configuration on every access, so a reloaded configuration takes
	/// effect without caching.
	/// </summary>
	public static string SLOTS_COLLECT_DAILY_BONUS		{ get { return App.Configuration.achievementsConfig.SLOTS_COLLECT_DAILY_BONUS; } }
	public static string SLOTS_MAX_BET					{ get { return App.Configuration.achievementsConfig.SLOTS_MAX_BET; } }
	public static string SLOTS_10_SPINS					{ get { return App.Configuration.achievementsConfig.SLOTS_10_SPINS; } }
	public static string SLOTS_BIG_WIN					{ get { return App.Configuration.achievementsConfig.SLOTS_BIG_WIN; } }
	public static string SLOTS_REACH_LEVEL_7			{ get { return App.Configuration.achievementsConfig.SLOTS_REACH_LEVEL_7; } }

	public static void DisplayAchievements()
	{
		if ( !App.Configuration.achievementsConfig.enabledForGame )
			return;

		pririto.plugins.GameServicesPlugin.DisplayAchievements();
	}

	public static void UnlockAchievement(string achievementId)
	{
		if ( !App.Configuration.achievementsConfig.enabledForGame )
			return;

		pririto.plugins.GameServicesPlugin.UnlockAchievement(achievementId);
	}
}
