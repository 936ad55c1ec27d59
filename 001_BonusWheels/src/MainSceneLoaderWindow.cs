using Com.BehaviorTree;
using UnityEngine;

// Covers the lobby with its loading progress the first time it loads, and closes once the scene has loaded.
public class MainSceneLoaderWindow : MonoBehaviour
{
	public static bool hasLoadedMainMenuOnce;

	public UILabel progressLabel;

	void Update()
	{
		progressLabel.text = string.Format(Localization.Localize("loading_percent", "LOADING {0}%"), Mathf.RoundToInt(StaticSceneLoadProgress.Progress * 100f));
		if (StaticSceneLoadProgress.IsComplete)
		{
			hasLoadedMainMenuOnce = true;
			NGUITools.SetActive(gameObject, false);
		}
	}
}
