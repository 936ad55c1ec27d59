/*
 * Shows a promo popup for each active game event once per session. It starts only after both the
 * events are loaded and the machines are created, whichever comes last. Events are walked in list
 * order through eventCounter. Events whose machine is locked or missing, or whose end time has
 * passed, are skipped, and closing a popup advances to the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EventsController : MonoBehaviour
{
	private List<GameEvent> 	currActiveEvents;
	private int					eventCounter;
	private static bool 		shownThisSession = false;
	private bool				machinesReady = false;
	private static EventsController _instance;

	public static void SimulateStart(bool forceShow = false)
	{
		if(_instance == null)
		{
			Debug.LogWarning("CS:::null");
			return;
		}

		if(forceShow)
		{
			shownThisSession = false;
		}
		// Replays the start 3 seconds later; forceShow clears the session flag so popups can
		// appear again.
		_instance.Invoke("OnMachinesCreated",3);
	}

	void Awake()
	{
		_instance = this;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEventsLoaded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEventsPromoPopupClose");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
	}

	private void OnEventsLoaded()
	{
		currActiveEvents = GameEventsManager.Instance.getActiveEvents();

		StartShowingEvents();
	}

	private void StartShowingEvents()
	{
		if (shownThisSession || !machinesReady) return;

		eventCounter = 0;

		ShowNextEvent();
	}

	private void ShowNextEvent()
	{
		if (currActiveEvents == null) return;

		if (eventCounter >= currActiveEvents.Count) return;

		GameEvent gEvent = currActiveEvents[eventCounter];
		eventCounter++;

		if (!MachineUnlocked(gEvent))
		{
			ShowNextEvent();
			return;
		}

		ShowPopup(gEvent);
	}

	private bool MachineUnlocked(GameEvent gEvent)
	{
		// Event types other than the two mapped below keep this default key.
		string machineKey = "machinen";

		switch (gEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				machineKey = "CasinoRoyale";
				break;

			case GameEvent.Type.BigWins:
				machineKey = "DollaBillz";
				break;
		}

		LevelDefinition levelDefinition = LevelManager.getLevelDefinition(machineKey);

		if (null == levelDefinition)
		{
			Debug.LogError("No LevelDef found for " + machineKey + " (Events check - ask Morgan)");
			return false;
		}

		// A machine counts as unlocked only if its level definition exists, the player has reached
		// its unlock level and the machine state manager holds it.
		if (App.Player.level < levelDefinition.unlockLevel)
		{
			return false;
		}

		if (MachineStateManager_03.Instance == null || !MachineStateManager_03.Instance.MachineExists(machineKey))
		{
			return false;
		}

		return true;
	}

	private void OnMachinesCreated()
	{
		machinesReady = true;

		StartShowingEvents();
	}

	private void ShowPopup(GameEvent currEvent)
	{
		if (currEvent.timeEnd.Subtract(DateTime.Now).TotalSeconds < 0)
		{
			ShowNextEvent();
			return;
		}

		EventsAtlasLoader.Instance.ChangeAtlas(currEvent.type);

		StartCoroutine(DeferredShowWindow(currEvent));

		// Once set, a later StartShowingEvents does nothing. ShowNextEvent does not check this
		// flag, so the chain still continues on popup close.
		shownThisSession = true;
	}

	private IEnumerator DeferredShowWindow(GameEvent currEvent)
	{
		// Waits 0.2 s after the atlas swap before opening the window.
		yield return new WaitForSeconds(0.2f);
		ConnectionlessPopupManager.GetWindow<EventsPromoPopup>().ShowPopup(currEvent);
	}

	private void OnEventsPromoPopupClose(Notification n)
	{
		ShowNextEvent();
	}
}
