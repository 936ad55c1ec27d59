// Stand-in for the GoKit tween library: Go, the driver that steps the tweens each frame, and the ease types.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only six ease types, far fewer than GoKit defines.
/// </summary>
public enum GoEaseType
{
	Linear,
	QuadOut,
	CubicInOut,
	CircInOut,
	BackIn,
	Punch
}

public enum GoLookAtType
{
	None,
	NextPathNode
}

public static class Go
{
	static GoDriver driver;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (driver)
			foreach (AbstractGoTween tween in driver.tweens.ToArray())
				if (tween.hasTarget(target))
					tween.destroy();
	}

	internal static void add(AbstractGoTween tween)
	{
		if (!driver)
		{
			GameObject go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<GoDriver>();
		}
		if (!driver.tweens.Contains(tween))
			driver.tweens.Add(tween);
	}

	internal static void remove(AbstractGoTween tween)
	{
		if (driver)
			driver.tweens.Remove(tween);
	}

	internal static float ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadOut:
				return t * (2f - t);
			case GoEaseType.CubicInOut:
				return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
			case GoEaseType.CircInOut:
				return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t))) / 2f;
			case GoEaseType.BackIn:
				return t * t * (2.70158f * t - 1.70158f);
			case GoEaseType.Punch:
				return MathF.Sin(t * MathF.PI * 6f) * (1f - t);
			default:
				return t;
		}
	}
}

class GoDriver : MonoBehaviour
{
	internal readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	void Update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
			if (tweens.Contains(tween) && tween.update(Time.deltaTime) && tween.autoRemoveOnComplete)
				tweens.Remove(tween);
	}
}
