/// <summary>
/// A standard machine whose minigame symbol on the last reel wins a random value from wheelValues
/// times the spin's bet level; wheelRow and wheelValueMult keep the row found and the multiplier
/// used, and a spin with no wheel leaves both credit values at zero.
/// </summary>
public class FortunateWheelSlotMachine : StandardSlotMachine
{
	public int[] wheelValues { get; private set; } = new int[] { 5, 8, 10, 12, 15, 18, 20, 22, 25, 28, 30, 32, 35, 38, 40, 45, 50, 60, 75, 100, 125 };
	public decimal wheelValueMult { get; private set; }
	public int wheelRow { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.FortunateWheel, 5, SYMBOL_MINIGAME);
	}

	// A wheel ("mg") on the last reel wins one wheel value times the bet level.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = 0;
		minigameHitCreditValue = 0;
		wheelValueMult = spinBetLevel;
		wheelRow = RowOf(numberOfReels - 1, SYMBOL_MINIGAME);
		if (wheelRow < 0)
		{
			return;
		}

		minigameHitCreditValue = wheelValues[RandomSet.singleInRange(0, wheelValues.Length - 1)] * wheelValueMult;
		anyFeatureHit = true;
	}
}
