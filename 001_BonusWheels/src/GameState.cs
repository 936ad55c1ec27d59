// The game's states by the scene that shows them.
public static class GameState
{
	public const Game.GameScenes Lobby = Game.GameScenes.lobby;
}
