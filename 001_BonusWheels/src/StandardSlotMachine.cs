/*
 * Base for the standard slot machines: it builds every reel strip from one weighted symbol list,
 * cuts the shared paylines to the reel count, fills the payout tables and sets fixed freespin and
 * minigame tuning. Subclasses call InitStandard or InitMachine from their setup. RowOf, ExpandWild
 * and PickPrize are helpers for their feature code.
 */
using System;
using System.Collections.Generic;

public abstract class StandardSlotMachine : SlotMachine
{
	/// <summary>
	/// Parallel to stripWeights: a symbol's weight is how many copies of it each strip gets, 40 in
	/// all before the feature symbols.
	/// </summary>
	private static readonly string[] stripSymbols = { "02", "03", "04", "05", "06", "07", "08", "09", "10", "wi" };
	private static readonly int[] stripWeights = { 6, 6, 5, 5, 4, 4, 3, 3, 2, 2 };

	// Index 0 is the payout for x2, index 1 for x3 and so on.
	private static readonly int[][] stripPays =
	{
		new int[] { 0, 7, 35, 100 },
		new int[] { 0, 7, 35, 100 },
		new int[] { 0, 14, 40, 140 },
		new int[] { 0, 14, 40, 140 },
		new int[] { 0, 20, 70, 200 },
		new int[] { 0, 28, 85, 280 },
		new int[] { 0, 35, 105, 350 },
		new int[] { 0, 35, 105, 350 },
		new int[] { 0, 55, 140, 700 },
		new int[] { 0, 70, 280, 1400 },
	};
	/// <summary>
	/// One table shared by the freespin symbol and every feature symbol.
	/// </summary>
	private static readonly int[] featurePays = { 0, 2, 10, 50, 100, 200, 500, 1000 };

	/// <summary>
	/// Each line gives one row index (0 to 2) per reel, for five reels.
	/// </summary>
	private static readonly int[][] standardLines =
	{
		new int[] { 1, 1, 1, 1, 1 },
		new int[] { 0, 0, 0, 0, 0 },
		new int[] { 2, 2, 2, 2, 2 },
		new int[] { 0, 1, 2, 1, 0 },
		new int[] { 2, 1, 0, 1, 2 },
		new int[] { 0, 0, 1, 0, 0 },
		new int[] { 2, 2, 1, 2, 2 },
		new int[] { 1, 2, 2, 2, 1 },
		new int[] { 1, 0, 0, 0, 1 },
		new int[] { 1, 0, 1, 0, 1 },
		new int[] { 1, 2, 1, 2, 1 },
		new int[] { 0, 1, 0, 1, 0 },
		new int[] { 2, 1, 2, 1, 2 },
		new int[] { 1, 1, 0, 1, 1 },
		new int[] { 1, 1, 2, 1, 1 },
		new int[] { 0, 1, 1, 1, 0 },
		new int[] { 2, 1, 1, 1, 2 },
		new int[] { 0, 2, 0, 2, 0 },
		new int[] { 2, 0, 2, 0, 2 },
		new int[] { 0, 2, 2, 2, 0 },
	};

	// 3 rows, the standard lines cut to the reel count, freespins on 3 "bo" and one of each feature symbol per reel.
	protected void InitStandard(MachineType machineType, int reels = 5, params string[] featureSymbols)
	{
		// Each line keeps its first `reels` entries, so reels may not exceed five or Array.Copy
		// throws.
		int[][] lines = Array.ConvertAll(standardLines, line =>
		{
			int[] cut = new int[reels];
			Array.Copy(line, cut, reels);
			return cut;
		});
		InitMachine(machineType, reels, 3, lines, featureSymbols);
	}

