using UnityEngine;

// Destroys its object when the object is disabled (a window made anew each time it is shown).
public class DestroyOnDisable : MonoBehaviour
{
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
