using System;
using System.Collections.Generic;
using System.Linq;
using pririto.data;
using pririto.net;
using UnityEngine;

/// <summary>
/// The application, on the scene's App object. It reads the settings, creates the tracker, the stored data, the
/// game server's requester and the player, then one of each app component; once the scene has started it asks the
/// game server for the player's data and the knobs and hands the answer to the player, the stored data and the
/// components ("OnDataReady" is posted after each update). Resuming the app asks again; pausing saves the player.
/// </summary>
public class App : MonoBehaviour
{
	public const string SETTINGS_PATH = "settings/app";
	public const string KNOBS_URL = "/api/knobs";

	public static Player Player;
	public static Configuration Configuration;
	public static Tracker Tracker;
	public static JsonApiRequester ApiRequester;
	public static Storage Storage;
	public static InAppPurchasesManager Purchases;

	private static App instance;
	private static readonly List<AppComponent> components = new List<AppComponent>();
	private static bool initialServerUpdateDone;

	protected virtual void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		LoadConfiguration();
		Tracker = new Tracker();
		Storage = new Storage();
		ApiRequester = new JsonApiRequester(Configuration.appConfig.GetServerURL(), false);
		Player = new Player();
		Player.Initialize();
		Purchases = new InAppPurchasesManager();

		// One of each component class that no other component class extends: a title's own component replaces the
		// general one it extends.
		components.Clear();
		initialServerUpdateDone = false;
		Type[] types = typeof(AppComponent).Assembly.GetTypes();
		foreach (Type type in types.Where(t => typeof(AppComponent).IsAssignableFrom(t) && !t.IsAbstract && !types.Any(s => s.BaseType == t)).OrderBy(t => t.Name))
		{
			components.Add((AppComponent)Activator.CreateInstance(type, Configuration.appConfig.gameName, gameObject.name));
		}
		foreach (AppComponent component in components)
		{
			component.onStartApp();
		}
	}

	protected virtual void LoadConfiguration()
	{
		Configuration = new Configuration(Resources.Load<TextAsset>(SETTINGS_PATH).text);
	}

	void Start()
	{
		if (instance != this)
		{
			return;
		}
		foreach (AppComponent component in components.Where(c => c.RunInMainThread))
		{
			component.initializeOnMainThread();
		}
		RequestServerUpdate();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		foreach (AppComponent component in components)
		{
			component.onApplicationPause(pauseStatus);
		}
		if (pauseStatus)
		{
			Player.SaveState();
		}
		else
		{
			RequestServerUpdate();
		}
	}

	void OnApplicationQuit()
	{
		Player.SaveState();
	}

	/// <summary>
	/// The running component of that class (or of a class extending it), or null.
	/// </summary>
	public static new AppComponent GetComponent(Type type)
	{
		return components.FirstOrDefault(type.IsInstanceOfType);
	}

	private void RequestServerUpdate()
	{
		Dictionary<string, object> data = Player.Encode();
		data["device"] = Player.GetDeviceProperties();
		ApiRequester.DoPost(ServerHandler.PLAYER_DATA_URL, data, OnPlayerData);
	}

	private void OnPlayerData(string method, Dictionary<string, object> data)
	{
		if (data != null)
		{
			Player.UpdateData(data);
		}
		ApiRequester.DoGet(KNOBS_URL, OnKnobs);
	}

	private void OnKnobs(string method, Dictionary<string, object> data)
	{
		if (data != null)
		{
			Storage.UpdateKnobs(data);
		}
		bool initial = !initialServerUpdateDone;
		initialServerUpdateDone = true;
		foreach (AppComponent component in components)
		{
			if (initial)
			{
				component.onInitialServerUpdate();
			}
			else
			{
				component.onServerUpdate();
			}
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDataReady");
	}
}
