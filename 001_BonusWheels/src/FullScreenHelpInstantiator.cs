using UnityEngine;

// The help shown in full-screen view: made from its prefab the first time it is shown.
public class FullScreenHelpInstantiator : MonoSingleton<FullScreenHelpInstantiator>
{
	public GameObject helpPrefab;

	private GameObject help;

	public void ShowHelp()
	{
		if (help == null)
		{
			if (helpPrefab == null)
			{
				return;
			}
			help = NGUITools.AddChild(gameObject, helpPrefab);
		}
		NGUITools.SetActive(help, true);
	}

	public void HideHelp()
	{
		if (help != null)
		{
			NGUITools.SetActive(help, false);
		}
	}
}
