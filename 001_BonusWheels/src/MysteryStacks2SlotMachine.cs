public class MysteryStacks2SlotMachine : StandardSlotMachine
{
	public bool[,] flippingSymbols { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.MysteryStacks2, 5, SYMBOL_SPECIAL);
		flippingSymbols = new bool[numberOfReels, numberOfRows];
	}

	// Every mystery symbol ("sp") flips into the same random line symbol.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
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
}
