using UnityEngine;

// A component of which the scene holds one; Instance finds it when it has not cached itself yet.
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<T>();
			}
			return _Instance;
		}
	}

	public static bool Exists
	{
		get { return Instance != null; }
	}

	// The first one to wake becomes the instance; a later copy can compare itself with _Instance.
	protected void CacheInstance()
	{
		if (_Instance == null)
		{
			_Instance = this as T;
		}
	}
}
