using UnityEngine;

// A popup window of which there is one, loaded through the ConnectionlessPopupManager when first asked for.
public class ConnectionlessPopupSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<T>();
			}
			return _Instance;
		}
	}

	// True once the window has been loaded; asking does not load it.
	public static bool Exists()
	{
		return _Instance != null;
	}
}
