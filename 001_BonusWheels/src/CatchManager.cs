// The catch mini-game: DROPS coins fall, each caught with CATCH_PERCENT chance, each worth BETS_PER_CATCH bets.
public static class CatchManager
{
	const int DROPS = 10;
	const int CATCH_PERCENT = 60;
	const decimal BETS_PER_CATCH = 2m;

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		int caught = 0;
		for (int i = 0; i < DROPS; i++)
		{
			if (RandomSet.singleInRange(1, 100) <= CATCH_PERCENT)
			{
				caught++;
			}
		}
		return caught * BETS_PER_CATCH * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
