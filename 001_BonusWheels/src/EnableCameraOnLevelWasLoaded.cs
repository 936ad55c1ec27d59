using UnityEngine;

/// <summary>
/// This script is designed to be semi-permanent. It will enable/disable a camera on each level load.
/// Generally suggested that you have it on a different camera so that you do not accidentally
/// disable the wrong camera on level load. 
/// </summary>
public class EnableCameraOnLevelWasLoaded : MonoBehaviour
{
	[SerializeField] private Camera targetCamera;
	[SerializeField] private bool enabledValue = true;
	
	void OnLevelWasLoaded()
	{
		if (null == targetCamera)
		{
			targetCamera = GetComponent<Camera>();
		}
		if (null == targetCamera)
		{
			return;
		}
		targetCamera.enabled = enabledValue;
	}
}
