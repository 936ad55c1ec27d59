/*
 * Holds static, process-wide state that shapes slot outcomes: a master enable flag read once from
 * knobs, early-session boosted spins, an engagement rating, a precognition trigger, lucky days and
 * long-session rewards. Most of this state is mirrored to PlayerPrefs so it survives restarts,
 * with timestamps stored as DateTime strings and parsed back. The load and set methods read and
 * seed the stored state. SpinStart, advancePrecog, deductLuckySpin and longSessionSpinStart update
 * it around spins and produce boostedSpins, precogActive and luckySpins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SlotsRNGGod
{
	private static bool ENABLED = true;
	public static System.Random rand = new System.Random();

	public static int earlySessionSpins = 0;
	public static int blazingSevensFTUX = 0;
	public static int maxFTUXLevel = 6;
	public static int maxFTUXDropoffLevel = 12;

	public static int boostedSpins = 0;
	public static int extraFTUXSpins = 0;
	public static int fifthBoostedSpins = 0;
	public static int earlySessionDesireSpins = 0;
	public static bool returningUserBonusWheelBoost = false;
	public static string lastAppVersion = string.Empty;

	public static int incentiveDay = 0;
	public static int engagementRating = 0;
	public static bool engagementBigWin = false;
	public static int engagementBigWinSpins = 0;
	public static bool engagementWheelJackpot = false;
	public static bool engagement10XFreespin = false;

	public static bool precogActive = false;
	protected static int spinsToPrecog = 25;

	public static bool isLuckyDay = false;
	public static int luckySpins = 0;

	public static bool longSessionEnable = false;
	public static int longSessionState = 0;
	protected static DateTime longSessionTarget;
	public static bool longSessionGained = false;

	/// <summary>
	/// Set after the first knob read, so isMasterEnabled queries the knobs only once and later
	/// enableRNG calls are not overwritten.
	/// </summary>
	private static bool KNOBS_LOADED = false;
	private static void loadKnobs()
	{
		if (KNOBS_LOADED)
		{
			return;
		}
		ENABLED = SlotsApp.Data.getKnobs().IsRNGGodEnabled();
		KNOBS_LOADED = true;
	}
	public static bool isMasterEnabled()
	{
		loadKnobs();
		return ENABLED;
	}
	public static void enableRNG (bool state)
	{
		ENABLED = state;
	}

	/// <summary>
	/// Skips the knob load, so before isMasterEnabled runs it returns the default true or whatever
	/// enableRNG set.
	/// </summary>
	public static bool isEnabled()
	{
		return ENABLED;
	}

	public static void SpinStart(SlotMachine.SpinType spintype)
	{
		// Only normal spins use up desire spins; each one rolls against the tiered chance, may add
		// a boosted spin, and the remaining count is saved.
		if(earlySessionDesireSpins > 0 && spintype == SlotMachine.SpinType.NORMAL)
		{
			if(RandomSet.singleInRange(0,99) < earlySessionDesireChance)
			{
				boostedSpins++;
			}
			earlySessionDesireSpins--;
			PlayerPrefs.SetInt("early_session_desire_spins",earlySessionDesireSpins);
		}
	}

	public static void SpinEnd(SlotMachine.SpinType spintype)
	{

	}

	public static bool isInFTUX
	{
		get
		{
			return (App.Player.level <= maxFTUXLevel || extraFTUXSpins > 0);
		}
	}

	public static bool isInFTUXDropoff
	{
		get
		{
			return App.Player.level <= maxFTUXDropoffLevel;
		}
	}

	/// <summary>
	/// The percentage follows how many desire spins remain: with 80 left a roll below 20 succeeds,
	/// with 50 left below 60, with 30 left below 35.
	/// </summary>
	public static int earlySessionDesireChance
	{
		get
		{
			if (earlySessionDesireSpins > 65)
			{
				return 20;
			}
			else if (earlySessionDesireSpins > 45)
			{
				return 60;
			}
			else if (earlySessionDesireSpins > 25)
			{
				return 35;
			}
			else if (earlySessionDesireSpins > 0)
			{
				return 15;
			}
			return 0;
		}
	}


	public static void setReturningUser(TimeSpan timeSinceLastLogin)
	{

	}

	public static void setPlayerSession()
	{
		// Seeds the timestamp with the current time on the first run, so the first call never
		// counts as a new session.
		if (!PlayerPrefs.HasKey("player_last_session"))
		{
			PlayerPrefs.SetString("player_last_session", DateTime.UtcNow.ToString());
		}
		DateTime lastSession = DateTime.Parse(PlayerPrefs.GetString("player_last_session"));
		// A gap of at least four hours starts a new session, which grants 20 early-session spins
		// and one engagement point.
		if (DateTime.UtcNow.Subtract(lastSession).TotalHours >= 4.0)
		{
			PlayerPrefs.SetString("player_last_session", DateTime.UtcNow.ToString());
			earlySessionSpins = 20;
			incrementEngagement(1);

			// For GenieWishes the early-session spins are replaced by an 80-spin desire pool,
			// which is saved at once.
			if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.GenieWishes)
			{
				earlySessionSpins = 0;
				PlayerPrefs.SetInt("early_session_desire_spins", earlySessionDesireSpins = 80);
			}
		}
		else
		{
			// Inside the four-hour window the saved desire pool is restored instead.
			earlySessionDesireSpins = PlayerPrefs.GetInt("early_session_desire_spins", 0);
		}
	}

	public static void checkNewAppVersion()
	{
		string clientVersion = DeviceIdPlugin.GetClientVersion();
		lastAppVersion = PlayerPrefs.GetString("last_app_version", string.Empty);
		PlayerPrefs.SetString ("last_app_version", clientVersion);
	}

	public static void debugSetNewAppVersion()
	{
		PlayerPrefs.SetString("last_app_version", "debugOverride");
		checkNewAppVersion();
	}

	/// <summary>
	/// Seeds both timestamps with the current time when missing and loads the rating. Once a day
	/// has passed since the last incentive, incentiveDay becomes the whole days since the last
	/// engagement (2.7 days gives 2) and the rating resets to 0.
	/// </summary>
	public static void loadPlayerEngagement()
	{
		if (!PlayerPrefs.HasKey("player_last_engaged"))
		{
			PlayerPrefs.SetString("player_last_engaged", DateTime.UtcNow.ToString());
		}
		if (!PlayerPrefs.HasKey("player_last_incentive"))
		{
			PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
		}
		engagementRating = PlayerPrefs.GetInt("player_engagement_rating", 0);
		DateTime lastEngaged = DateTime.Parse(PlayerPrefs.GetString("player_last_engaged"));
		DateTime lastIncoming = DateTime.Parse(PlayerPrefs.GetString("player_last_incentive"));
		if (DateTime.UtcNow.Subtract(lastIncoming).TotalDays >= 1.0) {
			incentiveDay = (int)System.Math.Truncate(DateTime.UtcNow.Subtract(lastEngaged).TotalDays);
			PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
			PlayerPrefs.SetInt("player_engagement_rating", engagementRating = 0);
		}
	}

	public static void debugAddDayForEngagement()
	{
		// Moves both timestamps back one day before reloading, so the daily incentive check
		// passes.
		DateTime lastEngaged = (PlayerPrefs.HasKey("player_last_engaged") ? DateTime.Parse(PlayerPrefs.GetString("player_last_engaged")) : DateTime.UtcNow).AddDays(-1);
		DateTime lastIncentive = (PlayerPrefs.HasKey("player_last_incentive") ? DateTime.Parse(PlayerPrefs.GetString("player_last_incentive")) : DateTime.UtcNow).AddDays(-1);
		PlayerPrefs.SetString("player_last_engaged", lastEngaged.ToString());
		PlayerPrefs.SetString("player_last_incentive", lastIncentive.ToString());
		loadPlayerEngagement();
	}

	/// <summary>
	/// Adds count to the rating and refreshes both engagement timestamps once the rating reaches
	/// 120.
	/// </summary>
	public static void incrementEngagement(int count=2)
	{
		engagementRating += count;
		// A single-point increment that lands on an even value below 120 jumps straight to 120:
		// from 3 it goes to 4 and then 120, while from 2 it goes to 3 and stays there.
		if (count == 1 && engagementRating < 120 && (engagementRating % 2) == 0)
		{
			engagementRating = 120;
		}
		PlayerPrefs.SetInt("player_engagement_rating", engagementRating);
		if (engagementRating >= 120)
		{
			PlayerPrefs.SetString("player_last_engaged", DateTime.UtcNow.ToString());
			PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
		}
	}

	/// <summary>
	/// Counts down 25 spins. At zero the counter resets and a roll of singleInRange(0,99) below 35
	/// sets precogActive, but only past the FTUX levels with no early-session or boosted spins
	/// pending. The flag stays set until resetPrecog.
	/// </summary>
	public static void advancePrecog()
	{
		if (--spinsToPrecog <= 0)
		{
			spinsToPrecog = 25;
			if (RandomSet.singleInRange(0,99) < 35 && earlySessionSpins <= 0 && App.Player.level > maxFTUXLevel && boostedSpins <= 0)
			{
				precogActive = true;
			}
		}
	}

	public static void resetPrecog()
	{
		spinsToPrecog = 25;
		precogActive = false;
	}

	/// <summary>
	/// Seeds missing keys, with the last roll set 100 days back so the first call rolls, then rolls
	/// again only when more than a day has passed.
	/// </summary>
	public static void loadLuckyDay()
	{
		if (!PlayerPrefs.HasKey("lucky_day_last_roll"))
		{
			PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.AddDays(-100.0).ToString());
		}
		if (!PlayerPrefs.HasKey("lucky_day_chance"))
		{
			PlayerPrefs.SetInt("lucky_day_chance", 16);
		}
		if (!PlayerPrefs.HasKey("lucky_day_active"))
		{
			PlayerPrefs.SetInt("lucky_day_active", 0);
		}
		if (!PlayerPrefs.HasKey("lucky_day_spins"))
		{
			PlayerPrefs.SetInt("lucky_day_spins", 0);
		}
		if (!PlayerPrefs.HasKey("lucky_day_purchaser"))
		{
			PlayerPrefs.SetInt("lucky_day_purchaser", 0);
		}
		DateTime lastRoll = DateTime.Parse(PlayerPrefs.GetString("lucky_day_last_roll"));
		isLuckyDay = PlayerPrefs.GetInt("lucky_day_active", 0) > 0;
		int luckyChance = PlayerPrefs.GetInt("lucky_day_chance", 16);
		luckySpins = PlayerPrefs.GetInt("lucky_day_spins", 0);
		// When a lucky day ends, the odds for the next roll change: purchasers halve the 1-in-N
		// denominator down to no less than 4, others double it, so 16 becomes 8 or 32.
		if (DateTime.UtcNow.Subtract(lastRoll).TotalDays > 1.0) {
			if (isLuckyDay) {
				if (PlayerPrefs.GetInt("lucky_day_purchaser", 0) > 0) // but purchasers who let it happen end up keeping the bisection
				{
					luckyChance = System.Math.Max(luckyChance / 2, 4); // minimum 1/4
				}
				else
				{
					luckyChance *= 2;
				}
				isLuckyDay = false;
				luckySpins = 0;
			}
			// The day is lucky when singleInRange(1, luckyChance) returns 1, and a lucky day
			// grants 100 lucky spins.
			isLuckyDay = (RandomSet.singleInRange(1, luckyChance) == 1);
			if (isLuckyDay)
			{
				luckySpins = 100;
			}
			PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.ToString());
			PlayerPrefs.SetInt("lucky_day_chance", luckyChance);
			PlayerPrefs.SetInt("lucky_day_active", isLuckyDay ? 1 : 0);
			PlayerPrefs.SetInt("lucky_day_spins", luckySpins);
			// The purchaser flag is cleared at every roll, so only a purchase during the current
			// lucky day counts.
			PlayerPrefs.SetInt("lucky_day_purchaser", 0);
		}
	}

	/** You must 1.) set your bet so that you can afford 100 spins with some leftover and 2.) deduct a lucky spin when you spend one. */
	public static bool hasLuckySpins()
	{
		return isLuckyDay && luckySpins > 0;
	}
	public static void deductLuckySpin()
	{
		// Does nothing outside a lucky day or when no spins are left.
		if (!isLuckyDay || luckySpins <= 0)
		{
			return;
		}
		luckySpins--;
		PlayerPrefs.SetInt("lucky_day_spins", luckySpins);
	}

	public static void luckyDayPurchaseMade()
	{
		// Only purchases made while a lucky day is active are recorded.
		if (isLuckyDay)
		{
			PlayerPrefs.SetInt("lucky_day_purchaser", 1);
		}
	}

	public static void debugTryNextLuckyDay()
	{
		PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.AddDays(-100.0).ToString());
		loadLuckyDay();
	}

	public static void debugMakeLuckyDay()
	{
		// Forces rolls until one is lucky; a miss leaves the odds unchanged, because they change
		// only when a lucky day ends.
		while (!isLuckyDay)
		{
			debugTryNextLuckyDay();
		}
	}

	/** Reads the sticky knob setting for LongSessionEnable. */
	public static void initLongSession()
	{
		// Resets the timer to idle first. longSessionEnable changes only when the stored gameplay
		// JSON holds LongSessionEnable as a bool or integer string; otherwise it keeps its current
		// value.
		longSessionTarget = DateTime.UtcNow;
		longSessionState = 0;
		Dictionary<string, object> gameplay = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("gameplay", "{}")) as Dictionary<string, object>;
		if (gameplay != null && gameplay.ContainsKey("LongSessionEnable"))
		{
			string storedSetting = gameplay["LongSessionEnable"].ToString();
			bool settingBool = false;
			int settingInt = 0;
			if (bool.TryParse(storedSetting, out settingBool))
			{
				longSessionEnable = settingBool;
			}
			else if (int.TryParse(storedSetting, out settingInt))
			{
				longSessionEnable = (settingInt != 0);
			}
		}
	}

	/// <summary>
	/// Cycles state 0, 1, 2 and back to 0 across spins. State 0 starts a play window of
	/// singleInRange(12,16) half-minutes, so 14 gives 7 minutes. Once the window passes, state 1
	/// adds singleInRange(12,22) boosted spins and starts a 2-minute cooldown as state 2. When the
	/// cooldown passes, the state returns to 0 and the next spin opens a new window.
	/// </summary>
	public static void longSessionSpinStart()
	{
		if (!longSessionEnable)
		{
			return;
		}
		if (longSessionState == 0)
		{
			longSessionState = 1;
			double enjoyMinutes = RandomSet.singleInRange(12,16)*0.5;
			longSessionTarget = DateTime.UtcNow.AddMinutes(enjoyMinutes);
		}
		else
		{
			double testcase = DateTime.UtcNow.Subtract(longSessionTarget).TotalSeconds;
			if (testcase > 0.0)
			{
				if (longSessionState == 1)
				{
					boostedSpins += RandomSet.singleInRange(12,22);
					longSessionTarget = longSessionTarget.AddMinutes(2);
					longSessionGained = true;
				}
				longSessionState = (longSessionState+1)%3;
			}
		}
	}

	public static string longSessionTimerStr()
	{
		// Shows 0:00 while idle or once the target has passed.
		if (longSessionState == 0 || longSessionTarget.Subtract(DateTime.UtcNow).TotalSeconds < 0.0)
		{
			return "0:00";
		}
		TimeSpan bar = longSessionTarget.Subtract(DateTime.UtcNow);
		// Minutes and zero-padded seconds, prefixed with cooldown in state 2; 125 seconds left
		// reads 2:05.
		return (longSessionState == 2?"cooldown ":string.Empty)+bar.Minutes+":"+bar.Seconds.ToString("00");
	}

	public static void debugLongSessShortTimer()
	{
		// Shortens the current window or cooldown to 10 seconds and does nothing while idle.
		if (longSessionState == 0)
		{
			return;
		}
		longSessionTarget = DateTime.UtcNow.AddSeconds(10);
	}

	public static void debugLongSessEnable()
	{
		if (!longSessionEnable)
		{
			longSessionEnable = true;
		}
		else
		{
			// Turning the feature off also returns the timer to idle.
			longSessionEnable = false;
			longSessionTarget = DateTime.UtcNow;
			longSessionState = 0;
		}
	}
}
