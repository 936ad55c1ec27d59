using UnityEngine;

// A MonoSingleton that creates its own object when the scene holds none.
public class MonoSingletonSelfGenerating<T> : MonoSingleton<T> where T : MonoBehaviour
{
	public new static T Instance
	{
		get
		{
			if (MonoSingleton<T>.Instance == null)
			{
				_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _Instance;
		}
	}
}
