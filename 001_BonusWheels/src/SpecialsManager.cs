using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;
using UnityEngine;

// Specials: boosts that run for a while (double XP, double level-up reward, ...). The specials the server grants are
// kept in PlayerPrefs under "specials" as a JSON object of each special's name and the Unix time (seconds) it ends.
public static class SpecialsManager
{
	public const string double_xp = "double_xp";
	public const string triple_xp = "triple_xp";
	public const string double_levelup_reward = "double_levelup_reward";
	public const string double_bonus_collect = "double_bonus_collect";
	public const string extra_bonus_spins = "extra_bonus_spins";

	const string KEY_SPECIALS = "specials";

	public static bool IsActive(string special)
	{
		Dictionary<string, object> ends = Json.Deserialize(PlayerPrefs.GetString(KEY_SPECIALS, "{}")) as Dictionary<string, object>;
		object end;
		return ends != null && ends.TryGetValue(special, out end) && DateTimeCheat.UtcNow < JsonDictionary.UnixTimeZero.AddSeconds(Convert.ToDouble(end));
	}
}
