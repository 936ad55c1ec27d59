// The hunt mini-game: up to MAX_PICKS picks, each a prize of 1 to MAX_PRIZE_BETS bets, until a pick finds the trap
// (TRAP_PERCENT chance a pick).
public static class HuntManager
{
	const int MAX_PICKS = 8;
	const int TRAP_PERCENT = 25;
	const int MAX_PRIZE_BETS = 5;

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		decimal bets = 0;
		for (int pick = 0; pick < MAX_PICKS && RandomSet.singleInRange(1, 100) > TRAP_PERCENT; pick++)
		{
			bets += RandomSet.singleInRange(1, MAX_PRIZE_BETS);
		}
		return bets * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
