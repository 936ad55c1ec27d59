// Stand-in for the Unity engine: what its serializer does to components (filling serialized fields, Instantiate's copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		static bool IsEngineType(Type t)
		{
			return t.Assembly == engine;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && !f.Name.Contains("<")
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsEngineType(t)) && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType()) && !t.GetElementType().IsArray;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			// Only engine structs count as serializable here, so a field of a game's own
			// [Serializable] struct is skipped and Instantiate leaves it at its default in the
			// copy; Unity serializes and copies such structs.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && IsEngineType(t)
				|| typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t);
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
				&& t.GetConstructor(Type.EmptyTypes) != null && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		// Unity gives serialized data fields of a new component a value: "" for strings, empty arrays and lists,
		// and an instance of each [Serializable] class.
		internal static void FillData(object target, int depth = 0)
		{
			// Nesting past a fixed depth is left unfilled here, a shallower limit than the ten
			// levels of Unity's serializer.
			if (IsEngineType(target.GetType()) || depth > 7)
				return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) is Array items && IsPlainSerializable(f.FieldType.GetElementType()))
					for (int i = 0; i < items.Length; i++)
						if (items.GetValue(i) == null)
							items.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), i);
				if (f.GetValue(target) != null)
					continue;
				Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(target, "");
				else if (t.IsArray)
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType)
					f.SetValue(target, Activator.CreateInstance(t));
				else if (IsPlainSerializable(t))
				{
					object value = Activator.CreateInstance(t);
					FillData(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		// A scene or a view holds an object for each engine or widget field of a game component: the object's own
		// component of that type, else its child named after the field, else a blank child of that name.
		internal static void FillChildren(object target, Component owner, int depth = 0)
		{
			if (IsEngineType(target.GetType()) || depth > 7)
				return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (t.IsArray && value is Array array && Blank(t.GetElementType()))
				{
					for (int i = 0; i < array.Length; i++)
						if (Object.IsNull(array.GetValue(i) as Object))
							array.SetValue(MakeChild(owner, f.Name, t.GetElementType()), i);
				}
				else if (Blank(t) && Object.IsNull(value as Object))
					f.SetValue(target, MakeChild(owner, f.Name, t));
				else if (value != null && IsPlainSerializable(t))
					FillChildren(value, owner, depth + 1);
			}
		}

		static bool Blank(Type t)
		{
			return IsEngineType(t) && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !t.IsAbstract;
		}

		static Object MakeChild(Component owner, string name, Type t)
		{
			Component own = t == typeof(Transform) || t == typeof(GameObject) ? null : owner.gameObject.GetComponent(t);
			if (own != null)
				return own;
			Transform named = owner.transform.Find(name);
			if (named != null)
				return t == typeof(GameObject) ? named.gameObject : t == typeof(Transform) ? (Object)named : named.GetComponent(t) ?? named.gameObject.AddComponent(t);
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			if (t == typeof(GameObject))
				return child;
			if (t == typeof(Transform))
				return child.transform;
			return child.AddComponent(t);
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				if (Object.IsNull(original))
					throw new ArgumentException("The Object you want to instantiate is null.");
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			if (parent != null)
				clone.transform.SetParent(parent, false);
			if (source.activeSelf)
				clone.SetActive(true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.SetActive(false);
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = clone.AddComponent(c.GetType());
					if (c is Behaviour b)
						((Behaviour)copy).enabled = b.enabled;
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed)
				{
					GameObject copy = CloneTree(child.gameObject, map);
					copy.transform.SetParent(clone.transform, false);
					copy.SetActive(child.gameObject.activeSelf);
				}
			return clone;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null plain-class field stays null in the copy; Unity's serializer cannot hold null
			// there, so its copy gets a new instance.
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (depth > 7)
				return null;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			// The copy keeps the value's runtime type; Unity, without SerializeReference, rebuilds
			// the field's declared type and drops a subclass's extra fields.
			object instance = Activator.CreateInstance(value.GetType());
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}
	}
}
