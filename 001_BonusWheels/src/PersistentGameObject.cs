using UnityEngine;

// An object kept across scene loads; a second one of the same type destroys itself.
public class PersistentGameObject : MonoBehaviour
{
	protected virtual void Awake()
	{
		foreach (Object other in FindObjectsOfType(GetType()))
		{
			if (other != this)
			{
				Destroy(gameObject);
				return;
			}
		}
	}

	void OnEnable()
	{
		DontDestroyOnLoad(gameObject);
	}
}
