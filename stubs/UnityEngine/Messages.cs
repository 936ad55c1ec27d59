// Stand-in for the Unity engine: script messages called by name through reflection, as the engine calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	/// <summary>
	/// Methods are found by name on the type or its bases, public or not, and each lookup, hit or
	/// miss, is cached per type and name.
	/// </summary>
	public static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			cache[key] = found;
			return found;
		}

		public static bool Has(object target, string name)
		{
			return Find(target.GetType(), name) != null;
		}

		// Calls the method of that name on the target, with the value where it takes one; exceptions are logged
		// as the engine logs them, unless rethrow is asked for.
		public static object Call(object target, string name, object value, bool logMissing)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
			{
				if (logMissing)
					Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			World.Errors.Add(e);
			Debug.LogException(e);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed || Find(c.GetType(), name) == null)
					continue;
				received = true;
				object result = Call(mb, name, value, false);
				if (result is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
			return received;
		}
	}
}
