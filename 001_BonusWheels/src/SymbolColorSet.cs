/*
 * Maps symbol names to tile colors set in the inspector. GetColor returns the color of the first
 * entry whose name matches, or white when none matches.
 */
using UnityEngine;

public class SymbolColorSet : MonoBehaviour
{
	[System.Serializable]
	public class SymbolColorSetDef
	{
		public string symbolName = string.Empty;

		public Color tileColor = Color.white;
	}

	public SymbolColorSetDef[] colors;

	public Color GetColor(string symbol)
	{
		SymbolColorSetDef[] array = colors;
		foreach (SymbolColorSetDef symbolColorSetDef in array)
		{
			if (symbolColorSetDef.symbolName == symbol)
			{
				return symbolColorSetDef.tileColor;
			}
		}
		return Color.white;
	}
}
