/*
 * Deactivates the object when OnLevelLoadingSoon is posted; it registers in Start, so it reacts
 * only after starting.
 */
using UnityEngine;

public class HideOnLevelLoadingSoon : MonoBehaviour
{
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	void OnLevelLoadingSoon()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
