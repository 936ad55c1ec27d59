/*
 * Holds a tournament's configuration, parsed from a JSON array, and turns it into running
 * BYOCTournament state. loadDefObject reads values by position, so their order is fixed and a
 * shorter array leaves the remaining fields at their defaults. createTourney builds a new
 * tournament aligned to the current daily cycle. updateTourney copies the settings onto a resumed
 * tournament that has the same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;
using Wellezo.Core.Util;

public class BYOCTournamentDef
{
	public string name = "Tournament";
	public int durationSeconds = 3600;	//duration of tournament
	public int cycleStartOffset;
	public List<string> machineList = new List<string>();
	public decimal initialPrize;
	public int initialBotCountLow = 20;
	public int initialBotCountHigh = 30;
	public decimal botPlayRate = 5.0M;	//how often a bot makes a play
	public decimal botDropOutChance = 3.0M; //percent chance to drop out
	public decimal newBotCreateRate = 5.0M; //how often new bots join the tourney
	public int newBotCreateBaseLow = 1;
	public int newBotCreateBaseHigh = 3;
	public int newBotCreateRange = 2;
	public List<int> botProfileWeights = new List<int>();
	public decimal baselineBetLevel = 2500000.0M;

	public BYOCTournamentDef()
	{
	}

	/// <summary>
	/// The cast succeeds only if Json.Deserialize yields a list.
	/// </summary>
	public void loadJSON(string defstr)
	{
		loadDefObject((IList)Json.Deserialize(defstr));
	}

	public void loadDefObject(IList defobj)
	{		
		// at advances after each value is read, so an array of three entries sets only name,
		// durationSeconds and cycleStartOffset.
		int at = 0;
		if (at < defobj.Count) name = defobj[at++].ToString();
		// Duration is kept at one second or more.
		if (at < defobj.Count) durationSeconds = Math.Max(1,int.Parse(defobj[at++].ToString()));

		if (at < defobj.Count) cycleStartOffset= int.Parse(defobj[at++].ToString());

		if (at < defobj.Count)
		{
			IList mList = (IList)defobj[at++];
			foreach (string machine in mList)
				machineList.Add(machine);
		}

		if (at < defobj.Count) initialPrize = decimal.Parse(defobj[at++].ToString());
		if (at < defobj.Count) initialBotCountLow = int.Parse(defobj[at++].ToString());
		if (at < defobj.Count) initialBotCountHigh= int.Parse(defobj[at++].ToString());
		if (at < defobj.Count) botPlayRate = decimal.Parse(defobj[at++].ToString());
		if (at < defobj.Count) botDropOutChance= decimal.Parse(defobj[at++].ToString());
		if (at < defobj.Count) newBotCreateRate = decimal.Parse(defobj[at++].ToString());
		if (at < defobj.Count) newBotCreateBaseLow = int.Parse(defobj[at++].ToString());
		if (at < defobj.Count) newBotCreateBaseHigh = int.Parse(defobj[at++].ToString());
		if (at < defobj.Count) newBotCreateRange = int.Parse(defobj[at++].ToString());

		if (at < defobj.Count)
		{
			IList bpwObj = (IList)defobj[at++];
			foreach (object bpw in bpwObj)
				botProfileWeights.Add(Convert.ToInt32(bpw));
		}

		if (at < defobj.Count) baselineBetLevel = decimal.Parse(defobj[at++].ToString());
	}

	public BYOCTournament createTourney()
	{	//called to create
		BYOCTournament tourney = new BYOCTournament();
		tourney.name = name;
		tourney.machineList.AddRange(machineList);
		tourney.prize = initialPrize;
		tourney.setupBotProfileWeightsFromDifficulty();
		int numBotsToAdd = RandomSet.singleInRange(initialBotCountLow,initialBotCountHigh);
		// The pre-decrement runs the body exactly numBotsToAdd times, so a roll of 25 adds 25
		// bots.
		while((--numBotsToAdd) >= 0)
		{
			tourney.addBot();
		}
		tourney.botPlayRate = botPlayRate;
		tourney.botDropOutChance = botDropOutChance;
		tourney.newBotInterval = newBotCreateRate;
		tourney.newBotCountBase = RandomSet.singleInRange(newBotCreateBaseLow,newBotCreateBaseHigh);
		tourney.newBotCountRange = newBotCreateRange;
		tourney.baselineBetLevel = baselineBetLevel;
		
		DateTime now = DateTime.Now;
		// The cycle starts at midnight plus cycleStartOffset minutes and steps forward by
		// durationSeconds until now falls within it. With an offset of 0, a duration of 3600 and a
		// time of 14:30, the cycle starts at 14:00.
		DateTime cycleStart = now.Subtract(now.TimeOfDay).AddMinutes(cycleStartOffset);
		while (now.Subtract(cycleStart).TotalSeconds > durationSeconds)
		{
			cycleStart = cycleStart.AddSeconds(durationSeconds);
		}
		tourney.lastTimestamp = cycleStart;
		tourney.timeEnd = cycleStart.AddSeconds(durationSeconds+5);
		// A negative countdown, such as -1800 when 30 minutes of the cycle have passed, lets
		// performTime replay the bot activity already elapsed. A start later than now gives a
		// positive value, which delays the first plays.
		tourney.secondsTilBotsPlay = (decimal)(int)cycleStart.Subtract(now).TotalSeconds;
		tourney.secondsTilNewBots = tourney.secondsTilBotsPlay + newBotCreateRate;
		return tourney;
	}

	public void updateTourney(BYOCTournament tourney)
	{	//called when tourney is being resumed
		if (tourney.name != this.name)
			return;
		tourney.machineList.Clear();
		tourney.machineList.AddRange(machineList);			
		tourney.botPlayRate = botPlayRate;
		tourney.botDropOutChance = botDropOutChance;
		tourney.newBotInterval = newBotCreateRate;
		tourney.newBotCountBase = RandomSet.singleInRange(newBotCreateBaseLow,newBotCreateBaseHigh);
		tourney.newBotCountRange = newBotCreateRange;
		tourney.baselineBetLevel = baselineBetLevel;
	}
}
