using UnityEngine;

public class HighlightersPanel : MonoBehaviour {
	
	GameObject[] topLeft;
	GameObject[] bottomRight;

	// Using this for camera setup, because currently we
	// don't have control over camera order, but winBox
	// camera needs to be rendered after 3D camera. We can
	// easily change this back when we have control over camera
	void Start()
	{
		if(MonoSingleton<SymbolPositionManager>.Instance.GetWinboxCameraSpace() == SymbolPositionManager.E_CAMERA_SPACE.GAME)
		{
			this.enabled = false;
			return;
		}
		
		topLeft = GameObject.FindGameObjectsWithTag("ViewportTopLeft");
		bottomRight = GameObject.FindGameObjectsWithTag("ViewportBottomRight");
		if(topLeft.Length == 0)
		{
			Debug.LogError("Couldn't find ViewportTopLeft");
			return;
		}
		
		if(bottomRight.Length == 0)
		{
			Debug.LogError("Couldn't find ViewportBottomRight");
			return;
		}
		
		if(topLeft.Length > 1)
		{
			Debug.LogError("Found multiple ViewportTopLeft");
		}
		
		if(bottomRight.Length > 1)
		{
			Debug.LogError("Found multiple ViewportBottomRight");
		}
		
		ReparentAfterTime();
	}

	void ReparentAfterTime()
	{
		transform.parent = GameControlUI.Instance.transform.parent;
		NGUITools.SetLayer(gameObject, GameControlUI.Instance.gameObject.layer);
		
		Vector3 center = (topLeft[0].transform.position - bottomRight[0].transform.position)*0.5f + bottomRight[0].transform.position;
		
		transform.position = new Vector3(center.x, center.y, 1.4f);
	}
}
