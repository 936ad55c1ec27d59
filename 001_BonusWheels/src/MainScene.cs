// The main scenes of the app.
public static class MainScene
{
	public const Game.GameScenes mainMenu = Game.GameScenes.lobby;
}
