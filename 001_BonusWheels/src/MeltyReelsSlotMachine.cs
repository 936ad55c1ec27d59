public class MeltyReelsSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.MeltyReels, 3);
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				if (symbolsLocked[r, s])
				{
					SetSymbol(r, s, SYMBOL_WILD);
				}
			}
		}
	}

	// A wild melts in place for the next spin, then runs off; in freespins (and on the spin that wins them) wilds
	// freeze in place until the last freespin.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		bool frozen = spinType == SpinType.FREESPIN || freespinFeatureTriggered;
		bool lastFreespin = spinType == SpinType.FREESPIN && NextToken() != SpinType.FREESPIN;
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				symbolsLocked[r, s] = spinType != SpinType.TOURNAMENT && !lastFreespin && IsWild(slotResults[r, s]) && (frozen || !symbolsLocked[r, s]);
			}
		}
	}
}
