public class ThunderBuffaloSlotMachine : StandardSlotMachine
{
	public int numMisses { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.ThunderBuffalo);
	}

	// In freespins each buffalo ("bo") adds one more free spin.
	protected override void TallyFreespinFeature()
	{
		base.TallyFreespinFeature();
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}

		freespinsGained = numFreespinSymbols;
		freespinHitCreditValue = 0;
	}

	// In freespins each reel with a wild in a win triples the payout.
	protected override void SetMultiplier()
	{
		creditWinningsMult = 1;
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}

		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				if (slotWinningSymbols[r, s] && IsWild(slotResults[r, s]))
				{
					creditWinningsMult *= 3;
					break;
				}
			}
		}
	}

	// Buffalos that stopped just above or below the reels in freespins.
	protected override void SetNearHit()
	{
		numMisses = 0;
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}

		for (int r = 0; r < numberOfReels; r++)
		{
			if (GetSymbol(r, -1) == SYMBOL_FREESPIN)
			{
				numMisses++;
			}
			if (GetSymbol(r, numberOfRows) == SYMBOL_FREESPIN)
			{
				numMisses++;
			}
		}
	}
}
