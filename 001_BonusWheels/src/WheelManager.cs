// The wheel mini-game: one spin lands on a wedge of WEDGE_BETS bets, drawn by WEIGHTS.
public static class WheelManager
{
	static readonly int[] WEDGE_BETS = { 2, 3, 5, 10, 20, 50 };
	static readonly int[] WEIGHTS = { 30, 25, 20, 15, 8, 2 };

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		RandomSet wheel = new RandomSet();
		for (int i = 0; i < WEDGE_BETS.Length; i++)
		{
			wheel.add(WEDGE_BETS[i], WEIGHTS[i]);
		}
		return wheel.roll() * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
