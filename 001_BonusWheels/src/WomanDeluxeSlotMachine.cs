public class WomanDeluxeSlotMachine : SuperWomanSlotMachine
{
	protected override void InitMachineData()
	{
		InitSuperWoman(MachineType.WomanDeluxe);
	}

	// In freespins a wild on the second or fourth reel turns its whole reel wild, and the reel holds until the freespins end.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		isAnyReelExpanding = false;
		for (int r = 1; r < numberOfReels; r += 2)
		{
			reelsExpanding[r] = spinType == SpinType.FREESPIN && (reelsLocked[r] || ExpandWild(r));
			isAnyReelExpanding |= reelsExpanding[r];
		}
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType == SpinType.FREESPIN)
		{
			for (int r = 1; r < numberOfReels; r += 2)
			{
				reelsLocked[r] = reelsExpanding[r] && NextToken() == SpinType.FREESPIN;
			}
		}
	}
}
