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

	// Losing spins in a row; a winning spin cashes out its coins.
	protected override void SetFinalPayout()
	{
		base.SetFinalPayout();
		numMisses = finalCreditPayout > 0 ? 0 : numMisses + 1;
	}
}
