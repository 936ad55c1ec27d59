public class FlamingPhoenixSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] respinMults = { 2, 3, 5, 8 };
	private int respinsPlayed;

	protected override void InitMachineData()
	{
		InitStandard(MachineType.FlamingPhoenix, 5, SYMBOL_MINIGAME);
	}

	// Each respin of the phoenix feature pays its wins times the next multiplier: 2, 3, 5, then 8.
	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.RESPIN ? respinMults[respinsPlayed] : 1;
	}

	// 3 phoenixes ("mg") on a normal spin give one respin for each multiplier.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType == SpinType.RESPIN)
		{
			respinsPlayed++;
		}
		else if (minigameFeatureTriggered && (spinType == SpinType.NORMAL || spinType == SpinType.BONUS))
		{
			respinsPlayed = 0;
			InsertToken(SpinType.RESPIN, spinBetLevel, respinMults.Length);
		}
	}
}
