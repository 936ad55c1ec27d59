// Stand-in for the Unity engine: Time, Input, Screen and Application, fed by the frame loop and the host.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Time changes only through Reset and Advance, and Input only through Press, EndFrame and
	/// Clear, so a key pressed in one frame reads as up in the next. Unlike Unity,
	/// realtimeSinceStartup is frame time, OpenURL only records the link, and CaptureScreenshot
	/// only logs.
	/// </summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return time; } }

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			frameCount = 0;
		}

		internal static void Advance(float step)
		{
			deltaTime = step;
			time += step;
			frameCount++;
		}
	}

	public static class Input
	{
		static readonly HashSet<string> down = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase),
			held = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase), up = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKeyDown(string key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }

		public static void Press(string key)
		{
			down.Add(key);
			held.Add(key);
		}

		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(down);
			held.ExceptWith(down);
			down.Clear();
		}

		internal static void Clear()
		{
			down.Clear();
			held.Clear();
			up.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return System.AppContext.BaseDirectory; } }
		public static string persistentDataPath { get { return PlayerPrefs.Folder; } }
		public static readonly List<string> openedUrls = new List<string>();

		public static void LoadLevel(string name)
		{
			World.RequestScene(name);
		}

		public static void LoadLevel(int index)
		{
			World.RequestScene(World.SceneName(index));
		}

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			World.SendApplicationMessage("OnApplicationQuit", null);
			PlayerPrefs.Save();
			World.QuitRequested = true;
		}

		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("CaptureScreenshot " + filename);
		}
	}
}
