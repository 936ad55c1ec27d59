// Stand-in for the Unity engine: immediate-mode GUI (no screen to draw on), SystemInfo, LayerMask, RenderSettings, Android bridges (no Java VM), UnityEvent, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn: GUI and GUILayout calls are empty and Button always returns false, unlike
	/// Unity, where a button returns true when clicked.
	/// </summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin;

		public static void Box(Rect position, string text)
		{
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		/// <summary>
		/// The machine name is returned, where Unity gives a generated identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return ""; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["NGUI2D"] = 8, ["NGUI2D_Reels"] = 9, ["NGUI_Debug"] = 10 };

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace()
		{
			return Environment.StackTrace;
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className)
		{
		}

		/// <summary>
		/// No Java call is made: every call gives default(T).
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			// Only an AndroidJavaObject result is built, named by methodName; any other type gives
			// default(T).
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(methodName) : default(T);
		}
	}

	// Downloaded bundles kept by URL and version in the app's data folder (beside the PlayerPrefs), as the engine keeps them on disk.
	public static class Caching
	{
		static string Folder
		{
			get { return Path.Combine(PlayerPrefs.Folder, "Cache"); }
		}

		static string FilePath(string url, int version)
		{
			return Path.Combine(Folder, Uri.EscapeDataString(url) + "." + version);
		}

		internal static void Keep(string url, int version, byte[] bundle)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllBytes(FilePath(url, version), bundle);
		}

		internal static byte[] Load(string url, int version)
		{
			return IsVersionCached(url, version) ? File.ReadAllBytes(FilePath(url, version)) : null;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FilePath(url, version));
		}

		public static bool CleanCache()
		{
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>
		/// Only listeners added through AddListener run, where Unity also runs the persistent ones
		/// set up in the editor.
		/// </summary>
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
