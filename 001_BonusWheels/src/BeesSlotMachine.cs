/*
 * Marks the cells the bee feature turns wild on top of each spin's base results, so display code
 * can read beeWilds and beeWildsTriggered after SetSlotResults. InitMachineData sizes the grid
 * before any spin.
 */
using System;

public class BeesSlotMachine : StandardSlotMachine
{
	public bool[,] beeWilds { get; private set; }
	public bool beeWildsTriggered { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Bees);
		beeWilds = new bool[numberOfReels, numberOfRows];
	}

	// One spin in 25, bees turn 2 or 3 symbols past the first reel into wilds.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		// Cleared on every spin, so the cells from an earlier trigger never carry over.
		Array.Clear(beeWilds, 0, beeWilds.Length);
		beeWildsTriggered = spinType != SpinType.NONE && spinType != SpinType.TOURNAMENT && RandomSet.singleInRange(1, 25) == 1;
		if (!beeWildsTriggered)
		{
			return;
		}

		for (int count = RandomSet.singleInRange(2, 3); count > 0; count--)
		{
			// Two picks can land on one cell, so a trigger may leave fewer wilds than count.
			int reel = RandomSet.singleInRange(1, numberOfReels - 1);
			int row = RandomSet.singleInRange(0, numberOfRows - 1);
			beeWilds[reel, row] = true;
			SetSymbol(reel, row, SYMBOL_WILD);
		}
	}
}
