using System;
using UnityEngine;
using Object = UnityEngine.Object;

// The one live instance of a component type, made when there is none: from the view at prefabs/Instantiators/<type>
// if there is one, else on a new object; it is kept across scenes. Asked for asynchronously, the instance goes to the
// callback instead of being returned.
public static class InstantiatorManager
{
	const string FOLDER = "prefabs/Instantiators/";

	public static Component GetInstanceOfType(string typeName, bool loadAsync = false, Action<Component> onInstance = null)
	{
		Type type = Type.GetType(typeName);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
		{
			Debug.LogError("InstantiatorManager: no component type " + typeName);
			return null;
		}

		Component instance = Object.FindObjectOfType(type) as Component;
		if (instance == null)
		{
			instance = Create(typeName, type);
		}

		if (!loadAsync)
		{
			return instance;
		}
		if (onInstance != null)
		{
			onInstance(instance);
		}
		return null;
	}

	private static Component Create(string typeName, Type type)
	{
		GameObject prefab = Resources.Load<GameObject>(FOLDER + typeName);
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject(typeName);
		Object.DontDestroyOnLoad(go);
		Component instance = go.GetComponent(type);
		return instance != null ? instance : go.AddComponent(type);
	}
}
