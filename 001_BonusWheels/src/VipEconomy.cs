using System;
using System.Collections.Generic;
using System.Linq;

// The VIP levels of each VIP economy version: one entry a level (level 0 first) with the points it needs ("req_points").
public static class VipEconomy
{
	static readonly int[][] requiredPoints =
	{
		new[] { 0, 10, 50, 150, 500, 1500 },
		new[] { 0, 100, 500, 1500, 5000, 15000 }
	};

	public static List<Dictionary<string, int>> GetVipConfiguration(int version)
	{
		int[] points = requiredPoints[Math.Min(Math.Max(version, 1), requiredPoints.Length) - 1];
		return points.Select(p => new Dictionary<string, int> { { "req_points", p } }).ToList();
	}
}