	protected void InitMachine(MachineType machineType, int reels, int rows, int[][] lines, string[] featureSymbols)
	{
		type = machineType;
		numberOfReels = reels;
		numberOfRows = rows;
		lineStrings = lines;
		hitrateAvg = 0.3M;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 100;
		freespinRTP = 0.3M;

		minigameSymbolsToTrigger = 3;
		minigameHitrate = 100;
		minigameRTP = 0.1M;

		List<string> extras = new List<string>(featureSymbols);
		// The freespin symbol goes first, so it takes the first insertion point on every strip.
		extras.Insert(0, SYMBOL_FREESPIN);

		reelsData = new string[reels][];
		for (int r = 0; r < reels; r++)
		{
			List<string> strip = new List<string>();
			// Passes run up to the largest weight, and symbol i is added in each pass below its
			// weight, so copies are spread across the strip instead of grouped.
			for (int pass = 0; pass < stripWeights[0]; pass++)
			{
				for (int k = 0; k < stripSymbols.Length; k++)
				{
					// Each reel starts three symbols further on; reel 1 begins its passes at "05".
					int i = (k + r * 3) % stripSymbols.Length;
					if (stripWeights[i] > pass)
					{
						strip.Add(stripSymbols[i]);
					}
				}
			}
			for (int f = 0; f < extras.Count; f++)
			{
				// Spreads the extras evenly, counting the ones already inserted; with two extras
				// on 40 symbols, they go in at 40*1/3 = 13, then 41*2/3 = 27.
				strip.Insert(strip.Count * (f + 1) / (extras.Count + 1), extras[f]);
			}
			reelsData[r] = strip.ToArray();
		}

		// Each strip symbol gets its own row of stripPays, while every extra gets featurePays.
		for (int i = 0; i < stripSymbols.Length; i++)
		{
			payoutData.Add(stripSymbols[i], stripPays[i]);
		}
		foreach (string symbol in extras)
		{
			payoutData.Add(symbol, featurePays);
		}

		// A single paytable page covers all lines, labelled for example "20 LINES".
		paytableLinePageInfo.Add(new LineInfo(0, lines.Length, string.Empty, lines.Length.ToString() + " LINES"));
	}

	/// <summary>
	/// Returns the first row from the top that shows the symbol on this reel, or -1 when none does.
	/// </summary>
	protected int RowOf(int reel, string symbol)
	{
		for (int row = 0; row < numberOfRows; row++)
		{
			if (slotResults[reel, row] == symbol)
			{
				return row;
			}
		}
		return -1;
	}

	// A wild (or the symbol named) on the reel grows into wilds over the whole reel, from its row.
	protected bool ExpandWild(int reel, string from = null)
	{
		// With no symbol named, the wild itself is searched for; the topmost match is the row
		// recorded.
		int row = RowOf(reel, from ?? SYMBOL_WILD);
		if (row < 0)
		{
			return false;
		}
		isAnyReelExpanding = true;
		rowToExpandFrom[reel] = row;
		// Every row becomes wild, including the one it grew from.
		for (int s = 0; s < numberOfRows; s++)
		{
			SetSymbol(reel, s, SYMBOL_WILD);
		}
		return true;
	}

	/// <summary>
	/// Picks one entry at random and returns the rest in their original order; values must not be
	/// empty.
	/// </summary>
	protected static T Pick<T>(T[] values, out T[] others)
	{
		int pick = RandomSet.singleInRange(0, values.Length - 1);
		List<T> rest = new List<T>(values);
		rest.RemoveAt(pick);
		others = rest.ToArray();
		return values[pick];
	}

	// A prize of so many times the spin's total bet; the others are the prizes not won, shown in the pick screens.
	protected decimal PickPrize(decimal[] betMultiples, out decimal[] others)
	{
		// With a spinBetLevel of 2 and a betBaseMult of 10, the bet is 20, so multiples {5, 10,
		// 20} become {100, 200, 400}.
		decimal bet = spinBetLevel * betBaseMult;
		return Pick(Array.ConvertAll(betMultiples, m => m * bet), out others);
	}
}
