public class MysteryStacks2SlotMachine : StandardSlotMachine
{
	public bool[,] flippingSymbols { get; private set; }
	private bool flipped;

	protected override void InitMachineData()
	{
		InitStandard(MachineType.MysteryStacks2, 5, SYMBOL_SPECIAL);
		flippingSymbols = new bool[numberOfReels, numberOfRows];
	}

	// Every mystery symbol ("sp") flips into the same random line symbol.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		flipped = false;
		string mystery = RandomLineSymbol();
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				flippingSymbols[r, s] = slotResults[r, s] == SYMBOL_SPECIAL;
				if (flippingSymbols[r, s])
				{
					SetSymbol(r, s, mystery);
				}
			}
		}
	}

	// The reels land on the mystery symbols; they flip once the reels have stopped.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		flipped = true;
	}

	public override string GetSymbol(int reel, int row)
	{
		if (!flipped && row >= 0 && row < numberOfRows && flippingSymbols[reel, row])
		{
			return SYMBOL_SPECIAL;
		}
		return base.GetSymbol(reel, row);
	}
}
