public class StarburstSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Starburst);
	}

	// A wild on one of the middle reels grows over its reel; reels already wild stay locked.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		isAnyReelExpanding = false;
		for (int r = 0; r < numberOfReels; r++)
		{
			reelsExpanding[r] = r > 0 && r < numberOfReels - 1 && !reelsLocked[r] && ExpandWild(r);
		}
	}

	// Each new wild reel locks and gives a respin; a respin without one unlocks the reels.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		for (int r = 0; r < numberOfReels; r++)
		{
			reelsLocked[r] = isAnyReelExpanding && (reelsLocked[r] || reelsExpanding[r]);
		}
		if (isAnyReelExpanding)
		{
			InsertToken(SpinType.RESPIN, spinBetLevel);
		}
	}
}
