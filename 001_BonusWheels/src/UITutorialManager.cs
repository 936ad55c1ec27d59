using UnityEngine;

// Tutorial tips, each a window under this object named after its type, queued with the other windows.
public class UITutorialManager : MonoSingleton<UITutorialManager>
{
	public enum E_TYPE
	{
		MAXBET
	}

	public void QueWindow(E_TYPE type)
	{
		Transform window = transform.Find(type.ToString());
		if (window == null || OtherWindowsManager.Instance == null)
		{
			Debug.LogWarning("UITutorialManager: no window for " + type);
			return;
		}
		OtherWindowsManager.Instance.ShowWindow(window.gameObject);
	}
}
