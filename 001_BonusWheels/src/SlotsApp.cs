using System;
using pririto.data;

/// <summary>
/// The slot titles' application: the App, with the title's game and umbrella game read from the settings.
/// </summary>
public class SlotsApp : App
{
	public static GlobalGameNames.GameNames game;
	public static UmbrellaGames.GameNames umbrellaGame;

	public static string GamePathName
	{
		get { return Configuration.appConfig.gamePathName; }
	}

	public static Storage Data
	{
		get { return Storage; }
	}

	public static Configuration getConfig()
	{
		return Configuration;
	}

	protected override void LoadConfiguration()
	{
		base.LoadConfiguration();
		game = (GlobalGameNames.GameNames)Enum.Parse(typeof(GlobalGameNames.GameNames), Configuration.appConfig.game);
		umbrellaGame = (UmbrellaGames.GameNames)Enum.Parse(typeof(UmbrellaGames.GameNames), Configuration.appConfig.umbrellaGame);
	}
}
