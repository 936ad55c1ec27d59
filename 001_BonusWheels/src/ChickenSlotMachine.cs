/// <summary>
/// Runs the standard spin, then, if the minigame or the free-spin feature triggered, picks a bonus
/// prize through PickPrize from 5, 10, 15, 25 or 50, keeps the prizes not picked in
/// bonusOtherPrizes, and makes the picked prize the minigame's credit value.
/// </summary>
public class ChickenSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] bonusPrizes = { 5, 10, 15, 25, 50 };

	public bool bonusPrizeTriggered { get; private set; }
	public decimal bonusPrize { get; private set; }
	public decimal[] bonusOtherPrizes { get; private set; } = new decimal[4];

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Chicken, 5, SYMBOL_MINIGAME);
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		bonusPrizeTriggered = minigameFeatureTriggered;
		if (!bonusPrizeTriggered && !freespinFeatureTriggered)
		{
			return;
		}

		decimal[] otherPrizes;
		bonusPrize = PickPrize(bonusPrizes, out otherPrizes);
		bonusOtherPrizes = otherPrizes;
		minigameCreditValue = bonusPrize;
	}
}
