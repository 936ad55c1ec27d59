using UnityEngine;

// The debug panel of tweaks; among them the level selector, a grid of the machines to open.
public class DebugTweakPanel : MonoSingleton<DebugTweakPanel>
{
	public GameObject levelSelector;

	public void ShowLevelSelector(bool show)
	{
		NGUITools.SetActive(levelSelector, show);
	}
}
