/// <summary>
/// A standard machine whose minigame symbols pay only through freespins. When freespins trigger, it
/// picks one prize from the five-value table and keeps the rest for display. It pays the pick as
/// minigame credit and zeroes the symbol tally. Each freespin then adds its minigame symbols, and
/// the last freespin pays tally times spin bet level times base multiplier: 6 symbols at level 2
/// with multiplier 1 give 12.
/// </summary>
public class AtlantisSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] freegamePrizes = { 5, 10, 15, 25, 50 };

	public decimal freegamePrize { get; private set; }
	public decimal[] freegameOtherPrizes { get; private set; } = new decimal[4];
	public int totalFreespinBonusSymbols { get; private set; }
	public decimal finalFreespinExtraBonus { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.AtlantisCity, 5, SYMBOL_MINIGAME);
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		finalFreespinExtraBonus = 0;
	}

	// "mg" symbols are collected during freespins instead of starting a feature of their own.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = 0;
		minigameHitCreditValue = 0;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (freespinFeatureTriggered)
		{
			decimal[] otherPrizes;
			freegamePrize = PickPrize(freegamePrizes, out otherPrizes);
			freegameOtherPrizes = otherPrizes;
			minigameCreditValue = freegamePrize;
			totalFreespinBonusSymbols = 0;
		}
		else if (spinType == SpinType.FREESPIN)
		{
			totalFreespinBonusSymbols += numMinigameSymbols;
			if (NextToken() != SpinType.FREESPIN)
			{
				finalFreespinExtraBonus = totalFreespinBonusSymbols * spinBetLevel * betBaseMult;
				minigameCreditValue = finalFreespinExtraBonus;
			}
		}
	}
}
