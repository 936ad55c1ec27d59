// The scenes as the lobby's code names them; the lobby (main menu) scene is loaded by MAIN_MENU_SCENE_NAME.
public static class GameSceneEnum
{
	public const Game.GameScenes MAIN_MENU = Game.GameScenes.lobby;
	public const string MAIN_MENU_SCENE_NAME = "Lobby";
}
