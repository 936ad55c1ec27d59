/*
 * Both hold methods box each symbolsLocked cell on every reel. The frozen form adds the reel's
 * symbol effect, and both play one sound if anything is held. Freeing unboxes every cell and stops
 * the symbol effect.
 */
using ReelFX;
using UnityEngine;

// Melty reels: the symbols the machine holds (symbolsLocked) stay boxed as melted; frozen ones also show the reel's
// frost effect; ForceFreeAllSymbols lets them all go.
public class MeltyReelEffectHandler : MonoBehaviour
{
	public void SetMeltedSymbols()
	{
		HoldSymbols(false);
	}

	public void SetFrozenSymbols()
	{
		HoldSymbols(true);
	}

	public void ForceFreeAllSymbols()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		for (int reel = 0; reel < machine.numberOfReels; reel++)
		{
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				// Every cell is released whether or not it was locked.
				MonoSingleton<WinBoxes>.Instance.LockSymbol(reel, row, false, false, true);
			}
		}
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFXTypeSymbolEffect>(-1);
	}

	void HoldSymbols(bool frozen)
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		bool anyHeld = false;
		for (int reel = 0; reel < machine.numberOfReels; reel++)
		{
			bool held = false;
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				if (machine.symbolsLocked[reel, row])
				{
					held = true;
					MonoSingleton<WinBoxes>.Instance.LockSymbol(reel, row, true, true, false);
				}
			}
			// The frost effect plays once per reel that holds any symbol, not once per symbol.
			if (held && frozen)
			{
				MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFXTypeSymbolEffect>(reel);
			}
			anyHeld |= held;
		}
		// The sound plays at most once per call, and only when some cell is held.
		if (anyHeld)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.meltyReelSpecialSymbolSound);
		}
	}
}
