using UnityEngine;

// The load screen shown while a machine's scene loads: on from "OnLevelLoadingSoon" until shortly after the next scene
// has loaded; each change is posted as "OnTransitionToggle".
public class TransitionUI : MonoSingleton<TransitionUI>
{
	public Texture fallbackLoadScreen;
	public GameObject loadScreen;
	public float hideDelay = 0.5f;

	private bool activated;

	public bool IsActivated
	{
		get { return activated; }
	}

	void Awake()
	{
		CacheInstance();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
		NGUITools.SetActive(loadScreen, false);
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnLevelLoadingSoon");
	}

	void OnLevelLoadingSoon()
	{
		SetActivated(true);
	}

	void OnLevelWasLoaded()
	{
		if (activated)
		{
			Invoke("Deactivate", hideDelay);
		}
	}

	void Deactivate()
	{
		SetActivated(false);
	}

	private void SetActivated(bool state)
	{
		if (activated == state)
		{
			return;
		}
		activated = state;
		NGUITools.SetActive(loadScreen, state);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnTransitionToggle");
	}
}
