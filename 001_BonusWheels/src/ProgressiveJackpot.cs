/*
 * Grows a jackpot from its seed by 10% of the seed for each whole hour since growingSince, then
 * scales it by BetMultiplier and floors it. The start time is stored in PlayerPrefs under a key
 * made from the level and the high-roller flag, so growth carries over between sessions.
 * ClaimJackpot records the value and restarts growth.
 */
using System;
using UnityEngine;

public class ProgressiveJackpot
{
	private const decimal GrowthPerHour = 0.1m;

	public readonly string levelName;
	public readonly bool isHighRoller;
	private readonly decimal seed;
	private DateTime growingSince;

	public decimal BetMultiplier = 1m;
	public decimal ClaimedTotalValue { get; private set; }

	public ProgressiveJackpot(string levelName, decimal seed, bool isHighRoller)
	{
		this.levelName = levelName;
		this.seed = seed;
		this.isHighRoller = isHighRoller;
		DataReady();
	}

	private string Key
	{
		get { return "jackpot_since_" + (isHighRoller ? "hr_" : "") + levelName; }
	}

	public void DataReady()
	{
		string saved = PlayerPrefs.GetString(Key, "");
		// On first use no ticks are stored, so growth starts now; later runs parse the stored UTC
		// ticks.
		growingSince = saved.Length > 0 ? new DateTime(long.Parse(saved), DateTimeKind.Utc) : DateTimeCheat.UtcNow;
		PlayerPrefs.SetString(Key, growingSince.Ticks.ToString());
	}

	public decimal TotalValue
	{
		get
		{
			// For example, seed 1000 after 5.5 hours with multiplier 2 gives 5 whole hours and
			// floor(1000 × 1.5 × 2) = 3000. A clock earlier than the start counts as 0 hours.
			decimal hours = (decimal)Math.Floor(Math.Max(0.0, (DateTimeCheat.UtcNow - growingSince).TotalHours));
			return Math.Floor(seed * (1m + GrowthPerHour * hours) * BetMultiplier);
		}
	}

	public string TotalText
	{
		get { return TotalValue.ToString(Game.numberFormatInt); }
	}

	public void ClaimJackpot()
	{
		ClaimedTotalValue = TotalValue;
		growingSince = DateTimeCheat.UtcNow;
		PlayerPrefs.SetString(Key, growingSince.Ticks.ToString());
		// Save writes the reset start time to disk right away.
		PlayerPrefs.Save();
	}
}
