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
			int row = RowOf(r, SYMBOL_SPECIAL);
			reelsExpanding[r] = row >= 0 && (spinType == SpinType.NORMAL || spinType == SpinType.BONUS);
			if (!reelsExpanding[r])
			{
				continue;
			}

			isAnyReelExpanding = true;
			rowToExpandFrom[r] = row;
			for (int s = 0; s < numberOfRows; s++)
			{
				SetSymbol(r, s, SYMBOL_WILD);
			}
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
