using UnityEngine;

/// <summary>
/// CameraOperator.cs
/// 
/// Camera Operators allows you to toggle the activity of 2 or more cameras set up in a scene.
/// 
/// Steps to setup:
/// -- Create any GameObject, you may make it a child of an existing prefab, or it can live in your object hierarchy.
/// -- Attach this script to it
/// -- Setup your camera(s) as children of that object
/// -- Specify the turn on and turn off delay values. Get the exact delay times from the designer if one is assigned to object/scene.
///    Make sure that the object's transform is zero'd out so that the camera isn't weirdly on screen.
/// </summary>

public class CameraOperator : MonoBehaviour
{
	UnityEngine.Camera camera;

	public bool ignoreOnEnable = false;

	/// <summary>
	/// The delay between starting the CAMERA OPERATOR and disabling the other cameras.
	/// </summary>
	public float openDelay = 0.7f;
	
	/// <summary>
	/// The delay between starting the CAMERA OPERATOR and actually deactivating the CAMERA.
	/// </summary>
	public float closeDelay = 0.1f;

	void Awake()
	{
		CameraButtonActivate.onOperatorActivatorAwake += onCalledByOperator;
	}

	void OnDestroy()
	{
		CameraButtonActivate.onOperatorActivatorAwake -= onCalledByOperator;
	}

	void onCalledByOperator(string nameToMatch)
	{
		if( this.gameObject.name == nameToMatch || this.gameObject.name == nameToMatch + "(Clone)" )
		{
			if ( this.gameObject.activeInHierarchy )
			{
				this.TurnOff();
			}
			else
			{
				this.TurnOn();
			}
		}
	}

	void OnEnable()
	{
		if (!ignoreOnEnable)
		{
			this.TurnOn();
		}
	}

	public void TurnOn()
	{
		if (AllowedDevices.CompanyDevice())
		{
			string txt = CameraManager.DebugCamEventsString;
			CameraManager.DebugCamEventsString = txt + "[ccccff]+ ON:[-] " + Time.frameCount + " " + NGUITools.GetHierarchy(this.gameObject) + "\n";
		}

		if (CameraManager.Instance == null)
		{
			Debug.LogError("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOn()]");
			return;
		}
		
		NGUITools.SetActive(this.gameObject, true);
		camera = CameraManager.Instance.GetCameraInTransform(this.transform);
		CameraManager.Instance.DisableCamerasExcept(camera, openDelay, this.gameObject);
	}

	public bool TurnOff()
	{
		if (AllowedDevices.CompanyDevice())
		{
			string txt = CameraManager.DebugCamEventsString;
			CameraManager.DebugCamEventsString = txt + "[ffd75f]- OFF:[-] " + Time.frameCount + " " + NGUITools.GetHierarchy(this.gameObject) + "\n";
		}

		if (CameraManager.Instance == null)
		{
			Debug.LogError("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOff()]");
			return false;
		}

		return CameraManager.Instance.EnableCamerasExcept(camera, closeDelay, this.gameObject);
	}

	public void TurnOffImmediate()
	{
		if (CameraManager.Instance == null)
		{
			Debug.LogError("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOffImmediate()]");
			return;
		}
		CameraManager.Instance.EnableCamerasExcept(camera, 0, this.gameObject);
	}
}
