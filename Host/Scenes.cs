using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	// The scenes that the game loads by name. Each holds the objects of the plain view files in
	// Resources/scenes/<scene>/, built with the real classes, in file name order.
	public static class Scenes
	{
		public const string First = GameSceneEnum.MAIN_MENU_SCENE_NAME;
		public const string Game = "SlotsGame";

		public static void Register()
		{
			foreach (string scene in new[] { First, Game })
				World.RegisterScene(scene, () => Build(scene));
		}

		static void Build(string scene)
		{
			string folder = Path.Combine(Resources.Root, "scenes", scene);
			foreach (string file in Directory.GetFiles(folder, "*.view").OrderBy(f => f))
			{
				GameObject view = Resources.Load<GameObject>("scenes/" + scene + "/" + Path.GetFileNameWithoutExtension(file));
				Object.Instantiate(view).name = view.name;
			}
		}
	}
}
