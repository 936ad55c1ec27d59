using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	// The scenes that the game loads by name, each built with the real classes that its scene file would hold.
	public static class Scenes
	{
		public const string First = "Start";
		public const string Game = "SlotsGame";

		public static void Register()
		{
			World.RegisterScene(First, BuildStart);
			World.RegisterScene(Game, BuildGame);
		}

		static void BuildStart()
		{
			GameObject camera = World.Build("Main Camera", null, typeof(Camera), typeof(EnableCameraOnLevelWasLoaded));
			camera.tag = "MainCamera";
			Object.DontDestroyOnLoad(camera);
		}

		static void BuildGame()
		{
			World.Build("CoinStackGlow", null, typeof(Coin3DGlowEffect));
		}
	}
}
