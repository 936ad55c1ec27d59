using System;
using pririto.storage;

/// <summary>
/// The application's settings: its names, the game server, where machines' bundles download from, how the player
/// collects the bonus, and the keys of the outside services by name.
/// </summary>
public class ApplicationConfig
{
	public enum BonusCollectType
	{
		Login,
		BonusWheel
	}

	public readonly string gameName;
	public readonly string gamePathName;
	public readonly string game;
	public readonly string umbrellaGame;
	public readonly string ResourcesDataPath;
	public readonly BonusCollectType bonusCollectType;
	public readonly string facebook_app_id;
	public readonly string amplitudeApiKey;
	private readonly string serverUrl;
	private readonly string cdnUrl;
	private readonly JsonDictionary keys;

	public ApplicationConfig(JsonDictionary app)
	{
		gameName = app.getString("gameName");
		gamePathName = app.getString("gamePathName");
		game = app.getString("game");
		umbrellaGame = app.getString("umbrellaGame");
		ResourcesDataPath = app.getString("resourcesDataPath");
		bonusCollectType = (BonusCollectType)Enum.Parse(typeof(BonusCollectType), app.getString("bonusCollectType"));
		facebook_app_id = app.getString("facebookAppId");
		amplitudeApiKey = app.getString("amplitudeApiKey");
		serverUrl = app.getString("serverUrl");
		cdnUrl = app.getString("cdnUrl");
		keys = app.getJsonDictionary("keys") ?? new JsonDictionary();
	}

	public string GetServerURL()
	{
		return serverUrl;
	}

	public string GetCdnURL()
	{
		return cdnUrl;
	}

	/// <summary>
	/// The key or id of that name, or "" when the settings have none.
	/// </summary>
	public string Key(string name)
	{
		return keys.getString(name, string.Empty);
	}
}
