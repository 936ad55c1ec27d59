/*
 * On click, passes "toggleHighRollerMode" to FD.Execute with HighRollerManager as the type
 * argument.
 */
using UnityEngine;

public class ButtonToggleHighRoller : MonoBehaviour {
	
	void OnClick()
	{
		FD.Execute<HighRollerManager>("toggleHighRollerMode");	
	}
	
}
