/*
 * A standard machine with two additions. In free spins, PrepMachine picks a line multiplier that
 * GetLineValue applies to winning lines containing a wild. TallyMinigameFeature pays a random bet
 * multiple when the minigame symbol lands on both outer reels, and it records the rows where the
 * symbol landed.
 */
using System.Collections.Generic;

public class GoldenDragonSlotMachine : StandardSlotMachine
{
	private static readonly decimal[] miniGameMultipliers = { 2, 3, 5, 8, 10, 15, 20, 25, 50, 88 };

	public List<int> freegameLineMultList { get; private set; } = new List<int> { 2, 3, 5, 8, 10, 15 };
	public int freegameLineMult { get; private set; } = 1;
	public int featurePrizeRowFirstReel { get; private set; }
	public int featurePrizeRowLastReel { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.GoldenDragon, 5, SYMBOL_MINIGAME);
	}

	public decimal GetRandomMiniGameMultiplier()
	{
		return miniGameMultipliers[RandomSet.singleInRange(0, miniGameMultipliers.Length - 1)];
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		// Outside free spins the multiplier goes back to 1, so it never carries over into a paid
		// spin.
		freegameLineMult = spinType == SpinType.FREESPIN ? freegameLineMultList[RandomSet.singleInRange(0, freegameLineMultList.Count - 1)] : 1;
	}

	// In freespins a line won with a wild pays freegameLineMult times.
	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		decimal lineValue = base.GetLineValue(line, winningSymbols);
		for (int i = 0; i < numberOfReels; i++)
		{
			// A reel with a negative entry takes no part in the win; one wild among the winning
			// positions is enough.
			if (winningSymbols[i] >= 0 && IsWild(slotResults[i, winningSymbols[i]]))
			{
				return lineValue * freegameLineMult;
			}
		}
		return lineValue;
	}

	// A dragon ("mg") on both the first and the last reel pays a random multiple of the bet.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = 0;
		minigameHitCreditValue = 0;
		featurePrizeRowFirstReel = RowOf(0, SYMBOL_MINIGAME);
		featurePrizeRowLastReel = RowOf(numberOfReels - 1, SYMBOL_MINIGAME);
		if (featurePrizeRowFirstReel < 0 || featurePrizeRowLastReel < 0)
		{
			return;
		}

		// Example: multiplier 8, bet level 2 and base multiplier 25 give 400 credits.
		minigameCreditValue = GetRandomMiniGameMultiplier() * spinBetLevel * betBaseMult;
		anyFeatureHit = true;
	}
}
