using System;

public class CatapultSlotMachine : StandardSlotMachine
{
	// Lines played by the number of cannon sets fired: 3 reels up to 1 set, then 4, then all 5.
	private static readonly int[] linesForCannonSets = { 5, 5, 10, 20 };

	public int cannonSets { get; private set; }

	public int maxNumberOfLines
	{
		get { return lineStrings.Length; }
	}

	public override int numberOfLines
	{
		get { return Math.Min(linesForCannonSets[cannonSets], maxNumberOfLines); }
	}

	public override decimal betBaseMult
	{
		get { return linesForCannonSets[0]; }
	}

	protected override decimal scatterPayoutMult
	{
		get { return betBaseMult; }
	}

	private int activeReels
	{
		get { return cannonSets < 2 ? 3 : cannonSets + 2; }
	}

	public CatapultSlotMachine()
	{
		cannonSets = 0;
	}

	protected override void InitMachineData()
	{
		cannonSets = linesForCannonSets.Length - 1;
		InitStandard(MachineType.Catapult);
		freespinSymbolsToTrigger = 2;
		allSymbols.Add(SYMBOL_SPECIAL);
	}

	// Reels not yet opened by the cannons stay locked behind a blank ("sp") symbol.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		for (int r = 0; r < numberOfReels; r++)
		{
			reelsLocked[r] = r >= activeReels;
		}
		base.SetSlotResults(debugResults);
		for (int r = activeReels; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				SetSymbol(r, s, SYMBOL_SPECIAL);
			}
		}
	}

	protected override void TallyLines()
	{
		fullWinningLines.Clear();
		for (int l = 0; l < lineCreditValues.Length; l++)
		{
			lineCreditValues[l] = l < numberOfLines ? GetLineValue(lineStrings[l], lineWinningSymbols[l]) : 0;
		}
	}

	// Freespins load the cannons; each freespin with a "bo" fires one more set, until the freespins end.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (freespinFeatureTriggered)
		{
			cannonSets = 1;
		}
		else if (spinType == SpinType.FREESPIN)
		{
			cannonSets = NextToken() != SpinType.FREESPIN ? 0 : Math.Min(cannonSets + Math.Min(numFreespinSymbols, 1), linesForCannonSets.Length - 1);
		}
	}
}
