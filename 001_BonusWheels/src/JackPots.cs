/*
 * Keeps one ProgressiveJackpot per level name, with high-roller levels under a separate "hr:" key,
 * for as long as the app runs. The seed matters only when a jackpot is first created.
 */
using System.Collections.Generic;

public static class JackPots
{
	private static readonly Dictionary<string, ProgressiveJackpot> jackpots = new Dictionary<string, ProgressiveJackpot>();

	public static ProgressiveJackpot GetJackpotFromLevelName(string levelName, decimal seed, bool isHighRoller)
	{
		string key = (isHighRoller ? "hr:" : "") + levelName;
		ProgressiveJackpot jackpot;
		if (!jackpots.TryGetValue(key, out jackpot))
		{
			jackpot = new ProgressiveJackpot(levelName, seed, isHighRoller);
			jackpots[key] = jackpot;
		}
		return jackpot;
	}
}
