using System;
using UnityEngine;

namespace Wellezo.Core.Util
{
	// Windows loaded by their type's name from a Resources folder, as children of this object.
	public class PrefabsFromSlots : MonoBehaviour
	{
		public string folder = "prefabs/MonolithWindows";

		// A window of that type that is already under this object.
		public Component FindStricklyTypeNamedPrefab(string typeName)
		{
			Type type = Type.GetType(typeName);
			Component[] found = type == null ? new Component[0] : gameObject.GetComponentsInChildren(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		// A new window from folder/typeName, placed under this object; null when there is none.
		public Component LoadStrictlyTypeNamedPrefab(string typeName)
		{
			GameObject prefab = Resources.Load<GameObject>(folder + "/" + typeName);
			if (prefab == null)
			{
				return null;
			}
			GameObject window = (GameObject)Instantiate(prefab, transform);
			return window.GetComponent(typeName);
		}

		public T LoadStrictlyTypeNamedPrefab<T>(bool show = true) where T : Component
		{
			T window = LoadStrictlyTypeNamedPrefab(typeof(T).Name) as T;
			if (window != null && show)
			{
				window.gameObject.SetActive(true);
			}
			return window;
		}
	}
}
