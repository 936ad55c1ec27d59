/*
 * Lets an overlay camera take over the screen. DisableCamerasExcept snapshots every enabled
 * camera, activates the caller's object, and after a delay disables all snapshot cameras but the
 * given one, along with any DragRigidbody on them. EnableCamerasExcept later re-enables that same
 * snapshot and, after its own delay, deactivates the object. Both coroutines share isRunning, and
 * the reverse call restores the snapshot from the last forward call, so calls are meant to come in
 * forward-then-reverse pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Camera Manager is the game object that keeps track of all cameras in level.
/// It also provides the services to allow the designers to specific in-level camera setting without
/// making code changes.
/// </summary>

public class CameraManager : MonoBehaviour
{
	private static CameraManager mInstance;
	public static CameraManager Instance
	{
		get
		{
			// Lazy lookup; it stays null when no CameraManager is in the scene and searches again
			// on each access while null.
			if (mInstance == null)
				mInstance = (CameraManager)GameObject.FindObjectOfType(typeof(CameraManager));

			return mInstance;
		}
	}

	private static Camera _MainCamera;
	public static Camera MainCamera {
		get {
			// The cast picks UnityEngine.Object's equality, so a destroyed camera also counts as
			// null and triggers a fresh Camera.main lookup.
			if ((Object)_MainCamera == null) {
				_MainCamera = Camera.main; // expensive call, only call as needed
			}
			
			if ((Object)_MainCamera == null) {
				Debug.LogError("CameraManager._MainCamera is null when getting.");
			}
			
			return _MainCamera;
		}
	}

	/// <summary>
	/// Parallel to activeCameras: entry i holds the DragRigidbody on camera i, or null.
	/// </summary>
	private DragRigidbody[] activeDragRigidbodies = new DragRigidbody[0];
	private Camera[] activeCameras = new Camera[0];
	private Camera currentActiveCamera;
	public Camera CurrentlyActiveCamera
	{
		get
		{
			return currentActiveCamera;
		}
	}

	private GameObject currentActiveGameobject;
	public GameObject CurrentlyActiveGameObject
	{
		get
		{
			return currentActiveGameobject;
		}
	}

	public static string DebugCamEventsString = string.Empty;

	private bool isRunning = false;
	private List<Camera> m_cameraList = new List<Camera>();

	public void DisableCamerasExcept(Camera camException, float delay, GameObject go)
	{
		StartCoroutine(YieldOperateForward(camException, delay, go));
	}

	public bool EnableCamerasExcept(Camera camException, float delay, GameObject go)
	{
		// A reverse request is refused while either coroutine is still in progress, and the caller
		// gets false.
		if (isRunning)
		{
			return false;
		}

		StartCoroutine(YieldOperateReverse(camException, delay, go));

		return true;
	}

	public Camera GetCameraInTransform(Transform t)
	{
		m_cameraList.Clear();
		// The search is depth-first with the root first, so the result is the first camera in
		// hierarchy order, or null when the subtree has none.
		RecursivelyAddCameras(t);

		Camera cam = null;
		if (m_cameraList.Count > 0)
		{
			cam = m_cameraList[0];
		}

		return cam;
	}

	private void RecursivelyAddCameras(Transform t)
	{
		Camera test = t.GetComponent<Camera>();
		if (test != null)
		{
			m_cameraList.Add(test);
		}

		if (t.childCount > 0)
		{
			foreach (Transform child in t)
			{
				RecursivelyAddCameras(child);
			}
		}
	}

	private IEnumerator YieldOperateForward(Camera cam, float delay, GameObject go)
	{
		isRunning = true;
		NGUITools.SetActive(go, true);

		GetAllActiveCameras();
		currentActiveCamera = cam;
		currentActiveGameobject = go;

		if (activeCameras == null || activeCameras.Length <= 0)
		{
			yield return 0;
		}

		// The snapshot is taken before the wait, so cameras enabled during the delay are not
		// disabled.
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < activeCameras.Length; i++)
		{
			if (activeCameras[i] != null && activeCameras[i] != cam)
			{
				activeCameras[i].enabled = false;
				if (activeDragRigidbodies[i] != null)
				{
					activeDragRigidbodies[i].enabled = false;
				}
			}
		}

		isRunning = false;
	}

	private IEnumerator YieldOperateReverse(Camera cam, float delay, GameObject go)
	{
		isRunning = true;

		if (activeCameras == null || activeCameras.Length <= 0)
		{
			Debug.LogError("CameraManager.YieldOperateReverse(" + ((cam != null) ? cam.name : "noCam") + ", " + delay + ", " + ((go != null) ? go.name : "noGo") + ") :: No active cameras were found previously...quitting out");
			
			GetAllActiveCameras();
			isRunning = false;
			yield break;
		}

		// Cameras are re-enabled at once; only the object's deactivation waits for the delay.
		for (int i = 0; i < activeCameras.Length; i++)
		{
			if (activeCameras[i] != cam && activeCameras[i] != null)
			{
				activeCameras[i].enabled = true;
				if (activeDragRigidbodies[i] != null)
				{
					activeDragRigidbodies[i].enabled = true;
				}
			}
		}

		yield return new WaitForSeconds(delay);

		if (isRunning) // let's be sure nothing has stopped the close already
		{
			if (go != null)
			{
				NGUITools.SetActive(go, false);
			}

			currentActiveCamera = null;
			currentActiveGameobject = null;

			isRunning = false;
		}
	}

	private void GetAllActiveCameras()
	{
		if (AllowedDevices.CompanyDevice())
		{
			var cams = Camera.allCameras.ToList();
			// Cameras on the NGUI_Debug layer are left out of the snapshot, so they are never
			// disabled here.
			cams.RemoveAll(c => c.gameObject.layer == LayerMask.NameToLayer("NGUI_Debug"));
			activeCameras = cams.ToArray();
		}
		else
		{
			// Camera.allCameras lists only enabled cameras, so this is the set the forward pass
			// switches off and the reverse pass switches back on.
			activeCameras = Camera.allCameras;
		}
		
		for (int i = 0; i < activeCameras.Length; i++)
		{
			if(activeCameras[i].CompareTag("MainCamera"))
			{
				_MainCamera = activeCameras[i];
			}
		}
		
		//initialize rigidbodies for the active cameras
		activeDragRigidbodies = new DragRigidbody[activeCameras.Length];
		for (int i = 0; i < activeDragRigidbodies.Length; i++)
		{
			DragRigidbody rig = activeCameras[i].gameObject.GetComponent<DragRigidbody>();
			activeDragRigidbodies[i] = rig;
		}
	}
}
