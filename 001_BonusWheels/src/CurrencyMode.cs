using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player's credit bet mode: the bet placed most often, from a count of every bet placed, kept in PlayerPrefs.
public static class CurrencyMode
{
	const string PREFS_KEY = "currency_mode_bets";

	private static Dictionary<decimal, long> betCounts;

	private static Dictionary<decimal, long> BetCounts
	{
		get
		{
			if (betCounts == null)
			{
				betCounts = new Dictionary<decimal, long>();
				Dictionary<string, object> saved = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(PREFS_KEY, "{}")) as Dictionary<string, object>;
				if (saved != null)
				{
					foreach (KeyValuePair<string, object> entry in saved)
					{
						betCounts[decimal.Parse(entry.Key, CultureInfo.InvariantCulture)] = System.Convert.ToInt64(entry.Value);
					}
				}
			}
			return betCounts;
		}
	}

	public static void makeCreditBet(decimal bet)
	{
		long count;
		BetCounts.TryGetValue(bet, out count);
		BetCounts[bet] = count + 1;
	}

	// The most placed bet (the higher one on a tie), or 0 before any bet.
	public static decimal getCreditBetMode()
	{
		decimal mode = 0;
		long modeCount = 0;
		foreach (KeyValuePair<decimal, long> entry in BetCounts)
		{
			if (entry.Value > modeCount || (entry.Value == modeCount && entry.Key > mode))
			{
				mode = entry.Key;
				modeCount = entry.Value;
			}
		}
		return mode;
	}

	public static void storeData()
	{
		Dictionary<string, long> saved = new Dictionary<string, long>();
		foreach (KeyValuePair<decimal, long> entry in BetCounts)
		{
			saved[entry.Key.ToString(CultureInfo.InvariantCulture)] = entry.Value;
		}
		PlayerPrefs.SetString(PREFS_KEY, MiniJSON.Json.Serialize(saved));
	}

	public static void resetData()
	{
		betCounts = new Dictionary<decimal, long>();
		PlayerPrefs.DeleteKey(PREFS_KEY);
	}
}
