/*
 * A GameEvent is built from one server definition, after which LoadState may lay saved tickets,
 * currency amounts and completed tier names over it. playRound is where a round's results come in,
 * and SaveState writes those same three pieces back out as a dictionary. getCurrentReward and
 * getCurrentProgress read the first tier still in progress, for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using pririto.storage;

// A limited-time event played on its own machine with event currencies: spins are paid in a spin currency, which
// tickets (the hard currency) buy at the event's exchange rate, and the winnings or big wins of the rounds count
// toward the event's reward tiers. WinningsTarget tiers are reached one after another; BigWins tiers each on their own.
public class GameEvent
{
	public enum Type
	{
		WinningsTarget,
		BigWins
	}

	// Currency amounts, nothing counted yet being zero.
	public class Amounts : Dictionary<string, decimal>
	{
		/// <summary>
		/// new hides the dictionary's indexer, so reading a missing key gives 0 instead of
		/// throwing; this lets playRound use += on a currency it has not seen before. Code that
		/// holds the object as a plain Dictionary&lt;string, decimal&gt; still uses the throwing
		/// base indexer.
		/// </summary>
		public new decimal this[string key]
		{
			get
			{
				decimal amount;
				return TryGetValue(key, out amount) ? amount : 0;
			}
			set { base[key] = value; }
		}
	}

	public const string WinningsCurrency = "Winnings";
	/// <summary>
	/// The trailing space separates this prefix from the tier name added in the constructor: a tier
	/// named Gold counts the currency "Big Wins Gold".
	/// </summary>
	public const string BigWinsCurrency = "Big Wins ";

	public Type type;
	public DateTime timeStart;
	public DateTime timeEnd;
	public decimal hardCurrencyAmount;
	public Amounts softCurrencies = new Amounts();
	public Amounts hardsoftExchange = new Amounts();
	public List<GameEventReward> rewards = new List<GameEventReward>();

	internal readonly string id;
	private readonly decimal bet;

	public GameEvent(JsonDictionary definition)
	{
		// A type string that is not one of the enum's names makes Enum.Parse throw, failing the
		// whole constructor; a missing type defaults to WinningsTarget.
		type = (Type)Enum.Parse(typeof(Type), definition.getString("type", Type.WinningsTarget.ToString()));
		id = definition.getString("id", type.ToString());
		// Timestamps are converted to local time so that IsActive can compare them with
		// DateTime.Now; a missing start or end leaves that side of the window open.
		timeStart = definition.Contains("start") ? JsonDictionary.ConvertToUTC((long)definition.getDecimal("start")).ToLocalTime() : DateTime.MinValue;
		timeEnd = definition.Contains("end") ? JsonDictionary.ConvertToUTC((long)definition.getDecimal("end")).ToLocalTime() : DateTime.MaxValue;
		bet = definition.getDecimal("bet", 0);
		hardCurrencyAmount = definition.getDecimal("tickets", 0);
		ReadAmounts(definition.getJsonDictionary("currencies"), softCurrencies);
		ReadAmounts(definition.getJsonDictionary("exchange"), hardsoftExchange);
		foreach (object reward in definition.getList("rewards") ?? new List<object>())
		{
			JsonDictionary data = new JsonDictionary((Dictionary<string, object>)reward);
			string currency = type == Type.WinningsTarget ? WinningsCurrency : BigWinsCurrency + data.getString("name", string.Empty);
			rewards.Add(new GameEventReward(data, currency));
		}
	}

	internal bool IsActive
	{
		get { return DateTime.Now >= timeStart && DateTime.Now < timeEnd; }
	}

	public decimal getBet()
	{
		return bet > 0 ? bet : Economy.getBet(0);
	}

	/// <summary>
	/// Tiers are searched in list order; once every tier is completed the last one is returned, and
	/// null only when there are no tiers.
	/// </summary>
	public GameEventReward getCurrentReward()
	{
		foreach (GameEventReward reward in rewards)
		{
			if (reward.completion == GameEventReward.Completion.InProgress)
			{
				return reward;
			}
		}
		return rewards.Count > 0 ? rewards[rewards.Count - 1] : null;
	}

	// How far the current tier is reached, from 0 to 1.
	public decimal getCurrentProgress()
	{
		GameEventReward reward = getCurrentReward();
		if (reward == null || reward.softCurrencyTarget <= 0)
		{
			return 1;
		}
		// Example: 3,000 toward a 10,000 target gives 0.3, and 12,000 is capped at 1.
		return Math.Min(1, softCurrencies[reward.currency] / reward.softCurrencyTarget);
	}

	public decimal GetRewardTarget(string rewardName)
	{
		GameEventReward reward = rewards.Find(r => string.Equals(r.name, rewardName, StringComparison.OrdinalIgnoreCase));
		return reward == null ? 0 : reward.softCurrencyTarget;
	}

	// Adds a round's changes to the currencies, then pays the tiers they reach.
	public void playRound(Dictionary<string, decimal> deltas)
	{
		foreach (KeyValuePair<string, decimal> delta in deltas)
		{
			softCurrencies[delta.Key] += delta.Value;
		}
		foreach (GameEventReward reward in rewards)
		{
			if (reward.completion != GameEventReward.Completion.InProgress)
			{
				continue;
			}
			// A WinningsTarget event stops at its first unreached tier, so later tiers wait even
			// if their targets are lower. Example: with targets 1,000 and 5,000 and a total of
			// 6,000 after the round, both tiers complete in one call and both pay.
			if (softCurrencies[reward.currency] < reward.softCurrencyTarget)
			{
				if (type == Type.WinningsTarget)
				{
					break;
				}
				continue;
			}
			// The tier is marked before it pays and is skipped on later rounds, so playRound pays
			// each tier at most once.
			reward.completion = GameEventReward.Completion.Completed;
			if (reward.credits > 0)
			{
				App.Player.AddCredits(reward.credits, "GameEvent");
			}
		}
	}

	internal Dictionary<string, object> SaveState()
	{
		Dictionary<string, object> currencies = new Dictionary<string, object>();
		foreach (KeyValuePair<string, decimal> amount in softCurrencies)
		{
			currencies[amount.Key] = amount.Value.ToString(CultureInfo.InvariantCulture);
		}
		// Only tier names are saved, and LoadState matches them by name; a tier renamed in the
		// definition loses its completion.
		List<object> completed = new List<object>();
		foreach (GameEventReward reward in rewards)
		{
			if (reward.completion == GameEventReward.Completion.Completed)
			{
				completed.Add(reward.name);
			}
		}
		Dictionary<string, object> state = new Dictionary<string, object>();
		state.Add("tickets", hardCurrencyAmount.ToString(CultureInfo.InvariantCulture));
		state.Add("currencies", currencies);
		state.Add("completed", completed);
		return state;
	}

	internal void LoadState(JsonDictionary state)
	{
		hardCurrencyAmount = state.getDecimal("tickets", hardCurrencyAmount);
		ReadAmounts(state.getJsonDictionary("currencies"), softCurrencies);
		List<object> completed = state.getList("completed") ?? new List<object>();
		foreach (GameEventReward reward in rewards)
		{
			if (completed.Contains(reward.name))
			{
				reward.completion = GameEventReward.Completion.Completed;
			}
		}
	}

	private static void ReadAmounts(JsonDictionary data, Amounts amounts)
	{
		if (data == null)
		{
			return;
		}
		foreach (string key in data.Keys)
		{
			amounts[key] = data.getDecimal(key, 0);
		}
	}
}
