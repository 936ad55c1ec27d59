// Stand-in for the GoKit tween library: a path through nodes, straight or Catmull-Rom with the end nodes as control points.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoSpline
{
	readonly List<Vector3> nodes;
	readonly bool straight;

	public GoSpline(IEnumerable<Vector3> nodes, bool useStraightLines = false)
	{
		this.nodes = new List<Vector3>(nodes);
		// Three nodes run straight and four run Catmull-Rom here, whereas GoKit curves them as
		// quadratic and cubic Bezier.
		straight = useStraightLines || this.nodes.Count < 4;
	}

	public void closePath()
	{
		nodes.Add(nodes[0]);
	}

	internal Vector3 getPoint(float t)
	{
		t = Math.Clamp(t, 0f, 1f);
		if (!straight)
		{
			int segments = nodes.Count - 3;
			int i = Math.Min((int)(t * segments), segments - 1);
			float u = t * segments - i;
			Vector3 p0 = nodes[i], p1 = nodes[i + 1], p2 = nodes[i + 2], p3 = nodes[i + 3];
			return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
		}
		float total = 0f;
		for (int i = 1; i < nodes.Count; i++)
			total += length(i);
		float left = t * total;
		for (int i = 1; i < nodes.Count; i++)
		{
			if (left <= length(i) && length(i) > 0f)
				return nodes[i - 1] + (nodes[i] - nodes[i - 1]) * (left / length(i));
			left -= length(i);
		}
		return nodes[nodes.Count - 1];
	}

	float length(int i)
	{
		Vector3 d = nodes[i] - nodes[i - 1];
		return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}
}
