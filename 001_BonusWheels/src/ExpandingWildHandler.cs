/*
 * Drives each reel's symbol effect: ExpandSymbol shows the symbol at the given reel and row under
 * its "Ex" sprite name, animated, and plays the expanding-wild sound. The symbol and its energy
 * background are hidden by separate calls, which is how the glow can stay after the symbol goes.
 */
using ReelFX;
using UnityEngine;

// A symbol grown over its whole reel (its sprite name plus "Ex"), with an energy glow behind that outlasts it.
public class ExpandingWildHandler : MonoBehaviour
{
	ReelFXTypeSymbolEffect Effect(int reel)
	{
		return MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFXTypeSymbolEffect>(reel);
	}

	int Reels
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; }
	}

	public void ExpandSymbol(int reel, int row)
	{
		ReelFXTypeSymbolEffect effect = Effect(reel);
		if (effect)
		{
			effect.Show(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reel, row) + "Ex", true);
		}
		// The sound plays even when the reel has no symbol effect, since only the Show call is
		// guarded.
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.expandingWild);
	}

	public void Hide(int reel)
	{
		ReelFXTypeSymbolEffect effect = Effect(reel);
		if (effect)
		{
			effect.HideSymbol();
		}
	}

	public void HideAll()
	{
		for (int reel = 0; reel < Reels; reel++)
		{
			Hide(reel);
			HideEnergyBG(reel);
		}
	}

	public void HideEnergyBG(int reel)
	{
		ReelFXTypeSymbolEffect effect = Effect(reel);
		if (effect)
		{
			effect.HideBackground();
		}
	}

	public void HideAllEnergyBG()
	{
		for (int reel = 0; reel < Reels; reel++)
		{
			HideEnergyBG(reel);
		}
	}
}
