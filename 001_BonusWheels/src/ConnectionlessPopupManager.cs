/*
 * Finds or loads popup windows by the name of their component type and shows them either through
 * OtherWindowsManager's priority queue or by direct activation. A request turns the type into its
 * name, loads the prefab on first use and caches that name. It then searches this object's
 * hierarchy and the extra roots for a component of that type, including inactive ones.
 */
using Wellezo.Core.Util;
using UnityEngine;
using System.Collections.Generic;

public class ConnectionlessPopupManager : MonoSingleton<ConnectionlessPopupManager> 
{
	public static class Priority
	{
		public const int CONNECTIONLESS_SUPPRESSABLE = 255;
	}

	private PrefabsFromSlots _slotsLoader;
	private PrefabsFromSlots slotsLoader 
	{
		get 
		{
			if (null == _slotsLoader)
			{
				_slotsLoader = this.GetComponent<PrefabsFromFolder>();
			}
			return _slotsLoader;
		}
	}

	/// <summary>
	/// Names of prefabs already loaded; key and value are the same string, and transient prefabs
	/// are never added.
	/// </summary>
	private Dictionary<string, string> prefabs = new Dictionary<string, string>();

	/// <summary>
	/// To just get the window.
	/// </summary>
	public static T GetWindow<T>() where T: Component
	{
		// A missing Monolith is only logged; the lookup still proceeds.
		if (Monolith.Instance == null)
		{
			D.LogClientError("Monolith is missing");
		}
				
		var prefabName = MonoSingleton<ConnectionlessPopupManager>.Instance.PrefabName<T>();
		if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab(prefabName))
		{
			MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab(prefabName);
		}
				
		return MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow(prefabName) as T;
	}

	public static T EnableWindow<T>(int priority = 128, bool doQueue = true) where T: Component
	{
		if (Monolith.Instance == null)
		{
			D.LogClientError("Monolith is missing");
		}
		
		var prefabName = MonoSingleton<ConnectionlessPopupManager>.Instance.PrefabName<T>();
		return EnableWindowPopup(prefabName, priority, doQueue) as T;
	}

	public static Component EnableWindow(string prefabType, int priority = 128, bool doQueue = true)
	{
		return EnableWindowPopup(prefabType, priority, doQueue);
	}

	private string PrefabName<T>()
	{
		// Gives the type's full name including any namespace, for example SettingsWindow for a
		// type in the global namespace, which DoGetWindow turns back into a Type.
		return typeof(T).ToString();
	}

	private bool FindPrefab(string prefabName)
	{
		return prefabs.ContainsKey(prefabName);
	}

	private void LoadPrefab(string prefabName)
	{
		var isAlreadyInPath = false;
		//look in the windows folder first
		Component windowComp =  slotsLoader.FindStricklyTypeNamedPrefab(prefabName);

		if (windowComp == null)
		{
			//if not found there, then look in the monoliyth folder and use the monsterslot method
			windowComp = slotsLoader.LoadStrictlyTypeNamedPrefab(prefabName);
		}
		else
		{
			// A prefab found by the first lookup skips the active-in-project warning below.
			isAlreadyInPath = true;
		}

		if (null == windowComp)
		{
			D.LogClientError("ConnectionlessPopupManager: It Wasn't possible to load a prefab with the name of " + prefabName + " in path 'MonoliythWindows', " +
				"it also should has a component with the same name");
			// Nothing is cached on failure, so the next request tries to load again.
			return;
		}
		GameObject windowPrefab = windowComp.gameObject;
		if (windowPrefab.activeSelf && !isAlreadyInPath)
		{
			D.LogClientError("Prefab window " + windowPrefab.name + " is marked active in the project. " +
				"Active objects in path 'Resources/prefabs/MonolithWindows' will not obey the connectionless popup queue order and mess up " +
				"the game visually. Please have all objects marked inactive in the project. Sincerely, Alex, Sam, and Robin");
		}
		// Prefabs carrying DestroyOnDisable or DestroyOnLevelWasLoaded are not cached, so each
		// request for them runs LoadPrefab again.
		if (!IsTransient(windowPrefab))
		{
			prefabs.Add(prefabName, prefabName);
		}
	}

	private static bool IsTransient(GameObject prefab)
	{
		if (prefab.GetComponent<DestroyOnDisable>() != null ||
		    prefab.GetComponent<DestroyOnLevelWasLoaded>() != null)
		{
			return true;
		}
		
		return false;
	}

	private Component DoGetWindow(string prefabName)
	{
		// Type.GetType with a name that is not assembly-qualified searches only the calling
		// assembly and the core library.
		System.Type t = System.Type.GetType(prefabName);
		if (t == null)
		{
			D.LogClientError("ConnectionlessPopupManager: Unable to load Component type " + prefabName);
			return null;
		}
		Component[] children = this.gameObject.GetComponentsInChildren(t, true);
		Component result = null;
		// Several matches return the first at once. A single match is kept while the extra roots
		// are still searched, and a single match there replaces it.
		if (children.Length == 1)
		{
			result = children[0];
		}
		else if (children.Length > 1)
		{
			return children[0];
		}

		foreach (GameObject r in OtherWindowsManager.Instance.additionalRoots)
		{
			children = r.GetComponentsInChildren(System.Type.GetType(prefabName), true);
			if (children.Length == 1)
			{
				result = children[0];
			}
			else if (children.Length > 1)
			{
				return children[0];
			}
		}

		// Unity's bool conversion also treats a destroyed component as missing.
		if (!result)
		{
			return null;
		}
		return result;
	}

	private static Component EnableWindowPopup(string prefabName, int priority, bool doQueue)
	{
		if (Monolith.Instance == null)
		{
			D.LogClientError("Monolith is missing");
		}
		if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab(prefabName))
		{
			MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab(prefabName);
		}
		var window = MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow(prefabName);
		if (null == window)
		{
			return null;	
		}
		// Queued windows go to OtherWindowsManager with the priority, 128 by default; otherwise
		// the window is activated at once.
		if (doQueue)
		{
			OtherWindowsManager.Instance.ShowWindow(window.gameObject, priority);
		}
		else
		{
			NGUITools.SetActive(window.gameObject, true);
		}
		return window;
	}
}
