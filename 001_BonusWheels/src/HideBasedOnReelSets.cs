/*
 * Hides or shows a target, by default this object, depending on whether the current level's
 * machine type is in reelSets; doWhen picks the Unity callback that runs the test. It also
 * activates the target when the test does not hide it, and can make a parent table or grid
 * reposition after a hide.
 */
using UnityEngine;

public class HideBasedOnReelSets : MonoBehaviour
{
	public enum DoWhen
	{
		Awake,
		Start,
		OnEnable
	}

	/// <summary>
	/// With OnEnable the test reruns on every enable; Awake and Start run it once.
	/// </summary>
	public DoWhen doWhen = DoWhen.Start;

	public GameObject _target = null;
	GameObject target
	{
		get
		{
			// Unity's == also counts a destroyed object as null, so the target then falls back to
			// this object.
			if (_target == null)
			{
				_target = gameObject;
			}
			return _target;
		}
	}

	public SlotMachine.MachineType[] reelSets = new SlotMachine.MachineType[] { SlotMachine.MachineType.ReelsOne };

	/// <summary>
	/// Checked only for BlazingFactory entries; leaving it empty matches any factory mode.
	/// </summary>
	public BlazingFactorySlotMachine.FactoryMode[] factoryModes = new BlazingFactorySlotMachine.FactoryMode[0] { };

	[Tooltip("If this is checked objects will show instead of hide (if the reel matches one of the reelSets above), all else will be hidden")]
	public bool invertNormalLogic = false;

	[Tooltip("Call Reposition() function on parents (for UITable and UIGrid)")]
	public bool sendRepositionUpwards = false;

	void Awake()
	{
		if (doWhen == DoWhen.Awake)
		{
			DoLogic();
		}
	}

	void Start()
	{
		if (doWhen == DoWhen.Start)
		{
			DoLogic();
		}
	}

	void OnEnable()
	{
		if (doWhen == DoWhen.OnEnable)
		{
			DoLogic();
		}
	}

	void DoLogic()
	{
		if (!invertNormalLogic)
		{
			if (HideIfSatisfied())
			{
				NGUITools.SetActive(target, false);
				SendRepositionUpwards();
			}
			else
			{
				NGUITools.SetActive(target, true);
			}
		}
		else
		{
			if (!HideIfSatisfied())
			{
				NGUITools.SetActive(target, false);
				SendRepositionUpwards();
			}
			else
			{
				NGUITools.SetActive(target, true);
			}
		}
	}

	public void SendRepositionUpwards()
	{
		if (!sendRepositionUpwards)
		{
			return;
		}
		// Repositioning closes the gap the hidden target leaves, and only the hide path does it.
		UITable t = NGUITools.FindInParents<UITable>(target);
		if (t)
		{
			t.Reposition();
		}
		UIGrid g = NGUITools.FindInParents<UIGrid>(target);
		if (g)
		{
			g.Reposition();
		}
	}

	bool HideIfSatisfied()
	{
		if (ContainsReelSet(LevelManager.CurrentLevel.machineType, LevelManager.CurrentLevel.factoryMode))
		{
			return true;
		}

		return false;
	}

	public bool ContainsReelSet(SlotMachine.MachineType machine, BlazingFactorySlotMachine.FactoryMode fMode)
	{
		for (int i = 0; i < reelSets.Length; i++)
		{
			if (machine == reelSets[i])
			{
				// Example: with reelSets {BlazingFactory} and no factoryModes every mode matches;
				// with one mode listed, any other mode returns false.
				if (machine == SlotMachine.MachineType.BlazingFactory)
				{
					if (factoryModes.Length == 0) return true;
					for (int j = 0; j < factoryModes.Length; j++)
					{
						if (fMode == factoryModes[j])
						{
							return true;
						}
					}
				}
				else
				{
					return true;
				}
			}
		}
		return false;

	}
}
