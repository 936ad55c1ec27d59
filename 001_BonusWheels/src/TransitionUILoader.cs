/*
 * A loader that is not the singleton instance destroys itself; the kept one survives scene loads
 * and adds the transition screen prefab as a child when none exists.
 */
using UnityEngine;

// Loads the TransitionUI once and keeps it across scene loads.
public class TransitionUILoader : MonoSingleton<TransitionUILoader>
{
	private const string TRANSITION_UI_PATH = "prefabs/TransitionUI";

	void Awake()
	{
		CacheInstance();
		if (_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		if (MonoSingleton<TransitionUI>.Instance == null)
		{
			GameObject prefab = Resources.Load<GameObject>(TRANSITION_UI_PATH);
			if (prefab != null)
			{
				NGUITools.AddChild(gameObject, prefab);
			}
		}
	}
}
