using System;

public class PitsSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Pits, 5, SYMBOL_SPECIAL);
	}

	// On a paid spin each special symbol ("sp") grows into wilds over its reel, which holds them for a free respin.
	public override void Tally()
	{
		isAnyReelExpanding = false;
		for (int r = 0; r < numberOfReels; r++)
		{
			reelsExpanding[r] = (spinType == SpinType.NORMAL || spinType == SpinType.BONUS) && ExpandWild(r, SYMBOL_SPECIAL);
		}
		base.Tally();
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		Array.Copy(reelsExpanding, reelsLocked, numberOfReels);
		if (isAnyReelExpanding)
		{
			InsertToken(SpinType.RESPIN, spinBetLevel);
		}
	}
}
