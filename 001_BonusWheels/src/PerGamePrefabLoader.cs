/*
 * Loads a list prefab named listNameToLoad + "_" + the current game path name and reads its
 * PerGamePrefabLoadList components. In play mode it instantiates each listed prefab from
 * subPath/name, caches the new instance's mount points, then lets its attacher try to attach. The
 * game path comes from the app configuration while playing, or from the perGameConfigs/currentGame
 * text asset otherwise. doForceMount later reparents attachers of this loader's instances onto
 * mount points with a matching id.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerGamePrefabLoadList : MonoBehaviour
{
	public string prefabPrefix;
	[HideInInspector]
	public List<string> prefabList;
	public string description = "";
	public string subPath = "ui";
}

public class PerGamePrefabLoader : MonoBehaviour 
{
	public string listNameToLoad = "";
	/// <summary>
	/// Static, so every loader shares it across scenes. The key is the prefab name alone, so the
	/// same name under two subPaths maps to one entry, and a destroyed instance compares null and
	/// is created again.
	/// </summary>
	static Dictionary<string, GameObject> existingObjects = new Dictionary<string, GameObject>();
	private PerGamePrefabLoadList[] prefabToLoadComp;
	public bool keepTrackOfExisting = false;
	private List<GameObject> instantiated = new List<GameObject>();

	public PerGamePrefabLoadList[] getComps()
	{
		return prefabToLoadComp;
	}

	public List<GameObject> getInstantiated()
	{
		return instantiated;
	}
	
	void Awake()
	{
		doLoad();
	}

	void OnDestroy()
	{
		prefabToLoadComp = null;
		instantiated.Clear();
	}

	public void doResourceLoad()
	{
		if (Application.isPlaying == true)
		{
			prefabToLoadComp = SlotsResources.Load<GameObject> (listNameToLoad + "_" + (App.Configuration.appConfig.gamePathName), ".prefab").GetComponents<PerGamePrefabLoadList> ();
		}
		else
		{
			TextAsset asset = Resources.Load<TextAsset>("perGameConfigs/currentGame");
			string gamePathName = asset.text;
			prefabToLoadComp = SlotsResources.Load<GameObject> (listNameToLoad + "_" + (gamePathName), ".prefab").GetComponents<PerGamePrefabLoadList> ();
		}
	}

	public void doLoad()
	{
		// The list is loaded once per loader; OnDestroy sets it back to null.
		if (prefabToLoadComp == null)
		{	
			doResourceLoad();
		}
		// Outside play mode only the list components are loaded and nothing is instantiated.
		if (Application.isPlaying == true) 
		{
			for(int x = 0; x < prefabToLoadComp.Length; x++)
			{
				for (int i = 0, count = prefabToLoadComp[x].prefabList.Count; i < count; i++) 
				{
					// With tracking on, a prefab is skipped while an earlier instance from any
					// loader still exists.
					if (keepTrackOfExisting && existingObjects.ContainsKey(prefabToLoadComp[x].prefabList[i]) && existingObjects[prefabToLoadComp[x].prefabList[i]] != null) 
					{
						continue;
					}
	
					GameObject gameObject = Instantiate(SlotsResources.Load<GameObject>(prefabToLoadComp[x].subPath + '/' + prefabToLoadComp[x].prefabList[i], ".prefab")) as GameObject;
					instantiated.Add(gameObject);
	
					if (keepTrackOfExisting)
					{
						if (existingObjects.ContainsKey(prefabToLoadComp[x].prefabList[i])) 
						{
							existingObjects[prefabToLoadComp[x].prefabList[i]] = gameObject;
						}
						else
						{
							existingObjects.Add(prefabToLoadComp[x].prefabList[i], gameObject);
						}
					}
		                        
					// Mount points are cached on all children, including inactive ones, before
					// this instance's own attacher runs.
					UIMountPoint[] comp = gameObject.GetComponentsInChildren<UIMountPoint>(true);
					for (int j = 0; j < comp.Length; j++) 
					{
						comp[j].cacheMountPoint ();
					}
	
					UIAttachToMountPoint attacher = gameObject.GetComponent<UIAttachToMountPoint>();
					if (attacher)
					{
						attacher.tryAttach();
					}

				}
			}
		}
	}

	public void doForceMount()
	{
		// FindObjectsOfTypeAll also returns inactive objects and assets, so the check below keeps
		// only attachers whose root is an instance this loader created.
		UIMountPoint[] mounts = Resources.FindObjectsOfTypeAll<UIMountPoint>();
		UIAttachToMountPoint[] attachers = Resources.FindObjectsOfTypeAll<UIAttachToMountPoint>();

		for (int i = 0; i < attachers.Length; i++) 
		{	
			if(!instantiated.Contains(attachers[i].transform.root.gameObject))
			{
				continue;
			}
			int j = 0;
			// The first mount point whose id matches wins; if none matches, the attacher is left
			// where it is.
			for (; j < mounts.Length; j++)
			{
				if (mounts[j].id == attachers[i].idToAttachTo)
				{
					break;
				}
			}
			if (j < mounts.Length) 
			{
			 	attachers[i].gameObject.transform.parent = mounts[j].gameObject.transform;
			 	if (attachers[i].resetScale == true)
			 	{
			 		attachers[i].gameObject.transform.localScale = attachers[i].customScale;
			 	}
			 	if (attachers[i].resetPos == true)
			 	{
			 		attachers[i].gameObject.transform.localPosition = attachers[i].positionOffset;
			 	}
			}	
		}
	}

	public void doDestroyAllAttachers()
	{
		// Finds active attachers in the scene no matter which loader made them and destroys their
		// whole objects immediately.
		UIAttachToMountPoint[] attachers = GameObject.FindObjectsOfType<UIAttachToMountPoint>();

		for (int i = attachers.Length - 1; i >= 0; i--)
		{
			Debug.Log("Destroying: " + attachers[i].gameObject.name);
			DestroyImmediate(attachers[i].gameObject);
		}
	}
}
