/*
 * Simulates a timed slot tournament leaderboard in which computer-controlled bots compete against
 * the player's score. BYOCTournament advances simulated time in performTime, which queues plays
 * for existing bots and periodically adds new ones through addBot. runBots then spends those
 * queued plays through BYOCBot.runBot, adds each bot's stake to the prize, sorts bots from highest
 * to lowest score and prunes one inactive bot. Placement and payout queries read that sorted bot
 * list together with the player's score, and serialize and deserialize convert the state to and
 * from a string-keyed dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wellezo.Core.Util;

/// <summary>
/// One simulated opponent whose behavior value decides how it sizes bets; score only accumulates
/// winnings and is never reduced by stakes.
/// </summary>
public class BYOCBot : IComparable 
{
	/// <summary>
	/// Stored as an int in behavior, so the numeric order matters: serialized bot lists are indexed
	/// by these values, and profile weight i maps to value i+1.
	/// </summary>
	public enum Behaviors
	{
		Inactive,
		Baseline,
		Doppel,
		Doppel2x,
		Doppel5x,
		Doppel10x,
		Pacekeeper,
		Rand,
		Min,
		Low,
		Median,
		Max
	};
	/// <summary>
	/// Shared by all bots and filled once, on the first construction. The roll result is used as an
	/// index into winList, so each add must use the position of its matching multiplier.
	/// </summary>
	static RandomSet winRoller = null;
	static List<decimal> winList = new List<decimal>();

	public decimal score;
	public int behavior;
	public int playsToMake;

	/// <summary>
	/// Counts every bot constructed, including those rebuilt by deserialize, and gives each one its
	/// botNumber.
	/// </summary>
	static int numBots = 0;
	public int botNumber = 1;

	/// <summary>
	/// Both the stake and the payout are scaled by this line count.
	/// </summary>
	public int lineCount = 30;


	public BYOCBot(decimal score, int behavior)
	{
		++numBots;
		botNumber = numBots;
		initRoller();
		
		this.score = score;
		this.behavior = behavior;
	}

	static void initRoller()
	{
		if (winRoller == null)
		{
			winRoller = new RandomSet();
			winRoller.replacement = true;

			// The game is checked only when the tables are first built, so every later bot uses
			// the same table. Each branch's weights sum to 1000, so the zero multiplier carries
			// 850 of 1000 here and 580 of 1000 in the other table.
			if (SlotsApp.game == GlobalGameNames.GameNames.VAMPIRE)

			{
				winList.Add(0.0M);	winRoller.add(0,850);
				winList.Add(0.2M);	winRoller.add(1,30);
				winList.Add(0.4M);	winRoller.add(2,20);
				winList.Add(0.6M);	winRoller.add(3,15);
				winList.Add(0.8M);	winRoller.add(4,10);
				winList.Add(1.0M);	winRoller.add(5,5);
				winList.Add(1.5M);	winRoller.add(6,5);
				winList.Add(2.0M);	winRoller.add(7,5);
				winList.Add(2.5M);	winRoller.add(8,5);
				winList.Add(3.0M);	winRoller.add(9,5);
				winList.Add(4.0M);	winRoller.add(10,5);
				winList.Add(5.0M);	winRoller.add(11,5);
				winList.Add(6.0M);	winRoller.add(12,5);
				winList.Add(8.0M);	winRoller.add(13,4);
				winList.Add(10.0M);	winRoller.add(14,4);
				winList.Add(12.0M);	winRoller.add(15,4);
				winList.Add(15.0M);	winRoller.add(16,4);
				winList.Add(20.0M);	winRoller.add(17,4);
				winList.Add(25.0M);	winRoller.add(18,3);
				winList.Add(30.0M); winRoller.add(19,3);
				winList.Add(35.0M);	winRoller.add(20,3);
				winList.Add(40.0M);	winRoller.add(21,3);
				winList.Add(50.0M);	winRoller.add(22,3);

			}
			else
			{

				winList.Add(0.0M); winRoller.add(0,580);
				winList.Add(0.1M);winRoller.add(1,60);
				winList.Add(0.2M);winRoller.add(2,50);
				winList.Add(0.3M);
				winRoller.add(3,40);
				winList.Add(0.4M);
				winRoller.add(4,40);
				winList.Add(0.5M);
				winRoller.add(5,30);
				winList.Add(0.6M);
				winRoller.add(6,30);
				winList.Add(0.7M);
				winRoller.add(7,20);
				winList.Add(0.8M);
				winRoller.add(8,20);
				winList.Add(0.9M);
				winRoller.add(9,15);
				winList.Add(1.0M);
				winRoller.add(10,10);
				winList.Add(1.5M);
				winRoller.add(11,10);
				winList.Add(2.0M);
				winRoller.add(12,10);
				winList.Add(2.5M);
				winRoller.add(13,10);
				winList.Add(3.0M);
				winRoller.add(14,10);
				winList.Add(4.0M);
				winRoller.add(15,10);
				winList.Add(5.0M);
				winRoller.add(16,10);
				winList.Add(6.0M);
				winRoller.add(17,10);
				winList.Add(8.0M);
				winRoller.add(18,7);
				winList.Add(10.0M);
				winRoller.add(19,6);
				winList.Add(12.0M);
				winRoller.add(20,5);
				winList.Add(15.0M);
				winRoller.add(21,5);
				winList.Add(20.0M);
				winRoller.add(22,5);
				winList.Add(25.0M);
				winRoller.add(23,3);
				winList.Add(30.0M);
				winRoller.add(24,1);
				winList.Add(35.0M);
				winRoller.add(25,1);
				winList.Add(40.0M);
				winRoller.add(26,1);
				winList.Add(50.0M);
				winRoller.add(27,1);
			}
		}
	}

	/// <summary>
	/// Spends the bot's queued plays and returns the total amount staked, which runBots adds to the
	/// prize. An inactive bot, or one with no queued plays, returns 0. dropch is the percent chance
	/// per play that the bot goes inactive.
	/// </summary>
	public decimal runBot(decimal dropch, decimal baselineBet, decimal playerScore)
	{
		// Each boost threshold reached adds one percentage point, up to five in total; a boost of
		// 10 raises 3.0 to 6.0.
		if (BYOCTournamentManager.tourneyBoost >= 5)
			dropch += 1;
		if (BYOCTournamentManager.tourneyBoost >= 7)
			dropch += 1;
		if (BYOCTournamentManager.tourneyBoost >= 9)
			dropch += 1;
		if (BYOCTournamentManager.tourneyBoost >= 12)
			dropch += 1;
		if (BYOCTournamentManager.tourneyBoost >= 15)
			dropch += 1;

		decimal betToUse = baselineBet;
		// Seeds the shared player bet on first use, so the Doppel behaviors never copy a zero bet.
		if (BYOCTournamentManager.playerBet == 0)
			BYOCTournamentManager.playerBet = baselineBet;

		// The behaviors are distinct, so at most one of these assignments applies; Baseline and
		// any value without a branch keep baselineBet. Low takes the bet at a quarter of the
		// count, for example index 3 of 12.
		if (behavior == (int) Behaviors.Min)
			betToUse = Economy.getBet(0);
		if (behavior == (int) Behaviors.Low)
			betToUse = Economy.getBet(Economy.getBetCount() / 4);
		if (behavior == (int) Behaviors.Median)
			betToUse = Economy.getBet(Economy.getBetCount()/2);
		if (behavior == (int) Behaviors.Max)
			betToUse = Economy.getBet(Economy.getBetCount()-1);
		if (behavior == (int) Behaviors.Rand)
			betToUse = Economy.getBet(RandomSet.singleInRange(0,Economy.getBetCount()-1));

		if (behavior == (int) Behaviors.Doppel)
			betToUse = BYOCTournamentManager.playerBet;
		if (behavior == (int) Behaviors.Doppel2x)
			betToUse = BYOCTournamentManager.playerBet * 2.0M;
		if (behavior == (int) Behaviors.Doppel5x )
			betToUse = BYOCTournamentManager.playerBet * 5.0M;
		if (behavior == (int) Behaviors.Doppel10x )
			betToUse = BYOCTournamentManager.playerBet * 10.0M;

		if (behavior == (int)Behaviors.Pacekeeper)
		{
			// Walks down from the highest bet to the first one whose 30-line stake fits within the
			// player's lead over this bot. The loop stops at index 0 without testing it, and the
			// result is never below baselineBet. With the player 3000 ahead and a bet of 100,
			// 100×30 = 3000 fits.
			int pace_betIdx = Economy.getBetCount() - 1;
			for (; pace_betIdx > 0; pace_betIdx--)
				 if ((Economy.getBet(pace_betIdx) * (decimal) lineCount) <= playerScore - score)
					break;
			betToUse = Math.Max(Economy.getBet(pace_betIdx) , baselineBet);
		}

		decimal betSum = 0M;
		// A drop-out decided during an iteration still lets that iteration finish; the loop ends
		// at the next check.
		while (behavior != (int) Behaviors.Inactive && playsToMake > 0)
		{
			betSum += ((decimal) lineCount * betToUse);
			decimal payout = winList[winRoller.roll(false)];
			score += payout * betToUse * (decimal) lineCount;

			// The draw from 0 to 9999 is compared with dropch×100, so a 3 percent chance gives a
			// threshold of 300.
			if ((decimal)RandomSet.singleInRange(0, 9999) < dropch * 100M)
				behavior = (int)Behaviors.Inactive;

			// With ten or more plays queued, nine extra plays reuse this same payout roll, each
			// with its own drop-out check. So 25 queued plays run as two batches of ten followed
			// by five single plays.
			if (playsToMake >= 10)
			{
				betSum += ((decimal)lineCount * betToUse * 9);
				score += payout * betToUse * (decimal)lineCount * 9;
				for (int i = 0; i < 9; ++i)
				{
					if ((decimal)RandomSet.singleInRange(0, 9999) < dropch * 100M)
						behavior = (int)Behaviors.Inactive;
				}
				playsToMake -= 9;
			}
			playsToMake -= 1;
		}
		return betSum;
	}

	/// <summary>
	/// Orders by descending score, so List.Sort puts the leader first; the cast throws if obj is
	/// not a BYOCBot.
	/// </summary>
	public int CompareTo(System.Object obj)
	{
		if (((BYOCBot)obj).score > score)
			return 1;
		if (((BYOCBot)obj).score < score)
			return -1;
		return 0;
	}
}

/// <summary>
/// Holds one running tournament: its bots, the player's score, the prize pool and the countdowns
/// that drive bot activity.
/// </summary>
public class BYOCTournament 
{
	/// <summary>
	/// Default cap on the number of seconds simulated per performTime call.
	/// </summary>
	private const int maxSecs = 60;

	public string name = "TournamentName";		//such as "Daily Tourney"
	
	public List<BYOCBot> botList = new List<BYOCBot>();
	public List<string> machineList = new List<string>();

	/// <summary>
	/// Counts the player plus every bot ever added; removals in runBots do not lower it. It serves
	/// as the player's place while their score is zero and selects the payout table.
	/// </summary>
	public int totalPlayers = 1;
	public DateTime lastTimestamp;			
	public DateTime timeEnd;

	public decimal botPlayRate = 8.0M;	//how often a bot makes a play
	public decimal botDropOutChance = 3.0M; //percent chance to drop out
	public decimal newBotInterval = 100.0M; //how often new bots join the tourney
	public int newBotCountBase = 5;
	public int newBotCountRange = 5;

	/// <summary>
	/// Countdowns in seconds that performTime decrements once per simulated second. They may start
	/// negative, which makes events fire on successive seconds until the countdown catches up.
	/// </summary>
	public decimal secondsTilNewBots = 0;
	public decimal secondsTilBotsPlay = 0;	
	/// <summary>
	/// Number of plays queued since the last runBots; only whether it is positive matters there.
	/// </summary>
	public int botsNeedToPlay = 0;

	public decimal playerScore = 0;
	public decimal prize;

	public DateTime firstPlayed = DateTime.MinValue;
	public bool prizeDoubledFromPerk = false;
	
	public string lastMachinePlayed = null;
	public bool abandoned = false;
	public bool resumed = false;

	static Func<object, int> vr;

	private List<int> botProfileWeights = new List<int>();
	public decimal baselineBetLevel = 2500000.0M;
	RandomSet botProfileRoller = new RandomSet();

	/// <summary>
	/// One row per difficulty level from 1 to 10. Each row's six weights map to behaviors Baseline
	/// through Pacekeeper, and every row sums to 100.
	/// </summary>
	private List<List<int>> botProfileWeightDifficulties = new List<List<int>>
	{
		new List<int>{0, 85, 15, 0, 0, 0},
		new List<int>{0, 70, 25, 5, 0, 0},
		new List<int>{0, 60, 25, 10, 5, 0},
		new List<int>{5, 50, 25, 10, 5, 5},
		new List<int>{10, 45, 20, 15, 5, 5},
		new List<int>{15, 40, 20, 15, 5, 5},
		new List<int>{20, 30, 20, 15, 5, 10},
		new List<int>{25, 20, 15, 15, 10, 15},
		new List<int>{25, 10, 15, 20, 15, 15},
		new List<int>{25, 0, 20, 20, 15, 20}
	};

	public BYOCTournament()
	{
	}

	public BYOCTournament(Dictionary<string, object>data)
	{
		deserialize(data);
	}

	/// <summary>
	/// Adds a zero-score bot whose behavior is rolled from the profile weights, building the
	/// weights from the current difficulty if none are loaded yet.
	/// </summary>
	public void addBot()
	{
		if (botProfileRoller.count() == 0)
			setupBotProfileWeightsFromDifficulty();

		botList.Add(new BYOCBot(0, botProfileRoller.roll(false)));
		++totalPlayers;
	}

	public void setupBotProfileWeights(List<int> bpw)
	{
		botProfileWeights.Clear();
		botProfileWeights.AddRange(bpw);

		botProfileRoller.clear();
		botProfileRoller.replacement = true;

		// Weight i is registered for behavior i+1, so Inactive is never rolled.
		for (int i = 0; i < botProfileWeights.Count; ++i)
			botProfileRoller.add(i+1, botProfileWeights[i]);
	}

	public void setupBotProfileWeightsFromDifficulty()
	{
		// currentTourneyDifficulty must be between 1 and 10 to index a row.
		setupBotProfileWeights(botProfileWeightDifficulties[BYOCTournamentManager.currentTourneyDifficulty - 1]);
	}

	public void incPrize(decimal spend)
	{
		// Adds 0.1 percent of the amount, so a stake of 1,000,000 grows the prize by 1,000.
		prize+= (decimal)(spend * (decimal)0.001);
	}

	public decimal totalPlayerSpent = 0;
	public int totalPlayerPaidSpins = 0;

	public void playerPaidSpin(decimal amount)
	{
		totalPlayerSpent += amount;
		++totalPlayerPaidSpins;
	}

	public bool detectTimeCheat()
	{
		// True when the clock reads more than ten seconds earlier than the last processed
		// timestamp.
		if (DateTime.Now.Subtract(lastTimestamp).TotalSeconds < -10)
			return true;
		return false;
	}

	/// <summary>
	/// Simulates the seconds since lastTimestamp, never past timeEnd and at most maxCatchUpSeconds
	/// per call. When the play countdown reaches zero, every current bot gets one queued play. When
	/// the new-bot countdown does, base plus a random extra up to range bots join.
	/// </summary>
	public void performTime(int maxCatchUpSeconds = maxSecs)
	{
		int secs, overMaxSecs, i;

		DateTime currentTime = DateTime.Now;
		TimeSpan timeDiff = currentTime.Subtract(lastTimestamp);
		secs = (int)timeDiff.TotalSeconds;
		currentTime = DateTime.Now;
		timeDiff = currentTime.Subtract(timeEnd);
		// Once the tournament is over, only time up to timeEnd counts, so bots stop gaining plays
		// after it closes.
		if (timeDiff.TotalSeconds > 0)
		{
			timeDiff = timeEnd.Subtract(lastTimestamp);
			secs = (int)timeDiff.TotalSeconds;
		}
		if (secs <= 0)
			return;

		overMaxSecs = secs - maxCatchUpSeconds;
		secs = Math.Min(secs, maxCatchUpSeconds);

		for (i = 0; i < secs; ++i)
		{
			secondsTilBotsPlay -= 1.0M;
			if (secondsTilBotsPlay <= 0)
			{
				int i_bot;
				for (i_bot = 0; i_bot < botList.Count; ++i_bot)
				{
					botList[i_bot].playsToMake += 1;
					botsNeedToPlay += 1;
				}
				// Adding the interval, instead of resetting the countdown, keeps any leftover
				// negative time; a countdown of -20 with a rate of 8 fires on four seconds in a
				// row.
				secondsTilBotsPlay += botPlayRate;
			}
			secondsTilNewBots -= 1.0M;
			if (secondsTilNewBots <= 0)
			{
				int num_new_bots;
				for (num_new_bots = newBotCountBase + RandomSet.singleInRange(0, newBotCountRange); num_new_bots > 0; --num_new_bots)
				{
					addBot();
				}
				secondsTilNewBots += newBotInterval;
			}
		}

		// When capped, lastTimestamp moves forward only by the seconds simulated, so later calls
		// process the rest; 150 elapsed seconds with a cap of 60 leave 90 pending.
		if (overMaxSecs > 0)
			lastTimestamp = lastTimestamp.AddSeconds((int)secs);
		else
			lastTimestamp = DateTime.Now;
	}

	/// <summary>
	/// Plays out the queued plays and adds each active bot's stake to the prize, then sorts bots by
	/// descending score. Finally it removes at most one bot: the lowest-scoring bot that was
	/// already inactive, and only if it is not ahead of the player.
	/// </summary>
	public void runBots()
	{
		if (botsNeedToPlay <= 0)
			return;

		BYOCBot minBot = null;

		for (int botIdx = 0; botIdx < botList.Count; ++botIdx)
		{
			if (botList[botIdx].behavior != (int)BYOCBot.Behaviors.Inactive)
			{
				incPrize(botList[botIdx].runBot(botDropOutChance, BYOCTournamentManager.currentTourneyBaselineBet, playerScore));
			}
			else
			{
				if (minBot == null || minBot.score > botList[botIdx].score)
					minBot = botList[botIdx];
			}
		}

		botsNeedToPlay = 0;
		// Placement queries rely on this descending order.
		botList.Sort();

		if (minBot != null && minBot.score <= playerScore)
			botList.Remove(minBot);
	}

	public int getPlayerPlace()
	{
		// A player with no score counts as last among all players.
		if (playerScore <= 0)
			return totalPlayers;
		int place = 1;
		// Ties go to the player, because only strictly higher bot scores push their place down.
		for (int i = 0; i < botList.Count; ++i)
		{
			if (botList[i].score > playerScore)
				++place;
		}
		return place;
	}

	public decimal getPlayerPayout()
	{
		if (playerScore <= 0)
			return 0;
		decimal payout = getPayoutAtPlace(getPlayerPlace());

		return payout;
	}

	public double getSecondsLeft()
	{
		return timeEnd.Subtract(DateTime.Now).TotalSeconds;
	}

	public BYOCBot getBotAtPlace(int place)
	{
		// Skips the player's own slot: with the player third, place 5 maps to botList index 3.
		// Places out of range clamp to the last bot.
		int playerPlace = getPlayerPlace();
		if (place > playerPlace)
			--place;
		return botList[Math.Min(place-1,(botList.Count-1))];
	}

	public int getMinimumPlaceToGetPayout()
	{
		// Matches the payout tables: tournaments of up to 100 players pay the top 25, larger ones
		// pay the top 50.
		if (totalPlayers <= 100) return 25;
		return 50;
	}

	public decimal getPayoutAtPlace(int place)
	{
		if (totalPlayers <= 100)
			return getTop25Payout(place);
		else
			return getTop50Payout(place);
	}

	/// <summary>
	/// The shares add up to the whole prize, 40+25+12.5+2×5+5×2.5 = 100 percent, and Math.Truncate
	/// drops fractional amounts.
	/// </summary>
	private decimal getTop10Payout(int place)
	{
		if (place == 1)
			return Math.Truncate(prize * 0.4M);
		if (place == 2)
			return Math.Truncate(prize * 0.25M);
		if (place == 3)
			return Math.Truncate(prize * 0.125M);
		if (place <= 5)
			return Math.Truncate(prize * 0.05M);
		if (place <= 10)
			return Math.Truncate(prize * 0.025M);
		return 0;
	}

	/// <summary>
	/// The shares add up to the whole prize: 35+20+10+2×5+5×2+15×1 = 100 percent.
	/// </summary>
	private decimal getTop25Payout(int place)
	{
		if (place == 1)
			return Math.Truncate(prize * 0.35M);
		if (place == 2)
			return Math.Truncate(prize * 0.2M);
		if (place == 3)
			return Math.Truncate(prize * 0.1M);
		if (place <= 5)
			return Math.Truncate(prize * 0.05M);
		if (place <= 10)
			return Math.Truncate(prize * 0.02M);
		if (place <= 25)
			return Math.Truncate(prize * 0.01M);
		return 0;
	}

	/// <summary>
	/// The shares add up to the whole prize: 30+15+7.5+2×5+5×2+15×1+25×0.5 = 100 percent.
	/// </summary>
	private decimal getTop50Payout(int place)
	{
		if (place == 1)
			return Math.Truncate(prize * 0.3M);
		if (place == 2)
			return Math.Truncate(prize * 0.15M);
		if (place == 3)
			return Math.Truncate(prize * 0.075M);
		if (place <= 5)
			return Math.Truncate(prize * 0.05M);
		if (place <= 10)
			return Math.Truncate(prize * 0.02M);
		if (place <= 25)
			return Math.Truncate(prize * 0.01M);
		if (place <= 50)
			return Math.Truncate(prize * 0.005M);
		return 0;
	}

	/// <summary>
	/// Decimals and dates are written as strings that deserialize reads back with Parse, and the
	/// short keys must match the ones read there.
	/// </summary>
	public Dictionary<string, object> serialize()
	{
		Dictionary<string, object> datum = new Dictionary<string, object>();
		datum.Add("n",name);
		datum.Add("lt",lastTimestamp.ToString());
		datum.Add("te",timeEnd.ToString());
		datum.Add("stnb",secondsTilNewBots.ToString());
		datum.Add("stbp",secondsTilBotsPlay.ToString());
		datum.Add("ps",playerScore.ToString());
		datum.Add("p",prize.ToString());
		datum.Add("bpr",botPlayRate.ToString());
		datum.Add("bdoc",botDropOutChance.ToString());
		datum.Add("nbi",newBotInterval.ToString());
		datum.Add("nbcb", newBotCountBase);
		datum.Add("nbcr", newBotCountRange);
		datum.Add("ml", machineList);
		datum.Add("tp", totalPlayers);
		datum.Add("fp", firstPlayed.ToString());
		datum.Add("lmp", lastMachinePlayed);


		// Groups bots by behavior: the outer index is the behavior value, and each inner list
		// holds scores rounded to whole numbers. Bots with behaviors 1 and 3 therefore produce
		// [[], [s], [], [s]].
		List<List<string>> jsonLists = new List<List<string>>();
		foreach (BYOCBot bot in botList)
		{
			while (jsonLists.Count < bot.behavior + 1)
				jsonLists.Add(new List<string>());
			jsonLists[bot.behavior].Add(bot.score.ToString("0"));
		}
		datum.Add("bots", jsonLists);

		datum.Add("bpw", botProfileWeights);
		datum.Add("bbl", baselineBetLevel.ToString());

		// The presence of this key alone records the doubled prize.
		if (prizeDoubledFromPerk)
			datum.Add("x2", 1);

		datum.Add("tps", totalPlayerSpent.ToString());
		datum.Add("tpps", totalPlayerPaidSpins);

		return datum;
	}


	/// <summary>
	/// Restores state from serialize's dictionary, appending machines and bots to the existing
	/// lists. If any exception occurs, fields already read are kept, but playerScore is zeroed and
	/// timeEnd is set to DateTime.MinValue.
	/// </summary>
	public void deserialize(Dictionary<string, object>data)
	{
		try
		{
			name = data["n"].ToString();
			lastTimestamp = DateTime.Parse((string)data["lt"]);
			timeEnd = DateTime.Parse((string)data["te"]);
			secondsTilNewBots = decimal.Parse(data["stnb"].ToString());
			secondsTilBotsPlay = decimal.Parse(data["stbp"].ToString());
			playerScore = decimal.Parse((string)data["ps"]);
			prize = decimal.Parse((string)data["p"]);
			botPlayRate = decimal.Parse(data["bpr"].ToString());
			botDropOutChance = decimal.Parse(data["bdoc"].ToString());
			newBotInterval = decimal.Parse(data["nbi"].ToString());
			newBotCountBase = Convert.ToInt32(data["nbcb"]);
			newBotCountRange = Convert.ToInt32(data["nbcr"]);
			List<object>o = (List<object>)data["ml"];
			foreach (string machine in o)
			{
				machineList.Add(machine);
			}
			totalPlayers = Convert.ToInt32(data["tp"]);

			// Keys checked with ContainsKey are optional and fall back to defaults when absent.
			firstPlayed = data.ContainsKey("fp") ? DateTime.Parse(data["fp"].ToString()) : DateTime.MinValue;
			lastMachinePlayed = data.ContainsKey("lmp") ? (string)data["lmp"] : "none";

			// Saved weights take precedence; otherwise the row for the current difficulty is used.
			if (data.ContainsKey("bpw"))
			{
				List<object> jsonBPW = (List<object>)data["bpw"];
				List<int> bpw = jsonBPW.Select(item => Convert.ToInt32(item)).ToList();
				setupBotProfileWeights(bpw);
			}
			else
				setupBotProfileWeightsFromDifficulty();

			if (data.ContainsKey("bbl"))
				baselineBetLevel = decimal.Parse(data["bbl"].ToString());

			if (data.ContainsKey("bots"))
			{
				IList jsonLists = (IList)data["bots"];
				// Each saved score rebuilds a bot whose behavior is its list index, with no queued
				// plays.
				for (int i = 0; i < jsonLists.Count; ++i)
				{
					IList botScores = (IList)jsonLists[i];
					foreach (string score in botScores)
					{
						botList.Add(new BYOCBot(decimal.Parse(score), i));
					}
				}
			}
			prizeDoubledFromPerk = data.ContainsKey("x2");

			if (data.ContainsKey("tps"))
				totalPlayerSpent = decimal.Parse(data["tps"].ToString());
			if (data.ContainsKey("tpps"))
				totalPlayerPaidSpins = int.Parse(data["tpps"].ToString());
		}
		catch (Exception)
		{
			playerScore = 0;
			timeEnd = DateTime.MinValue;
		}

	}

}
