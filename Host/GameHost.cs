/*
 * Runs the game from the console. Start resets the world, starts local game and bundle servers on
 * the ports from the settings' server and CDN addresses, registers the scenes and loads the first
 * one. Main then reads one command per line and prints any non-empty answer until quit or end of
 * input. click sends press, release and click messages to an active object found by name or path
 * ending, key presses a key, wait runs the world for some seconds, and screen lists the text of
 * each enabled IScreenText, indented by depth.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	// Does the engine's part: builds the scenes, runs frames, and turns a player's typed commands into taps,
	// key presses and waits; `screen` stands for the renderer.
	public static class GameHost
	{
		public static void Start()
		{
			World.Reset();
			string settings = Resources.Load<TextAsset>(App.SETTINGS_PATH).text;
			// Only the port is taken from each URL, and the host part goes unused.
			GameServer.Server.Start(new Uri(new Configuration(settings).appConfig.GetServerURL()).Port);
			BundleServer.Server.Start(new Uri(new Configuration(settings).appConfig.GetCdnURL()).Port, Resources.Root + "/bundles");
			Scenes.Register();
			World.LoadScene(Scenes.First);
			World.Step();
		}

		public static string Execute(string line)
		{
			// Splits at the first space only, so "click a b" looks for an object named "a b".
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "":
					return "";
				case "click":
					return Click(arg);
				case "wait":
					float seconds;
					// Parsed with the invariant culture, so "0.5" works under every system locale
					// and "0,5" is rejected.
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						return "wait needs a number of seconds";
					World.RunFor(seconds);
					return "";
				case "key":
					Input.Press(arg);
					World.Step();
					return "";
				case "screen":
					return Screen();
				case "quit":
					Application.Quit();
					return "";
				default:
					return "unknown command: " + parts[0] + " (click NAME, wait SECONDS, key NAME, screen, quit)";
			}
		}

		static string Click(string name)
		{
			// The first active match in World.Objects() order wins. A name holding slashes, such
			// as "Panel/Button", matches any object whose full path ends with it.
			GameObject target = World.Objects().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Path(g).EndsWith("/" + name)));
			if (target == null)
				return "nothing named " + name + " on screen";
			// Press down, then press up, then click, each sent to every component on the target
			// that has the method, with none required.
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			World.Step();
			return "";
		}

		static string Path(GameObject g)
		{
			return g.transform.parent == null ? "/" + g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
		}

		public static string Screen()
		{
			var text = new StringBuilder();
			foreach (GameObject root in World.Roots.ToArray())
				Render(root, 0, text);
			return text.Length == 0 ? "(nothing on screen)" : text.ToString().TrimEnd('\n');
		}

		static void Render(GameObject g, int depth, StringBuilder text)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (IScreenText shown in g.GetComponents<IScreenText>())
				if ((!(shown is Behaviour b) || b.enabled) && shown.ScreenText != null)
					text.Append(new string(' ', depth * 2)).Append(g.name).Append(": ").Append(shown.ScreenText).Append('\n');
			foreach (Transform child in g.transform)
				Render(child.gameObject, depth + 1, text);
		}
	}

	static class Program
	{
		static void Main()
		{
			GameHost.Start();
			string line;
			while (!World.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = GameHost.Execute(line);
				if (output.Length > 0)
					Console.WriteLine(output);
			}
			// Input that ends without "quit" still quits the application.
			if (!World.QuitRequested)
				Application.Quit();
		}
	}
}
