using UnityEngine;

// Destroys its object when a scene is loaded, even if the object is kept across loads.
public class DestroyOnLevelWasLoaded : MonoBehaviour
{
	void OnLevelWasLoaded()
	{
		Destroy(gameObject);
	}
}
