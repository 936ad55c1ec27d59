using System;
using System.Collections.Generic;
using UnityEngine;

// Each machine's experience (the credits bet on it) and level, kept in PlayerPrefs. Machine levels add to the
// periodic bonus.
public class MachineLeveling : MonoBehaviour
{
	const string PREFS_KEY = "machine_leveling_xp";

	// A machine goes from level N to N + 1 with XP_PER_LEVEL * N more experience, up to MAX_LEVEL.
	const int XP_PER_LEVEL = 5000;
	const int MAX_LEVEL = 10;

	// Every machine level past the first adds BONUS_PER_LEVEL of the periodic bonus.
	const decimal BONUS_PER_LEVEL = 0.05m;

	public int totalBonusCreditsShow;

	private readonly Dictionary<string, long> machineXP = new Dictionary<string, long>();

	public void load()
	{
		machineXP.Clear();
		Dictionary<string, object> saved = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(PREFS_KEY, "{}")) as Dictionary<string, object>;
		if (saved == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> entry in saved)
		{
			machineXP[entry.Key] = Convert.ToInt64(entry.Value);
		}
	}

	public void addMachineXP(string machineName, int xp)
	{
		long current;
		machineXP.TryGetValue(machineName, out current);
		machineXP[machineName] = current + xp;
		PlayerPrefs.SetString(PREFS_KEY, MiniJSON.Json.Serialize(machineXP));
	}

	public int getMachineLevel(string machineName)
	{
		long xp;
		machineXP.TryGetValue(machineName, out xp);
		int level = 1;
		while (level < MAX_LEVEL && xp >= (long)XP_PER_LEVEL * level)
		{
			xp -= (long)XP_PER_LEVEL * level;
			level++;
		}
		return level;
	}

	public int getTotalExtraBonus()
	{
		int levelsGained = 0;
		foreach (string machineName in machineXP.Keys)
		{
			levelsGained += getMachineLevel(machineName) - 1;
		}
		return (int)(Economy.periodicCreditBonus * BONUS_PER_LEVEL * levelsGained);
	}

	public int getTotalBonus()
	{
		return Economy.periodicCreditBonus + getTotalExtraBonus();
	}
}
