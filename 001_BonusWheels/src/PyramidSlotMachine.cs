/// <summary>
/// Pyramid machine built on the standard setup. When free spins trigger, ActuateResults draws a
/// prize, a multiplier and a spin count through PickPrize and Pick before base processing runs, and
/// keeps the arrays those return through their out parameters. It then sets freespinsGained and
/// minigameCreditValue from the draw, and SetMultiplier applies the drawn multiplier only during
/// free spins, using 1 otherwise.
/// </summary>
public class PyramidSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] freegamePrizes = { 1, 2, 3, 5, 10 };
	private static readonly int[] freegameMults = { 2, 2, 3, 3, 5 };
	private static readonly int[] freegameSpinCounts = { 5, 8, 10, 15 };

	public decimal freegamePrize { get; private set; }
	public decimal[] freegameOtherPrizes { get; private set; } = new decimal[4];
	public int freegameMult { get; private set; } = 1;
	public int[] freegameOtherMults { get; private set; } = new int[4];
	public int freegameSpins { get; private set; }
	public int[] freegameOtherSpins { get; private set; } = new int[3];

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Pyramid);
	}

	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.FREESPIN ? freegameMult : 1;
	}

	protected override void ActuateResults()
	{
		if (freespinFeatureTriggered)
		{
			decimal[] otherPrizes;
			int[] otherMults;
			int[] otherSpins;
			freegamePrize = PickPrize(freegamePrizes, out otherPrizes);
			freegameOtherPrizes = otherPrizes;
			freegameMult = Pick(freegameMults, out otherMults);
			freegameOtherMults = otherMults;
			freegameSpins = Pick(freegameSpinCounts, out otherSpins);
			freegameOtherSpins = otherSpins;
			freespinsGained = freegameSpins;
			minigameCreditValue = freegamePrize;
		}
		base.ActuateResults();
	}
}
