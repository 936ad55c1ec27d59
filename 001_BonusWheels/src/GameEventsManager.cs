/*
 * Keeps the event list for the whole run. Start builds it from definitions cached in PlayerPrefs,
 * and each successful server answer after OnMachinesCreated replaces it; every rebuild re-applies
 * saved progress by event id. OnLevelWasLoaded hands an event machine's active event to
 * SlotsEngine, and it stores progress when a scene loads while the engine still holds an event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;

// The game events: their definitions come from the server (and are cached for the next start), each event's
// progress is kept on the device; the lobby asks the server again whenever its machines are created. An event mode
// button opens its event's machine, which plays the event with the machine's event panel while the event runs.
public class GameEventsManager : MonoSingleton<GameEventsManager>
{
	public const string EventsUrl = "/api/game_events";
	public const string OnEventsLoaded = "OnEventsLoaded";
	private const string KEY_DEFINITIONS = "GameEventsDefinitions";
	private const string KEY_PROGRESS = "GameEventsData";

	private readonly List<GameEvent> events = new List<GameEvent>();

	void Awake()
	{
		CacheInstance();
		// A second instance destroys itself before registering observers, so each notification is
		// handled only once.
		if (_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.AddObserver(this, "EventButtonTrigger");
	}

	void Start()
	{
		// An empty cache parses as an empty list, which gives no events until the server answers.
		LoadDefinitions(Json.Deserialize(PlayerPrefs.GetString(KEY_DEFINITIONS, "[]")) as IList);
	}

	private void OnMachinesCreated()
	{
		if (App.ApiRequester != null)
		{
			App.ApiRequester.DoGet(EventsUrl, OnEventsResponse);
		}
	}

	private void OnEventsResponse(string method, Dictionary<string, object> data)
	{
		// Any answer that is not a success carrying an events list leaves both the events and the
		// cache unchanged.
		if (data == null || !data.ContainsKey("success") || !(bool)data["success"] || !(data.ContainsKey("events") && data["events"] is IList))
		{
			return;
		}
		PlayerPrefs.SetString(KEY_DEFINITIONS, Json.Serialize(data["events"]));
		LoadDefinitions((IList)data["events"]);
		if (MonoSingleton<MachineStateManager_03>.Exists)
		{
			MachineStateManager_03.Instance.OnCheckMachineButtonStates();
		}
	}

	private void LoadDefinitions(IList definitions)
	{
		if (definitions == null)
		{
			return;
		}
		// Saved progress is read before the list is cleared; a null parse result becomes an empty
		// dictionary.
		JsonDictionary progress = new JsonDictionary((IDictionary)(Json.Deserialize(PlayerPrefs.GetString(KEY_PROGRESS, "{}")) ?? new Dictionary<string, object>()));
		// Rebuilding discards the old objects, so progress not written by storeData beforehand is
		// replaced by the saved state.
		events.Clear();
		foreach (object definition in definitions)
		{
			GameEvent gameEvent = new GameEvent(new JsonDictionary((IDictionary)definition));
			if (progress.Contains(gameEvent.id))
			{
				gameEvent.LoadState(progress.getJsonDictionary(gameEvent.id));
			}
			events.Add(gameEvent);
		}
		// This is posted after every rebuild, including the one from the cache at start.
		NotificationCenter.DefaultCenter.PostNotification(this, OnEventsLoaded);
	}

	private void EventButtonTrigger(Notification n)
	{
		// The notification must carry a boxed GameEvent.Type under modeButton; any other value
		// makes the unboxing cast throw.
		GameEvent.Type type = (GameEvent.Type)n.data["modeButton"];
		LevelDefinition level = Array.Find(LevelManager.Instance.levels, l => l.isGameEvent && l.gameEventType == type);
		// The machine opens only while an event of that type is active.
		if (level != null && getEvent(type) != null && MonoSingleton<MachineStateManager_03>.Exists)
		{
			MachineStateManager_03.Instance.ClickAMachine(level.levelName);
		}
	}

	public List<GameEvent> getActiveEvents()
	{
		return events.FindAll(e => e.IsActive);
	}

	public GameEvent getEvent(GameEvent.Type type)
	{
		return events.Find(e => e.type == type && e.IsActive);
	}

	public void storeData()
	{
		Dictionary<string, object> progress = new Dictionary<string, object>();
		foreach (GameEvent gameEvent in events)
		{
			progress[gameEvent.id] = gameEvent.SaveState();
		}
		PlayerPrefs.SetString(KEY_PROGRESS, Json.Serialize(progress));
	}

	void OnLevelWasLoaded()
	{
		LevelDefinition level = Game.currentScene == Game.GameScenes.game ? LevelManager.CurrentLevel : null;
		GameEvent gameEvent = level != null && level.isGameEvent ? getEvent(level.gameEventType) : null;
		if (gameEvent != null)
		{
			SlotsEngine.Instance.ActivateGameEvent(gameEvent);
			Instantiate(Resources.Load<GameObject>("prefabs/Events/" + level.levelName));
			// once the scene's objects have started and listen
			Invoke("EnableEventUI", 0f);
		}
		else if (MonoSingleton<SlotsEngine>.Exists && SlotsEngine.Instance.currentGameEvent != null)
		{
			// Progress is saved before the event is removed from the engine.
			storeData();
			SlotsEngine.Instance.DeactivateGameEvent();
		}
	}

	private void EnableEventUI()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnGameEventUIEnabled");
	}
}
