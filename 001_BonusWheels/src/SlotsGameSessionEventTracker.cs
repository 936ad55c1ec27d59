/*
 * Accumulates per-session slot statistics in static fields and reports them as one analytics
 * event. GameSessionStarted zeroes the counters and flushes the three big-win animation
 * aggregates. OnSpin, CreditsSpentOnSpin, CreditsGainedFromSpin and CreditsEarnedDeduct add to the
 * counters during play. GameSessionComplete reads them, derives average bet and RTP, and sends
 * everything through App.Tracker. The state is static and shared by every caller, so without a
 * start call before each session the totals carry over.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotsGameSessionEventTracker  
{
	
	private static int numberOfSpins = 0;
	private static decimal creditsSpent = 0;
	private static decimal creditsEarned = 0;
	private static decimal betOnFirstSpin = 0;
	private static decimal betOnLastSpin = 0;
	private static int paidSpins = 0;

	public static LevelDefinition lastLevel;

	public static void GameSessionStarted()
	{
		creditsSpent = 0;
		creditsEarned = 0;
		betOnFirstSpin = 0;
		betOnLastSpin = 0;
		numberOfSpins = 0;
		paidSpins = 0;
		new AggregateEventCalculator("Big Win Anim 1").Flush();
		new AggregateEventCalculator("Big Win Anim 2").Flush();
		new AggregateEventCalculator("Big Win Anim 3").Flush();
	}


	public static void OnSpin(bool paidSpin)
	{
		numberOfSpins ++;
		if(paidSpin)
		{
			paidSpins ++;
		}
	}

	public static void CreditsSpentOnSpin(decimal creditsCost)
	{
		if(creditsCost != 0)
		{
			// A zero cost leaves the last bet unchanged, so free spins do not overwrite it.
			betOnLastSpin = creditsCost;
		}
		// Fills only while still zero: if the first spin costs 0, the first nonzero cost that
		// comes later becomes the first bet.
		if(betOnFirstSpin == 0)
		{
			betOnFirstSpin = creditsCost;
		}
		creditsSpent += creditsCost;
	}

	public static void CreditsGainedFromSpin(decimal creditsGain)
	{
		creditsEarned += creditsGain;
	}

	public static void CreditsEarnedDeduct(decimal creditsDeduct)
	{
		creditsEarned -= creditsDeduct;
	}
	
	public static void GameSessionComplete()
	{
		Dictionary<string, object> eventProperties = new Dictionary<string, object>();
		eventProperties.Add("Credits Spent", creditsSpent);
		eventProperties.Add("Credits Earned", creditsEarned);
		eventProperties.Add("Number of Spins", numberOfSpins);
		eventProperties.Add("Paid Spins", paidSpins);
		// Averages over paid spins only and divides by 1 when there were none; 500 spent over 4
		// paid spins gives 125.
		eventProperties.Add("Avg Bet", decimal.Round((creditsSpent / (paidSpins == 0 ? 1 : paidSpins)), 4));
		eventProperties.Add("Bet on 1st Spin", betOnFirstSpin);
		eventProperties.Add("Bet on Last Spin", betOnLastSpin);
		// Ratio of earned to spent, with spent taken as 1 when zero; 300 earned on 400 spent
		// rounds to 0.75.
		decimal signedRTP = creditsEarned / ((creditsSpent == 0)? 1 : creditsSpent);
		decimal rtp = decimal.Round(signedRTP,4);
		eventProperties.Add("RTP", rtp);
		// Falls back to LevelManager.LastLevel when no level was assigned, and the fallback then
		// stays stored for later sessions.
		if (lastLevel == null)
		{
			lastLevel = LevelManager.LastLevel;
		}
		eventProperties.Add("Machine Name", lastLevel.levelName);
		eventProperties.Add("Math Type", GetNiceTypeDescriptionForLevel(lastLevel));
		eventProperties.Add("Big Win Anim 1", new AggregateEventCalculator("Big Win Anim 1").Aggregate);
		eventProperties.Add("Big Win Anim 2", new AggregateEventCalculator("Big Win Anim 2").Aggregate);
		eventProperties.Add("Big Win Anim 3", new AggregateEventCalculator("Big Win Anim 3").Aggregate);
		App.Tracker.track("Slot Game Session Complete", eventProperties);
	}

	public static string GetNiceTypeDescriptionForLevel(LevelDefinition level)
	{
		string niceTypeDescription = level.machineType.ToString();

		if(level.machineType == SlotMachine.MachineType.BlazingFactory)
		{
			niceTypeDescription = niceTypeDescription + ":" + level.factoryMode.ToString();
		}

		return niceTypeDescription;
	}

}
