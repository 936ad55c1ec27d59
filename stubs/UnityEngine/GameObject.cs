// Stand-in for the Unity engine: GameObject (components, activation, messages, search by name and tag).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Tags here are free strings: unlike Unity, which rejects a tag not defined in the project,
	/// any tag can be set, compared or searched.
	/// </summary>
	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject constructing;
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isTemplate;
		bool active = true;
		Transform t;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, World.MakingTemplate)
		{
		}

		public GameObject(string name, params Type[] componentTypes) : this(name)
		{
			foreach (Type type in componentTypes)
				AddComponent(type);
		}

		internal GameObject(string name, bool template)
		{
			this.name = name;
			isTemplate = template;
			t = (Transform)CreateComponent(typeof(Transform));
			if (!template)
				World.Register(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !isTemplate && !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				World.ActiveChanged(this, !was);
		}

		public bool CompareTag(string tagName)
		{
			return tag == tagName;
		}

		Component CreateComponent(Type type)
		{
			GameObject previous = constructing;
			constructing = this;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.go = this;
				components.Add(c);
				return c;
			}
			finally
			{
				constructing = previous;
			}
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			Component c = CreateComponent(type);
			Cloner.FillData(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				World.Activate(mb);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				yield break;
			yield return this;
			foreach (Transform child in t.children.ToArray())
				foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
					yield return g;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform p = t; p != null; p = p.parent)
			{
				T found = p.gameObject.GetComponent<T>();
				if (found != null && !(found is Object o && IsNull(o)))
					return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The options argument is ignored, so unlike Unity no error is logged when RequireReceiver
		/// finds no receiver; SendMessageUpwards below is the same.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject g in SelfAndDescendants(false).ToArray())
				Messages.Send(g, methodName, value);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform p = t; p != null; p = p.parent)
				Messages.Send(p.gameObject, methodName, value);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in World.Objects())
			{
				if (!g.activeInHierarchy || g.name != path[0])
					continue;
				if (path.Length == 1)
					return g;
				Transform found = g.t.Find(path[1]);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, where Unity throws.
			return World.Objects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}
}
