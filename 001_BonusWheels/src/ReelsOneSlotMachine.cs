/// <summary>
/// A ReelsOne machine that carries its freespin stars over between spins; five stars award three
/// freespins and reset the count.
/// </summary>
public class ReelsOneSlotMachine : StandardSlotMachine
{
	private const int starsToTrigger = 5;

	private int collectedStars;

	public int accumulatedFreespinSymbols { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.ReelsOne);
	}

	// Bonus stars ("bo") add up over the spins; the fifth one starts the freespins.
	protected override void TallyFreespinFeature()
	{
		freespinsGained = 0;
		freespinHitCreditValue = 0;
		// Freespin spins add no stars; with 3 stored and 2 landing, the total is 5 and the feature
		// triggers.
		accumulatedFreespinSymbols = collectedStars + (spinType == SpinType.FREESPIN ? 0 : numFreespinSymbols);
		freespinFeatureTriggered = accumulatedFreespinSymbols >= starsToTrigger;
		if (!freespinFeatureTriggered)
		{
			return;
		}

		freespinsGained = 3;
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int s = 0; s < numberOfRows; s++)
			{
				if (slotResults[r, s] == SYMBOL_FREESPIN)
				{
					scatterWinningSymbols[r, s] = slotWinningSymbols[r, s] = true;
				}
			}
		}
		anyFeatureHit = true;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		// Once the results are applied, a trigger resets the stored stars to 0; otherwise the new
		// total carries over to the next spin.
		collectedStars = accumulatedFreespinSymbols = freespinFeatureTriggered ? 0 : accumulatedFreespinSymbols;
	}
}
