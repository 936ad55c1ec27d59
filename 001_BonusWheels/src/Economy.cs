using System;
using System.Collections.Generic;

// The game's economy for the player's level: the bets offered, the experience a level needs, the credits a level-up,
// the secret gift, the periodic bonus and the bonus wheel give. Each rule keeps its numbers beside it.
public static class Economy
{
	public const decimal initialCredits = 10000m;

	// Bets per line follow the 1-2-5 series (1, 2, 5, 10, 20, 50, ...): level 1 offers the first FIRST_BETS, and
	// every LEVELS_PER_BET levels open the next one, up to MAX_BETS.
	const int FIRST_BETS = 4;
	const int LEVELS_PER_BET = 5;
	const int MAX_BETS = 19;

	// High roller bets: these fractions of the balance (held between minBetPercentageBalance and
	// maxBetPercentageBalance) over the machine's bet multiplier.
	static readonly decimal[] PERCENTAGE_BETS = { .0001m, .0002m, .0005m, .001m, .002m, .005m, .01m };

	// Level N needs XP_PER_LEVEL * N experience; one spin earns at most xpThrottle of a level.
	const int XP_PER_LEVEL = 1000;
	public static decimal xpThrottle = .25m;

	// A level-up gives LEVEL_CREDITS_PER_BET times the level's top bet, and every AVALANCHE_LEVELS levels an
	// avalanche of AVALANCHE_MULTIPLIER times that.
	const int LEVEL_CREDITS_PER_BET = 100;
	const int AVALANCHE_LEVELS = 10;
	const int AVALANCHE_MULTIPLIER = 5;

	// Every SECRET_GIFT_LEVELS levels a secret gift of one level-up reward for each of those levels.
	const int SECRET_GIFT_LEVELS = 5;

	// The periodic bonus: PERIODIC_CREDITS_PER_BET times the level's top bet, every PERIODIC_HOURS hours.
	const int PERIODIC_CREDITS_PER_BET = 50;
	const int PERIODIC_HOURS = 24;

	// The bonus wheel: a wedge pays its multiplier times the periodic bonus; the first wedge is the jackpot, and a
	// bought second jackpot replaces SECOND_JACKPOT_WEDGE. Every wedge is as likely as any other.
	static readonly int[] WEDGE_MULTIPLIERS = { 25, 1, 2, 1, 3, 1, 2, 1, 5, 1, 2, 1, 3, 1, 2, 1, 5, 1, 3, 1 };
	const int SECOND_JACKPOT_WEDGE = 10;

	// Rubies (on while rubySymbolsPerSpinPercent is above 0): a ruby symbol earns up to RUBY_XP_PER_LEVEL
	// experience per level at the top bet, less at lower bets; spins then earn rubyEarnMult experience a credit.
	const int RUBY_XP_PER_LEVEL = 30;
	public static int rubySymbolsPerSpinPercent = 0;
	public static decimal rubyEarnMult = 1m;

	// Keys drop on average keyDropRate times for a level's worth of experience.
	public static float keyDropRate = 1f;

	public static decimal idolPurchaseBonus = .1m;
	public static decimal independentMinigameValue = 1m;
	public static bool doubleCredits;

	public static bool usingPercentageBets;
	public static decimal minBetPercentageBalance;
	public static decimal maxBetPercentageBalance;

	static int level;
	static readonly List<decimal> levelBets = new List<decimal>();
	static readonly List<decimal> percentageBets = new List<decimal>();

	public static decimal xpNeeded { get; private set; }
	public static int levelCreditBonus { get; private set; }
	public static int periodicCreditBonus { get; private set; }
	public static int nextSecretCreditBonusLevel { get; private set; }
	public static decimal maxRubyPerSymbol { get; private set; }
	public static decimal lastMaxRubyPerSymbol { get; private set; }
	public static decimal rubyPerSymbol { get; private set; }
	public static bool incMaxBet { get; private set; }
	public static bool incLevelCreditAvalanche { get; private set; }
	public static bool incPeriodicBonus { get; private set; }
	public static bool incRubyPerSymbol { get; private set; }

	public static List<decimal> bonusWheel = new List<decimal>();
	public static int bonusWheelResultIndex;
	public static decimal bonusWheelResult;

	static Economy()
	{
		setLevel(1);
	}

	public static bool mustDisplayMaxBetIncrease
	{
		get { return !usingPercentageBets; }
	}

	static decimal Series(int index)
	{
		decimal value = index % 3 == 0 ? 1 : index % 3 == 1 ? 2 : 5;
		for (int i = 0; i < index / 3; i++)
		{
			value *= 10;
		}
		return value;
	}

	static int BetCount(int forLevel)
	{
		return Math.Min(MAX_BETS, FIRST_BETS + (Math.Max(forLevel, 1) - 1) / LEVELS_PER_BET);
	}

