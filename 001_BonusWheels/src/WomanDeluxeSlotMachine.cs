public class WomanDeluxeSlotMachine : SuperWomanSlotMachine
{
	protected override void InitMachineData()
	{
		InitSuperWoman(MachineType.WomanDeluxe);
	}

	// In freespins a wild on the second or fourth reel turns its whole reel wild.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		isAnyReelExpanding = false;
		for (int r = 1; r < numberOfReels; r += 2)
		{
			reelsExpanding[r] = spinType == SpinType.FREESPIN && ExpandWild(r);
		}
	}
}
