using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	// The scenes that the game loads by name. Each holds the objects of the plain view files in
	// Resources/scenes/<scene>/ and Resources/scenes/Shared/, built with the real classes, in file name order.
	public static class Scenes
	{
		public const string First = GameSceneEnum.MAIN_MENU_SCENE_NAME;
		public const string Game = "SlotsGame";
		// The same scene as the debug tools name it: the settings' gamePathName and "_Game".
		public const string GameByPath = "BonusWheels_Game";

		public static void Register()
		{
			foreach (string scene in new[] { First, Game })
				World.RegisterScene(scene, () => Build(scene));
			World.RegisterScene(GameByPath, () => Build(Game));
		}

		static void Build(string scene)
		{
			foreach (string path in new[] { "Shared", scene }.SelectMany(Views).OrderBy(Path.GetFileName))
			{
				GameObject view = Resources.Load<GameObject>(path);
				Object.Instantiate(view).name = view.name;
			}
		}

		static string[] Views(string folder)
		{
			return Directory.GetFiles(Path.Combine(Resources.Root, "scenes", folder), "*.view")
				.Select(f => "scenes/" + folder + "/" + Path.GetFileNameWithoutExtension(f)).ToArray();
		}
	}
}
