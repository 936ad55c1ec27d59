/// <summary>
/// Knight machine: when a spin triggers freespins, it picks a freegame prize and a colosseum
/// multiplier, along with the unpicked alternatives. The prize becomes the minigame credit value,
/// and during freespins the multiplier scales credit winnings.
/// </summary>
public class KnightSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] freegamePrizes = { 1, 2, 3, 5, 10 };
	private static readonly int[] colosseumMults = { 2, 2, 3, 3, 5 };

	public decimal freegamePrize { get; private set; }
	public decimal[] freegameOtherPrizes { get; private set; } = new decimal[4];
	public int colosseumMult { get; private set; } = 1;
	public int[] colosseumOtherMults { get; private set; } = new int[4];

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Knight);
	}

	protected override void SetMultiplier()
	{
		// Outside freespins winnings stay at 1x, so a multiplier picked on the trigger spin only
		// affects later freespin spins.
		creditWinningsMult = spinType == SpinType.FREESPIN ? colosseumMult : 1;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (!freespinFeatureTriggered)
		{
			return;
		}

		decimal[] otherPrizes;
		int[] otherMults;
		// The out arrays hold the alternatives not picked, and they replace the four-slot
		// defaults.
		freegamePrize = PickPrize(freegamePrizes, out otherPrizes);
		freegameOtherPrizes = otherPrizes;
		colosseumMult = Pick(colosseumMults, out otherMults);
		colosseumOtherMults = otherMults;
		minigameCreditValue = freegamePrize;
	}
}
