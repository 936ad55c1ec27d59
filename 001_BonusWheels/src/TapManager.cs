// The tap mini-game: MIN_TAPS to MAX_TAPS taps before time runs out, each worth BETS_PER_TAP bets.
public static class TapManager
{
	const int MIN_TAPS = 20;
	const int MAX_TAPS = 40;
	const decimal BETS_PER_TAP = 0.25m;

	// The credits won by one game played at the current bet.
	public static decimal sampleGame()
	{
		return RandomSet.singleInRange(MIN_TAPS, MAX_TAPS) * BETS_PER_TAP * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice;
	}
}
