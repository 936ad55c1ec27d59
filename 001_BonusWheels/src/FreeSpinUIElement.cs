using UnityEngine;
using System.Collections.Generic;

// For any generic gameobjects that needs to be shown based on specified machine type
public class FreeSpinUIElement : MonoBehaviour
{
	[Header("Show this element if machine type(s):")]
	public List<SlotMachine.MachineType> machineType = new List<SlotMachine.MachineType> { SlotMachine.MachineType.ReelsOne };

	public void OnEnable()
	{
		if (!machineType.Contains(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type))
		{
			NGUITools.SetActiveSelf(gameObject, false);
		}
	}
}
