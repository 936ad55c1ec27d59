// The press-your-luck mini-game: the prize climbs a ladder of bet multipliers, each step up taken with CLIMB_PERCENT
// chance, until a step fails or the top is reached.
public static class PressLuckManager
{
	static readonly int[] LADDER = { 1, 2, 4, 8, 16 };
	const int CLIMB_PERCENT = 50;

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		int step = 0;
		while (step < LADDER.Length - 1 && RandomSet.singleInRange(1, 100) <= CLIMB_PERCENT)
		{
			step++;
		}
		return LADDER[step] * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
