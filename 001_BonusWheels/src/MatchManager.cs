// The match mini-game: tiles are picked until three match; the matched tile's prize is drawn from PRIZE_BETS by WEIGHTS.
public static class MatchManager
{
	static readonly int[] PRIZE_BETS = { 3, 5, 10, 25 };
	static readonly int[] WEIGHTS = { 40, 30, 20, 10 };

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		RandomSet prizes = new RandomSet();
		for (int i = 0; i < PRIZE_BETS.Length; i++)
		{
			prizes.add(PRIZE_BETS[i], WEIGHTS[i]);
		}
		return prizes.roll() * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
