/*
 * Keeps at most one profile popup open, found among child objects or loaded as a prefab by type,
 * and shows the FadeBG backdrop while one is open.
 */
using UnityEngine;

[RequireComponent(typeof(PrefabsFromFolder))]
public class PlayerProfilePopupManager : MonoBehaviour 
{
	public GameObject FadeBG;
	private PrefabsFromFolder prefabsFromFolder;
	private GameObject currentPopUp;

	void Awake()
	{
		prefabsFromFolder = GetComponent<PrefabsFromFolder>();
	}

	public T ShowPopUp<T>() where T : Component
	{
		// The previous popup is hidden first, so if no window of type T is found, it stays closed
		// and null is returned.
		if(currentPopUp != null)
		{
			NGUITools.SetActive(currentPopUp, false);
			currentPopUp = null;
		}
		T popUp = GetWindow<T>();
		
		if(popUp == null)
			return null;
			
		currentPopUp = popUp.gameObject;
		NGUITools.SetActive(currentPopUp, true);
		NGUITools.SetActive(FadeBG, true);
		
		return popUp;
	}

	public T GetWindow<T>() where T : Component
	{
		// Inactive children are searched too, so a window hidden earlier is reused.
		var windows = gameObject.GetComponentsInChildren<T>(true);
		
		if(windows.Length > 0)
		{
			return windows[0] as T;
		}
		
		var window = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<T>(false);
		
		if (window == null)
			Debug.LogError("PlayerProfilePopupManager - Unable to load a prefab of type " + typeof(T).ToString());

		return window;
	}

	public void CloseCurrentPopup()
	{
		if(currentPopUp != null)
		{
			NGUITools.SetActive(currentPopUp, false);
			currentPopUp = null;
			
			if(FadeBG.activeSelf)
			{
				NGUITools.SetActive(FadeBG, false);
			}
		}
	}

    void LateUpdate()
    {
        if (currentPopUp != null)
        {
            // Handles popups deactivated by other code, keeping the tracked popup and backdrop in
            // step.
            if (!currentPopUp.activeSelf)
            {
                currentPopUp = null;

                if (FadeBG.activeSelf)
                {
                    NGUITools.SetActive(FadeBG, false);
                }
            }
        }
    }
}
