/*
 * After each spin, ActuateResults counts wilds and "10" symbols. On a trigger it marks those cells
 * locked, copies the whole grid and adds three respin tokens. On later spins, SetSlotResults
 * writes the held symbols back over every locked cell until the last respin clears the locks.
 */
using System;

public class PlatoSlotMachine : StandardSlotMachine
{
	private const string highSymbol = "10";
	private const int locksToTrigger = 7;
	private const int lockRespins = 3;

	private string[,] heldSymbols;

	public int respinFeatureSpins { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Plato);
		heldSymbols = new string[numberOfReels, numberOfRows];
	}

	private bool IsLockable(string symbol)
	{
		return IsWild(symbol) || symbol == highSymbol;
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				// symbolsLocked persists between spins, so locked cells keep their symbol whatever
				// the reels rolled.
				if (symbolsLocked[r, s])
				{
					SetSymbol(r, s, heldSymbols[r, s]);
				}
			}
		}
	}

	// 7 or more wilds and top symbols lock in place for 3 respins.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		int lockable = 0;
		foreach (string symbol in slotResults)
		{
			if (IsLockable(symbol))
			{
				lockable++;
			}
		}

		// Respins and tournament spins never retrigger, so a respin run cannot extend itself or
		// relock cells.
		if (lockable >= locksToTrigger && spinType != SpinType.RESPIN && spinType != SpinType.TOURNAMENT)
		{
			for (int r = 0; r < numberOfReels; r++)
			{
				for (int s = 0; s < numberOfRows; s++)
				{
					symbolsLocked[r, s] = IsLockable(slotResults[r, s]);
					// Every cell is copied, but only the locked cells are read back in
					// SetSlotResults.
					heldSymbols[r, s] = slotResults[r, s];
				}
			}
			InsertToken(SpinType.RESPIN, spinBetLevel, lockRespins);
		}

		respinFeatureSpins = GetTokenCount(SpinType.RESPIN);
		// When a respin leaves no respin tokens, all locks are cleared and the next spin rolls
		// every cell.
		if (spinType == SpinType.RESPIN && respinFeatureSpins == 0)
		{
			Array.Clear(symbolsLocked, 0, symbolsLocked.Length);
		}
	}
}
