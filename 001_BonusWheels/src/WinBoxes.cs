/*
 * Keeps a grid of WinBoxHighlighter copies, one per reel column and row, and passes show, hide,
 * lock and pulse requests to the right cell while fading a shared dark layer in and out.
 * CreateWinBoxes has to run as a coroutine before any other call, because every lookup indexes the
 * grid directly. It builds one column per frame and then calls onCreationComplete. AddWinBox
 * darkens the reels, and HideOnlyCyclingWins lifts the darkening once no non-sticky box is left.
 * LockSymbol makes boxes sticky, and ClearLocks releases them by checking the machine's
 * symbolsLocked table.
 */
using System;
using System.Collections;
using UnityEngine;

// One WinBoxHighlighter per visible symbol, and the dark layer drawn over the reels while wins are shown.
public class WinBoxes : MonoSingleton<WinBoxes>
{
	public WinBoxHighlighter winBoxPrefab;
	public UIWidget darkenBG;
	public float darkenAlpha = 0.6f;
	public float fadeTime = 0.25f;
	public Color lockedColor = Color.white;

	[NonSerialized]
	public Action onCreationComplete;

	/// <summary>
	/// Stays 0 by 0 until CreateWinBoxes runs, so any lookup before that throws
	/// IndexOutOfRangeException.
	/// </summary>
	WinBoxHighlighter[,] highlighters = new WinBoxHighlighter[0, 0];

	SlotMachine Machine
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine; }
	}

	public IEnumerator CreateWinBoxes()
	{
		highlighters = new WinBoxHighlighter[Machine.numberOfReels, Machine.numberOfRows];
		for (int column = 0; column < Machine.numberOfReels; column++)
		{
			for (int row = 0; row < Machine.numberOfRows; row++)
			{
				WinBoxHighlighter highlighter = NGUITools.AddChild(gameObject, winBoxPrefab.gameObject).GetComponent<WinBoxHighlighter>();
				highlighter.name = "winbox" + column + row;
				highlighter.transform.position = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, column, row + 1);
				highlighter.column = column;
				highlighter.row = row;
				highlighter.Hide();
				highlighters[column, row] = highlighter;
			}
			// Yields after each column, so building the grid takes numberOfReels frames.
			yield return null;
		}
		darkenBG.alpha = 0f;
		if (onCreationComplete != null)
		{
			onCreationComplete();
		}
	}

	public WinBoxHighlighter GetWinBoxHighlighter(int column, int row)
	{
		return highlighters[column, row];
	}

	// A box locked with a higher priority keeps its look until it is hidden.
	public void AddWinBox(int column, int row, int lineNumber, Color color, bool lockSymbolBox = false, int lockPriority = -1, bool showTopSymbol = true, bool cycling = true)
	{
		WinBoxHighlighter highlighter = highlighters[column, row];
		// A box locked at priority 2 ignores a call with priority 1 but takes a call with 2 or
		// more. A box that is not locked takes any call. A later call without lockSymbolBox keeps
		// the existing lock.
		if (highlighter.locked && lockPriority < highlighter.lockPriority)
		{
			return;
		}
		highlighter.Show(color, showTopSymbol, cycling);
		if (lockSymbolBox)
		{
			highlighter.locked = true;
			highlighter.lockPriority = lockPriority;
		}
		DarkenReels();
	}

	// Sticky symbols stay; locked boxes and boxes shown outside the cycle go only with hideNonCycling.
	public void HideOnlyCyclingWins(bool hideNonCycling)
	{
		bool anyShown = false;
		foreach (WinBoxHighlighter highlighter in highlighters)
		{
			// With hideNonCycling, every non-sticky box goes. Without it, only boxes shown as
			// cycling and not locked go.
			if (!highlighter.sticky && (hideNonCycling || highlighter.cycling && !highlighter.locked))
			{
				highlighter.Hide();
			}
			// Sticky boxes don't keep the reels dark, so a grid showing only sticky boxes still
			// gets undarkened.
			anyShown |= highlighter.IsShown && !highlighter.sticky;
		}
		if (!anyShown)
		{
			Undarken();
		}
	}

	public void LockSymbol(int column, int row, bool lockSymbol, bool showTopSymbol, bool instant)
	{
		WinBoxHighlighter highlighter = highlighters[column, row];
		highlighter.sticky = lockSymbol;
		if (!lockSymbol)
		{
			highlighter.Hide();
			return;
		}
		// Shown as non-cycling, and sticky also protects it from HideOnlyCyclingWins(true).
		highlighter.Show(lockedColor, showTopSymbol, false);
		if (!instant)
		{
			highlighter.RestartEffect();
		}
	}

	// Releases the sticky boxes of symbols that the machine no longer holds.
	public void ClearLocks()
	{
		foreach (WinBoxHighlighter highlighter in highlighters)
		{
			// symbolsLocked is read as [column, row], so it must cover at least numberOfReels by
			// numberOfRows.
			if (highlighter.sticky && !Machine.symbolsLocked[highlighter.column, highlighter.row])
			{
				highlighter.sticky = false;
				highlighter.Hide();
			}
		}
	}

	public void SetTopSymbolAlwaysActive(int column, int row, bool active)
	{
		highlighters[column, row].SetTopSymbolAlwaysActive(active);
	}

	public void SynchronizeEffects()
	{
		foreach (WinBoxHighlighter highlighter in highlighters)
		{
			if (highlighter.IsShown)
			{
				highlighter.RestartEffect();
			}
		}
	}

	public void DarkenReels()
	{
		TweenAlpha.Begin(darkenBG.gameObject, fadeTime, darkenAlpha);
	}

	public void Undarken()
	{
		TweenAlpha.Begin(darkenBG.gameObject, fadeTime, 0f);
	}
}
