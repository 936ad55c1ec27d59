using UnityEngine;

// The debug panel of tweaks, shown on the company's test devices; among them the level selector, a grid of the machines to open.
public class DebugTweakPanel : MonoSingleton<DebugTweakPanel>
{
	public GameObject levelSelector;

	void Start()
	{
		if (!AllowedDevices.CompanyDevice())
			NGUITools.SetActive(gameObject, false);
	}

	public void ShowLevelSelector(bool show)
	{
		NGUITools.SetActive(levelSelector, show);
	}
}
