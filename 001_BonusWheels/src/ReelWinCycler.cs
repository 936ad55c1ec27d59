/*
 * Wins are kept as WinProperty records, and each record is drawn as soon as it is added: Show puts
 * a win box on every symbol, labels the first symbol with the label or the value, draws the pay
 * line and plays the sound. ShowWinnings makes one record per paying line from the SlotsEngine
 * machine's line credits and winning rows, then restarts Cycle. Every cycleTime seconds, Cycle
 * hides the cycling boxes and lines and shows the next cycling record, but only when more than one
 * record cycles; with one or none, the first display stays. Records pile up until HideWinnings
 * clears them and hides the boxes, the darkening and the lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Shows the wins of a spin: all at once first, then the cycling ones one after another until the next spin.
public class ReelWinCycler : MonoSingleton<ReelWinCycler>
{
	class WinProperty
	{
		public List<SymbolCoordinates> symbols;
		public Color color;
		public int? line;
		public AudioClip sound;
		public bool cycle;
		public string label;
		public decimal value;
		/// <summary>
		/// When false, Show calls Undarken after drawing the boxes.
		/// </summary>
		public bool darken;
	}

	/// <summary>
	/// Seconds between cycle steps; the first step also waits this long.
	/// </summary>
	public float cycleTime = 1.5f;

	readonly List<WinProperty> properties = new List<WinProperty>();

	/// <summary>
	/// Overload for wins with no line or sound; here darken defaults to false, unlike the full
	/// overload.
	/// </summary>
	public void AddWinProperty(List<SymbolCoordinates> symbols, Color color, bool cycle, string label, decimal value = 0, bool darken = false)
	{
		AddWinProperty(symbols, color, null, null, cycle, label, value, darken);
	}

	public void AddWinProperty(List<SymbolCoordinates> symbols, Color color, int? line = null, AudioClip sound = null, bool cycle = true, string label = "", decimal value = 0, bool darken = true)
	{
		WinProperty property = new WinProperty
		{
			symbols = symbols,
			color = color,
			line = line,
			sound = sound,
			cycle = cycle,
			label = label,
			value = value,
			darken = darken
		};
		properties.Add(property);
		Show(property);
	}

	public void ShowWinnings()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		for (int line = 0; line < machine.lineCreditValues.Length; line++)
		{
			// Lines paying zero or less get no record.
			if (machine.lineCreditValues[line] <= 0)
			{
				continue;
			}
			List<SymbolCoordinates> symbols = new List<SymbolCoordinates>();
			for (int reel = 0; reel < machine.numberOfReels; reel++)
			{
				// A negative row means this reel takes no part in the line's win.
				if (machine.lineWinningSymbols[line][reel] >= 0)
				{
					symbols.Add(new SymbolCoordinates(reel, machine.lineWinningSymbols[line][reel]));
				}
			}
			// The line index is stored 1-based, and Show subtracts 1 again for ShowLine.
			AddWinProperty(symbols, MonoSingleton<LinesManager>.Instance.GetLineColor(line + 1), line + 1, null, true, string.Empty, machine.lineCreditValues[line], true);
		}
		// Stopping first keeps two Cycle loops from running at once when ShowWinnings is called
		// again.
		StopAllCoroutines();
		StartCoroutine(Cycle());
	}

	public void HideWinnings()
	{
		StopAllCoroutines();
		properties.Clear();
		MonoSingleton<WinBoxes>.Instance.HideOnlyCyclingWins(true);
		MonoSingleton<WinBoxes>.Instance.Undarken();
		MonoSingleton<LinesManager>.Instance.HideLines();
	}

	IEnumerator Cycle()
	{
		// Step counts up forever and the modulo wraps it: with 3 cycling records, step 4 shows
		// index 1.
		for (int step = 0; ; step++)
		{
			yield return new WaitForSeconds(cycleTime);
			// The list is rebuilt on every step, so records added meanwhile join the rotation.
			List<WinProperty> cycling = properties.FindAll(p => p.cycle);
			if (cycling.Count > 1)
			{
				MonoSingleton<WinBoxes>.Instance.HideOnlyCyclingWins(false);
				MonoSingleton<LinesManager>.Instance.HideLines();
				Show(cycling[step % cycling.Count]);
			}
		}
	}

	void Show(WinProperty property)
	{
		WinBoxes winBoxes = MonoSingleton<WinBoxes>.Instance;
		foreach (SymbolCoordinates symbol in property.symbols)
		{
			winBoxes.AddWinBox(symbol.column, symbol.row, property.line ?? 0, property.color, false, -1, true, property.cycle);
		}
		// A non-empty label wins over the value, and the value is shown only when positive.
		if (property.symbols.Count > 0 && (!string.IsNullOrEmpty(property.label) || property.value > 0))
		{
			WinBoxHighlighter first = winBoxes.GetWinBoxHighlighter(property.symbols[0].column, property.symbols[0].row);
			first.SetValue(string.IsNullOrEmpty(property.label) ? property.value.ToString(Game.numberFormatInt) : property.label);
			first.ShowLabel();
		}
		if (!property.darken)
		{
			winBoxes.Undarken();
		}
		if (property.line.HasValue)
		{
			MonoSingleton<LinesManager>.Instance.ShowLine(property.line.Value - 1);
		}
		if (property.sound)
		{
			SoundManager.PlaySFX(property.sound);
		}
	}
}
