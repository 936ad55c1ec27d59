/*
 * Every jackpot is stored in one JSON object in PlayerPrefs, keyed by tournament name. Each public
 * method first reloads the whole set through Load. The methods that change a streak then write the
 * whole set back with Save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using pririto.storage;

// A tournament's jackpot: a streak of paid places in back-to-back runs of the same tournament. Each paid place
// adds its payout to the prize pool and raises the multiplier; the streak's StreakLength-th paid place pays the
// pool times the multiplier. A place out of the money, or a run missed, ends the streak.
public class BYOCTourneyJackpot
{
	public const int StreakLength = 3;
	private const string KEY_JACKPOTS = "BYOCTourneyJackpots";

	/// <summary>
	/// Each Load replaces this, so it holds only what PlayerPrefs held at the latest call.
	/// </summary>
	private static Dictionary<string, BYOCTourneyJackpot> jackpots;

	public string tourneyName;
	public List<int> prevPositions = new List<int>();
	public decimal prizePool;
	public int prizeMult = 1;
	public bool purchasedExtention;
	private DateTime lastWinEnd = DateTime.MinValue;
	private bool streakOver;

	public static BYOCTourneyJackpot get(string name)
	{
		Load();
		BYOCTourneyJackpot jackpot;
		// A jackpot created here is written out only by a later Save, as in addWin or addLost.
		if (!jackpots.TryGetValue(name, out jackpot))
		{
			jackpot = new BYOCTourneyJackpot();
			jackpot.tourneyName = name;
			jackpots[name] = jackpot;
		}
		return jackpot;
	}

	public static bool canStreak(string name, DateTime timeEnd, int durationSeconds)
	{
		BYOCTourneyJackpot jackpot = get(name);
		// The new run must end within twice the duration after the last paid run's end. With
		// 3600-second runs, ends 5400 seconds apart continue the streak, while 10800 apart (a run
		// missed) do not.
		return !jackpot.streakOver && jackpot.prevPositions.Count > 0 && timeEnd.Subtract(jackpot.lastWinEnd).TotalSeconds <= durationSeconds * 2;
	}

	public static void reset(string name)
	{
		Load();
		jackpots.Remove(name);
		Save();
	}

	public static void addWin(string name, decimal payout, DateTime timeEnd, int place)
	{
		BYOCTourneyJackpot jackpot = get(name);
		jackpot.prevPositions.Add(place);
		jackpot.prizePool += payout;
		// Payouts of 100, 200 and 300 give a pool of 600 and a multiplier of 3, which pays 1800.
		jackpot.prizeMult = jackpot.prevPositions.Count;
		jackpot.lastWinEnd = timeEnd;
		if (jackpot.prevPositions.Count >= StreakLength)
		{
			App.Player.AddCredits(jackpot.prizePool * jackpot.prizeMult, Events.TOURNAMENT_JACKPOT_REWARD);
			jackpot.streakOver = true;
		}
		Save();
	}

	public static void addLost(string name, int place)
	{
		BYOCTourneyJackpot jackpot = get(name);
		jackpot.prevPositions.Add(place);
		// The place is still recorded, and the pool stays until reset removes the entry.
		jackpot.streakOver = true;
		Save();
	}

	private static void Load()
	{
		jackpots = new Dictionary<string, BYOCTourneyJackpot>();
		// A missing key reads as an empty object, and anything that is not a JSON object leaves no
		// jackpots.
		Dictionary<string, object> stored = Json.Deserialize(PlayerPrefs.GetString(KEY_JACKPOTS, "{}")) as Dictionary<string, object>;
		if (stored == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> entry in stored)
		{
			JsonDictionary data = new JsonDictionary((Dictionary<string, object>)entry.Value);
			BYOCTourneyJackpot jackpot = new BYOCTourneyJackpot();
			jackpot.tourneyName = entry.Key;
			foreach (object position in data.getList("positions") ?? new List<object>())
			{
				jackpot.prevPositions.Add(Convert.ToInt32(position));
			}
			jackpot.prizePool = data.getDecimal("pool", 0);
			jackpot.prizeMult = data.getInt("mult", 1);
			jackpot.purchasedExtention = data.getBool("extension");
			// Stored as ticks in an invariant-culture string. The default "0" gives
			// DateTime.MinValue, the same as an unset lastWinEnd.
			jackpot.lastWinEnd = new DateTime(long.Parse(data.getString("last_win", "0"), CultureInfo.InvariantCulture));
			jackpot.streakOver = data.getBool("over");
			jackpots[entry.Key] = jackpot;
		}
	}

	private static void Save()
	{
		Dictionary<string, object> stored = new Dictionary<string, object>();
		foreach (BYOCTourneyJackpot jackpot in jackpots.Values)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("positions", jackpot.prevPositions);
			// Written with the invariant culture, so the stored text does not depend on the
			// device's locale.
			data.Add("pool", jackpot.prizePool.ToString(CultureInfo.InvariantCulture));
			data.Add("mult", jackpot.prizeMult);
			data.Add("extension", jackpot.purchasedExtention);
			data.Add("last_win", jackpot.lastWinEnd.Ticks.ToString(CultureInfo.InvariantCulture));
			data.Add("over", jackpot.streakOver);
			stored[jackpot.tourneyName] = data;
		}
		PlayerPrefs.SetString(KEY_JACKPOTS, Json.Serialize(stored));
	}
}
