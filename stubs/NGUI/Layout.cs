// Stand-in for the NGUI widget plugin: grid and table layout, and widget bounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Center
	{
		None, Horizontal
	}

	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool sorted, repositionNow;
	public Center center;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> cells = NGUIMath.ActiveChildren(transform, sorted);
		int perLine = maxPerLine > 0 ? maxPerLine : Math.Max(cells.Count, 1);
		for (int i = 0; i < cells.Count; i++)
		{
			int column = i % perLine, row = i / perLine;
			float x = column * cellWidth;
			if (center == Center.Horizontal)
				x -= (Math.Min(perLine, cells.Count - row * perLine) - 1) * cellWidth / 2f;
			cells[i].localPosition = new Vector3(x, -row * cellHeight, cells[i].localPosition.z);
		}
	}
}

public class UITable : MonoBehaviour
{
	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Stacks each active child downward in one column, its top at the last one's bottom, with no
	/// padding; NGUI's table can also lay children out in several columns with padding between
	/// them.
	/// </summary>
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in NGUIMath.ActiveChildren(transform, false))
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x, y - (b.center.y + b.size.y / 2f) * child.localScale.y, p.z);
			y -= b.size.y * child.localScale.y;
		}
	}
}

public static class NGUIMath
{
	internal static List<Transform> ActiveChildren(Transform t, bool sorted)
	{
		IEnumerable<Transform> children = t.Cast<Transform>().Where(c => c.gameObject.activeSelf);
		return (sorted ? children.OrderBy(c => c.name, StringComparer.Ordinal) : children).ToList();
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool any = false;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			Vector2 half = w.relativeSize * 0.5f;
			foreach (Vector3 corner in new[] { new Vector3(-half.x, -half.y), new Vector3(half.x, half.y) })
			{
				Vector3 p = t.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = any ? new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z)) : p;
				max = any ? new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z)) : p;
				any = true;
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
