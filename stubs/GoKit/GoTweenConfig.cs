// Stand-in for the GoKit tween library: the fluent tween config and its properties, set by reflection on the target.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal GoEaseType easeType;
	internal float delay;
	internal int iterations = 1;
	internal Action<AbstractGoTween> onBeginHandler, onUpdateHandler, onCompleteHandler;

	GoTweenConfig add(string name, object end, bool isRelative, GoSpline path = null, GoLookAtType lookAtType = GoLookAtType.None)
	{
		properties.Add(new GoTweenProperty { name = name, end = end, relative = isRelative, path = path, lookAt = lookAtType });
		return this;
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) => add("localPosition", endValue, isRelative);

	public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) => add("localEulerAngles", endValue, isRelative);

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) => add("localScale", endValue, isRelative);

	public GoTweenConfig scale(float endValue) => scale(new Vector3(endValue, endValue, endValue));

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) => add(propertyName, endValue, isRelative);

	public GoTweenConfig colorProp(string propertyName, Color endValue) => add(propertyName, endValue, false);

	public GoTweenConfig positionPath(GoSpline path, bool isRelative = false, GoLookAtType lookAtType = GoLookAtType.None) => add("position", null, isRelative, path, lookAtType);

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public GoTweenConfig setIterations(int iterations)
	{
		this.iterations = iterations;
		return this;
	}

	public GoTweenConfig onBegin(Action<AbstractGoTween> handler)
	{
		onBeginHandler = handler;
		return this;
	}

	public GoTweenConfig onUpdate(Action<AbstractGoTween> handler)
	{
		onUpdateHandler = handler;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}

class GoTweenProperty
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public string name;
	public object end;
	public bool relative;
	public GoSpline path;
	public GoLookAtType lookAt;

	MemberInfo member(object target)
	{
		for (Type t = target.GetType(); ; t = t.BaseType)
		{
			MemberInfo m = (MemberInfo)t.GetProperty(name, Flags) ?? t.GetField(name, Flags);
			if (m != null)
				return m;
		}
	}

	public object get(object target)
	{
		MemberInfo m = member(target);
		return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
	}

	void set(object target, object value)
	{
		MemberInfo m = member(target);
		if (m is PropertyInfo p)
			p.SetValue(target, value);
		else
			((FieldInfo)m).SetValue(target, value);
	}

	public void apply(object target, object start, float eased)
	{
		if (path == null)
		{
			object to = relative ? mix(start, end, 1f) : end;
			set(target, mix(start, mix(to, start, -1f), eased));
			return;
		}
		Vector3 offset = relative ? (Vector3)start : Vector3.zero;
		Vector3 point = path.getPoint(eased) + offset;
		set(target, point);
		Vector3 d = path.getPoint(eased + 0.01f) + offset - point;
		if (lookAt == GoLookAtType.NextPathNode && d != Vector3.zero)
			((Transform)target).rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 57.29578f, MathF.Atan2(d.x, d.z) * 57.29578f, 0f);
	}

	static object mix(object a, object b, float k)
	{
		switch (a)
		{
			case float f:
				return f + (float)b * k;
			case Vector3 v:
				return v + (Vector3)b * k;
			case Color c:
				Color o = (Color)b;
				return new Color(c.r + o.r * k, c.g + o.g * k, c.b + o.b * k, c.a + o.a * k);
			default:
				return b;
		}
	}
}
