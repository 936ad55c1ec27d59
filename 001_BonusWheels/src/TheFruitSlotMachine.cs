using System;

public class TheFruitSlotMachine : StandardSlotMachine
{
	// Nine one-row reels laid out 3 by 3; a line lists the reels it crosses.
	private static readonly int[][] fruitLines =
	{
		new int[] { 3, 4, 5 },
		new int[] { 0, 1, 2 },
		new int[] { 6, 7, 8 },
		new int[] { 0, 4, 8 },
		new int[] { 6, 4, 2 },
		new int[] { 0, 3, 6 },
		new int[] { 1, 4, 7 },
		new int[] { 2, 5, 8 },
	};

	public bool[] bonusSymbols { get; private set; }

	protected override void InitMachineData()
	{
		InitMachine(MachineType.TheFruit, 9, 1, fruitLines, new string[] { SYMBOL_MINIGAME, SYMBOL_SPECIAL });
		bonusSymbols = new bool[numberOfReels];
	}

	// Bonus symbols ("sp") all turn into the same random fruit, or into triple bonus ("mg") symbols.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		string bonus = RandomSet.singleInRange(0, 3) == 0 ? SYMBOL_MINIGAME : RandomLineSymbol();
		for (int r = 0; r < numberOfReels; r++)
		{
			bonusSymbols[r] = slotResults[r, 0] == SYMBOL_SPECIAL;
			if (bonusSymbols[r])
			{
				SetSymbol(r, 0, bonus);
			}
		}
	}

	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		for (int i = 0; i < numberOfReels; i++)
		{
			winningSymbols[i] = -1;
		}

		string lineSymbol = SYMBOL_WILD;
		foreach (int reel in line)
		{
			string symbol = slotResults[reel, 0];
			if (IsWild(symbol))
			{
				continue;
			}
			if (!IsLineSymbol(symbol) || (!IsWild(lineSymbol) && symbolFamilies[symbol] != symbolFamilies[lineSymbol]))
			{
				return 0;
			}
			lineSymbol = symbol;
		}

		decimal lineValue = payoutData[lineSymbol][line.Length - 2] * spinBetLevel;
		if (lineValue > 0)
		{
			foreach (int reel in line)
			{
				slotWinningSymbols[reel, 0] = true;
				winningSymbols[reel] = 0;
			}
			fullWinningLines.Add(Array.IndexOf(lineStrings, line));
		}
		return lineValue;
	}

	// The symbol every reel shows (wilds standing in for any), or empty when they differ.
	public string GetSymbolSimilar()
	{
		string similar = SYMBOL_WILD;
		for (int r = 0; r < numberOfReels; r++)
		{
			string symbol = slotResults[r, 0];
			if (IsWild(symbol))
			{
				continue;
			}
			if (!IsLineSymbol(symbol) || (!IsWild(similar) && symbolFamilies[symbol] != symbolFamilies[similar]))
			{
				return string.Empty;
			}
			similar = symbol;
		}
		return similar;
	}
}
