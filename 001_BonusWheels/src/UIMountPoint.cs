using System.Collections.Generic;
using UnityEngine;

// A place in the UI, known by its id, where objects loaded per game attach themselves (UIAttachToMountPoint).
public class UIMountPoint : MonoBehaviour
{
	private static readonly Dictionary<string, UIMountPoint> mountPoints = new Dictionary<string, UIMountPoint>();

	public string id = "";

	void Awake()
	{
		cacheMountPoint();
	}

	public void cacheMountPoint()
	{
		mountPoints[id] = this;
	}

	public static UIMountPoint Find(string id)
	{
		UIMountPoint mountPoint;
		return mountPoints.TryGetValue(id, out mountPoint) && mountPoint != null ? mountPoint : null;
	}
}
