public class BirthdaySlotMachine : StandardSlotMachine
{
	private static readonly int[] featureSetSpins = { 10, 7, 5 };

	public int[][] wildMultipliersValues { get; private set; } = new int[][]
	{
		new int[] { 2, 3, 4 },
		new int[] { 3, 4, 6 },
		new int[] { 4, 6, 10 },
	};
	public int selectedFeatureSet { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.BirthdayParty);
	}

	// In freespins a win with a wild pays one of the selected set's multipliers.
	protected override void SetMultiplier()
	{
		creditWinningsMult = 1;
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}

		int[] multipliers = wildMultipliersValues[selectedFeatureSet];
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				if (slotWinningSymbols[r, s] && IsWild(slotResults[r, s]))
				{
					creditWinningsMult = multipliers[RandomSet.singleInRange(0, multipliers.Length - 1)];
					return;
				}
			}
		}
	}

	// The player's pick on the choice screen (past the sets: one at random) replaces the free spins just gained.
	public void ChooseFeatureSet(int choice)
	{
		for (int spins = freespinsGained; spins > 0 && NextToken() == SpinType.FREESPIN; spins--)
		{
			tokens.Pop();
		}
		selectedFeatureSet = choice < featureSetSpins.Length ? choice : RandomSet.singleInRange(0, featureSetSpins.Length - 1);
		startingFreespinCount = freespinsGained = featureSetSpins[selectedFeatureSet];
		InsertToken(SpinType.FREESPIN, spinBetLevel, freespinsGained);
	}

	// More spins with lower multipliers or fewer spins with higher ones.
	protected override void ActuateResults()
	{
		if (freespinFeatureTriggered)
		{
			selectedFeatureSet = RandomSet.singleInRange(0, featureSetSpins.Length - 1);
			freespinsGained = featureSetSpins[selectedFeatureSet];
		}
		base.ActuateResults();
	}
}
