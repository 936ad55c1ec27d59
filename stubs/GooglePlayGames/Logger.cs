// Stand-in for the Google Play Games plugin: its logger.
using System;
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled;

		public static void d(string msg)
		{
			// Logs bare text, unlike the plugin's prefixed lines.
			if (DebugLogEnabled)
				Debug.Log(msg);
		}

		public static void w(string msg)
		{
			Debug.LogWarning(msg);
		}

		public static void e(string msg)
		{
			Debug.LogError(msg);
		}

		public static string describe(byte[] b)
		{
			return b == null ? "(null)" : "byte[" + b.Length + "]";
		}
	}
}
