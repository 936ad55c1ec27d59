using UnityEngine;

// The scripted debug panel's tools: the level selector, and the switch that cuts big wins short.
public class ScriptedDebugPanelContent : MonoBehaviour
{
	public static bool Hack_SpareMeProlongedBigWinPopups;

	public GameObject levelSelector;
}
