/*
 * Defines a click handler that does nothing when the object is tapped.
 */
using UnityEngine;

public class DebugLevelUpCheat : MonoBehaviour 
{
	void OnClick()
	{
	}
}
