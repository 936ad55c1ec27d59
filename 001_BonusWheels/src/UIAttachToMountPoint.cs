using System;
using UnityEngine;

// Moves its object under the mount point of the given id, optionally with a set scale and position; each attach is
// announced through attachToMountStart.
public class UIAttachToMountPoint : MonoBehaviour
{
	public static event Action<Transform> attachToMountStart;

	public string idToAttachTo = "";
	public bool resetScale;
	public Vector3 customScale = Vector3.one;
	public bool resetPos;
	public Vector3 positionOffset;

	private bool attached;

	void Start()
	{
		if (!attached)
		{
			tryAttach();
		}
	}

	public void tryAttach()
	{
		UIMountPoint mountPoint = UIMountPoint.Find(idToAttachTo);
		if (mountPoint == null)
		{
			return;
		}
		transform.parent = mountPoint.transform;
		if (resetScale)
		{
			transform.localScale = customScale;
		}
		if (resetPos)
		{
			transform.localPosition = positionOffset;
		}
		attached = true;
		if (attachToMountStart != null)
		{
			attachToMountStart(transform);
		}
	}
}
