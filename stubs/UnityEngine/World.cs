// Stand-in for the Unity engine: the scene's objects, the lifecycle called by reflection, the frame loop and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
	public interface IScreenText
	{
		string ScreenText { get; }
	}

	public static class World
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static string pendingScene;
		static int templateDepth;
		static List<MonoBehaviour> loading;

		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;
		public static event Action FrameEnded;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
		}

		internal static bool MakingTemplate { get { return templateDepth > 0; } }

		public static void Reset(int? randomSeed = null)
		{
			if (randomSeed.HasValue)
				Random.Seed(randomSeed.Value);
			foreach (GameObject g in roots.ToArray())
				DestroyNow(g);
			roots.Clear();
			behaviours.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			Errors.Clear();
			FrameEnded = null;
			pendingScene = null;
			templateDepth = 0;
			loading = null;
			QuitRequested = false;
			Time.Reset();
			Input.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!sceneOrder.Contains(name))
				sceneOrder.Add(name);
		}

		public static string SceneName(int index)
		{
			return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		public static void LoadScene(string name)
		{
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in roots.ToArray())
				if (!g.keptOnLoad)
					DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			loading = new List<MonoBehaviour>();
			try
			{
				build();
			}
			finally
			{
				List<MonoBehaviour> built = loading;
				loading = null;
				foreach (MonoBehaviour mb in built)
					Activate(mb);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy)
					Messages.Call(mb, "OnLevelWasLoaded", Application.loadedLevel, false);
		}

		internal static void Register(GameObject go)
		{
			if (!roots.Contains(go))
				roots.Add(go);
		}

		internal static void Unroot(GameObject go)
		{
			roots.Remove(go);
		}

		public static IEnumerable<GameObject> Objects()
		{
			return roots.ToArray().SelectMany(r => r.SelfAndDescendants(true));
		}

		public static IEnumerable<GameObject> Roots { get { return roots; } }

		internal static IEnumerable<Component> FindComponents(Type type, bool includeInactive)
		{
			return Objects().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		// Builds an object as a scene or a view would hold it: components added, their serialized fields filled
		// (blank children for empty engine and widget fields), then activated, so that Awake sees a whole object.
		public static GameObject Build(string name, Transform parent, params Type[] componentTypes)
		{
			GameObject go = Make(name, parent, componentTypes);
			Fill(go);
			go.SetActive(true);
			return go;
		}

		internal static GameObject Make(string name, Transform parent, Type[] componentTypes)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Type type in componentTypes)
				go.AddComponent(type);
			return go;
		}

		internal static void Fill(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Cloner.FillChildren(c, c);
		}

		public static T Build<T>(string name) where T : Component
		{
			return Build(name, null, typeof(T)).GetComponent<T>();
		}

		internal static T AsTemplate<T>(Func<T> make)
		{
			templateDepth++;
			try
			{
				return make();
			}
			finally
			{
				templateDepth--;
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go.isTemplate)
				return;
			if (loading != null)
			{
				loading.Add(mb);
				return;
			}
			if (!behaviours.Contains(mb))
				behaviours.Add(mb);
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake", null, false);
			}
			if (mb.enabled && !mb.running && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.running = true;
				Messages.Call(mb, "OnEnable", null, false);
			}
		}

		internal static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.go.activeInHierarchy)
				mb.StopAllCoroutines();
			if (mb.running)
			{
				mb.running = false;
				Messages.Call(mb, "OnDisable", null, false);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (nowActive)
						Activate(mb);
					else
						Deactivate(mb);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, nowActive);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.destroyed = true;
				Transform parent = go.transform.parent;
				if (parent != null)
					parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
				// refuses to destroy a Transform component and logs an error.
				if (c is Transform)
					DestroyNow(c.gameObject);
				else
				{
					DestroyComponent(c);
					c.go.components.Remove(c);
				}
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				Deactivate(mb);
				if (mb.awoken)
					Messages.Call(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.target == mb);
			}
			c.destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Any(i => i.target == target && (method == null || i.method == method));
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.ToArray().Where(mb => mb.running && !mb.destroyed);
		}

		/// <summary>
		/// Each step advances time by the fixed FrameTime and calls FixedUpdate exactly once,
		/// unlike Unity, where frame lengths vary and FixedUpdate may run zero or several times a
		/// frame on its own timestep.
		/// </summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && mb.running)
				{
					mb.started = true;
					object routine = Messages.Call(mb, "Start", null, false);
					if (routine is System.Collections.IEnumerator e && mb.go.activeInHierarchy)
						mb.StartCoroutine(e);
				}
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.running)
					Messages.Call(mb, "FixedUpdate", null, false);
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.running)
					Messages.Call(mb, "Update", null, false);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				if (i.repeat > 0f)
					i.time += i.repeat;
				else
					invokes.Remove(i);
				if (!i.target.destroyed)
					Messages.Call(i.target, i.method, null, true);
			}
			StepCoroutines(false);
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.running)
					Messages.Call(mb, "LateUpdate", null, false);
			StepCoroutines(true);
			if (pendingScene != null)
				LoadScene(pendingScene);
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			FrameEnded?.Invoke();
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (co.endOfFrame == endOfFrame)
						co.Step();
		}

		public static void RunFor(float seconds)
		{
			float end = Time.time + seconds - FrameTime / 2f;
			do
				Step();
			while (Time.time < end && !QuitRequested);
		}

		public static void SendApplicationMessage(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy)
					Messages.Call(mb, message, value, false);
		}
	}
}
