using System;
using System.Collections.Generic;
using UnityEngine;

// Places its active children evenly on a circle, counterclockwise from startAngle, each turned by its angle on the circle.
public class UIRadialGrid : MonoBehaviour
{
	public float radius = 200f;
	public float startAngle = 0f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> cells = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				cells.Add(child);
			}
		}
		for (int i = 0; i < cells.Count; i++)
		{
			float angle = startAngle + 360f * i / cells.Count;
			double radians = angle * Math.PI / 180.0;
			cells[i].localPosition = new Vector3((float)(radius * Math.Cos(radians)), (float)(radius * Math.Sin(radians)), cells[i].localPosition.z);
			cells[i].localRotation = Quaternion.Euler(0f, 0f, angle);
		}
	}
}