	static decimal TopBet(int forLevel)
	{
		return Series(BetCount(forLevel) - 1);
	}

	static decimal RubyWorth(int forLevel)
	{
		return RUBY_XP_PER_LEVEL * Math.Max(forLevel, 1);
	}

	public static void setLevel(int newLevel)
	{
		level = Math.Max(newLevel, 1);

		levelBets.Clear();
		for (int i = 0; i < BetCount(level); i++)
		{
			levelBets.Add(Series(i));
		}
		incMaxBet = BetCount(level) > BetCount(level - 1);

		xpNeeded = XP_PER_LEVEL * level;

		incLevelCreditAvalanche = level % AVALANCHE_LEVELS == 0;
		levelCreditBonus = (int)(LEVEL_CREDITS_PER_BET * TopBet(level)) * (incLevelCreditAvalanche ? AVALANCHE_MULTIPLIER : 1);

		periodicCreditBonus = (int)(PERIODIC_CREDITS_PER_BET * TopBet(level));
		incPeriodicBonus = TopBet(level) > TopBet(level - 1);

		maxRubyPerSymbol = rubyPerSymbol = RubyWorth(level);
		lastMaxRubyPerSymbol = RubyWorth(level - 1);
		incRubyPerSymbol = rubySymbolsPerSpinPercent > 0 && maxRubyPerSymbol > lastMaxRubyPerSymbol;

		SecretGiftCollected();
	}

	static List<decimal> Bets
	{
		get { return usingPercentageBets ? percentageBets : levelBets; }
	}

	public static int getBetCount()
	{
		return Bets.Count;
	}

	public static decimal getBet(int index)
	{
		return Bets[index];
	}

	public static void recalcPercentageBets()
	{
		if (!usingPercentageBets)
		{
			return;
		}
		decimal multiplier = SlotsEngine.Exists && SlotsEngine.Instance.machine != null ? SlotsEngine.Instance.machine.betBaseMult : 1;
		decimal balance = Math.Max(App.Player.credits, minBetPercentageBalance);
		if (maxBetPercentageBalance > 0)
		{
			balance = Math.Min(balance, maxBetPercentageBalance);
		}
		percentageBets.Clear();
		foreach (decimal percentage in PERCENTAGE_BETS)
		{
			percentageBets.Add(Math.Max(1, decimal.Floor(balance * percentage / multiplier)));
		}
	}

	// A ruby's worth follows the bet: the full worth at the top bet.
	public static void BetPlaced(decimal playPrice)
	{
		decimal topPlayPrice = SlotsEngine.Exists && SlotsEngine.Instance.machine != null && getBetCount() > 0 ? SlotsEngine.Instance.machine.PlayPriceForBetLevel(getBet(getBetCount() - 1)) : 0;
		rubyPerSymbol = topPlayPrice > 0 ? Math.Max(1, Math.Round(maxRubyPerSymbol * Math.Min(1, playPrice / topPlayPrice))) : maxRubyPerSymbol;
	}

	// The jackpot grows with the bet: the lowest bet wins it once.
	public static decimal getJackpotMultiplierForBetLevel(decimal betLevel, bool capAtMaxBet)
	{
		if (getBetCount() < 1)
		{
			return 0;
		}
		if (capAtMaxBet)
		{
			betLevel = Math.Min(betLevel, getBet(getBetCount() - 1));
		}
		return betLevel / getBet(0);
	}

	public static int getPeriodicIntervalSeconds()
	{
		return PERIODIC_HOURS * 60 * 60;
	}

	public static decimal GetSecretCreditBonus()
	{
		return (decimal)levelCreditBonus * SECRET_GIFT_LEVELS;
	}

	public static void SecretGiftCollected()
	{
		nextSecretCreditBonusLevel = (level / SECRET_GIFT_LEVELS + 1) * SECRET_GIFT_LEVELS;
	}

	public static void constructBonusWheel()
	{
		bool twoJackpots = BonusWheelManager.Instance != null && BonusWheelManager.Instance.HasPurchasedJackpotWedge;
		bonusWheel.Clear();
		for (int i = 0; i < WEDGE_MULTIPLIERS.Length; i++)
		{
			int multiplier = twoJackpots && i == SECOND_JACKPOT_WEDGE ? WEDGE_MULTIPLIERS[0] : WEDGE_MULTIPLIERS[i];
			bonusWheel.Add(multiplier * periodicCreditBonus);
		}
	}

	public static void spinBonusWheel()
	{
		if (bonusWheel.Count == 0)
		{
			constructBonusWheel();
		}
		bonusWheelResultIndex = UnityEngine.Random.Range(0, bonusWheel.Count);
		bonusWheelResult = bonusWheel[bonusWheelResultIndex];
	}
}
