using System;
using UnityEngine;

// Which of the game's scenes is loaded: the scene of that name, and a machine's own scene counts as the game scene.
public static class GameLevelLoadLogic
{
	public static class GameScene
	{
		public const Game.GameScenes Lobby = Game.GameScenes.lobby;
	}

	public static Game.GameScenes GetCurrentLoadedScene()
	{
		Game.GameScenes scene;
		if (Enum.TryParse(Application.loadedLevelName, true, out scene))
		{
			return scene;
		}
		return Game.GameScenes.game;
	}
}
