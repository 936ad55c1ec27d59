// Scene ids compared with GameLevelLoadLogic.GetCurrentLoadedScene().
public static class eAvailableSceneIDs
{
	public const Game.GameScenes LOBBY = Game.GameScenes.lobby;
}
