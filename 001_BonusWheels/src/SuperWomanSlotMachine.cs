using System;
using System.Collections.Generic;

public class SuperWomanSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitSuperWoman(MachineType.SuperWoman);
	}

	// The standard reels with each wild stacked as high as the reels.
	protected void InitSuperWoman(MachineType machineType)
	{
		InitStandard(machineType);
		reelsData = Array.ConvertAll(reelsData, reel =>
		{
			List<string> stacked = new List<string>();
			foreach (string symbol in reel)
			{
				stacked.AddRange(symbol == SYMBOL_WILD ? new[] { symbol, symbol, symbol } : new[] { symbol });
			}
			return stacked.ToArray();
		});
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		if (spinType != SpinType.RESPIN)
		{
			nudging = false;
		}
	}

	// A wild stack cut by the reels' edge on a spin without a feature nudges into full view on a respin; the other reels hold.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (nudging)
		{
			Array.Clear(reelNudgeSteps, 0, numberOfReels);
			Array.Clear(reelsLocked, 0, numberOfReels);
			return;
		}
		if ((spinType != SpinType.NORMAL && spinType != SpinType.BONUS) || anyFeatureHit)
		{
			return;
		}

		for (int r = 0; r < numberOfReels; r++)
		{
			int wilds = 0;
			for (int s = 0; s < numberOfRows; s++)
			{
				wilds += IsWild(slotResults[r, s]) ? 1 : 0;
			}
			if (wilds > 0 && wilds < numberOfRows && IsWild(slotResults[r, 0]) != IsWild(slotResults[r, numberOfRows - 1]))
			{
				reelNudgeSteps[r] = IsWild(slotResults[r, 0]) ? wilds - numberOfRows : numberOfRows - wilds;
				nudging = true;
			}
		}
		if (nudging)
		{
			for (int r = 0; r < numberOfReels; r++)
			{
				reelsLocked[r] = reelNudgeSteps[r] == 0;
			}
			InsertToken(SpinType.RESPIN, spinBetLevel);
		}
	}
}
