using UnityEngine;

// Keeps this object over another seen through another camera: the anchor's point as the world camera shows it on the
// screen, placed where the screen camera shows that screen point (the anchor's own position without cameras). ignoreZ
// keeps this object's depth; doOnce places it once and then turns the component off.
public class WorldToScreenSpaceAnchor : MonoBehaviour
{
	public Transform anchorTo;
	public Camera worldCamera;
	public Camera screenCamera;
	public bool ignoreZ;
	public bool doOnce;

	void LateUpdate()
	{
		Anchor();
		if (doOnce)
		{
			enabled = false;
		}
	}

	public void Anchor()
	{
		if (anchorTo == null)
		{
			return;
		}
		Vector3 position = anchorTo.position;
		if (worldCamera != null && screenCamera != null)
		{
			position = screenCamera.ScreenToWorldPoint(worldCamera.WorldToScreenPoint(position));
		}
		if (ignoreZ)
		{
			position.z = transform.position.z;
		}
		transform.position = position;
	}
}
