/*
 * At Start, hides the object on levels whose machine type equals reelSet, or, with invert set, on
 * every other type; it never shows it.
 */
using UnityEngine;

public class HideBasedOnReelSet : MonoBehaviour
{
	public SlotMachine.MachineType reelSet;
	public bool invert = false;

	void Start()
	{
		if (!invert) // normal X reels only
		{
			if (reelSet == LevelManager.CurrentLevel.machineType)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
		else // invert, X reels+
		{
			if (reelSet != LevelManager.CurrentLevel.machineType)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
}
