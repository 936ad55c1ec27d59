using ReelFX;
using UnityEngine;

// Pits: the symbol a reel expands from (machine.reelsExpanding / rowToExpandFrom) grows over that reel, as the reel
// stops (the bad symbol) and again for every expanding reel once all have stopped (the dash symbols).
public class ExpandingRowHandler : MonoBehaviour
{
	public void ExpandBadSymbol(int column)
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		if (!machine.reelsExpanding[column])
		{
			return;
		}
		ReelFXTypeSymbolEffect effect = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFXTypeSymbolEffect>(column);
		if (effect)
		{
			effect.Show(machine.GetSymbol(column, machine.rowToExpandFrom[column]) + "Ex", false);
		}
	}

	public void ExpandDashSymbol()
	{
		for (int column = 0; column < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; column++)
		{
			ExpandBadSymbol(column);
		}
	}

	public void HideAll()
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFXTypeSymbolEffect>(-1);
	}
}
