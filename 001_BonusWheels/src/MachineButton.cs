using UnityEngine;

// The tappable part of a lobby machine display.
public class MachineButton : MonoBehaviour
{
	void OnClick()
	{
		MachineDisplayRoot_03 display = NGUITools.FindInParents<MachineDisplayRoot_03>(gameObject);
		if (display != null)
		{
			display.OnMachineClicked();
		}
	}
}
