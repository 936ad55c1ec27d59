/*
 * Shows a game event's promo window with a countdown to its end, refreshed about once a second
 * from Update. ShowPopup must run first, since the timer label stays unchanged until gameEvent is
 * set. Both the play and close buttons run OnClose, which hides the window and posts
 * OnEventsPromoPopupClose.
 */
using UnityEngine;
using System;

// Announces a running game event: its time left and the event's mode button, which opens the event's machine.
// Closing it lets the events controller announce the next event.
public class EventsPromoPopup : MonoBehaviour
{
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private UISprite eventSprite;
	[SerializeField] private GameObject playButton;
	[SerializeField] private GameObject closeButton;

	private GameEvent gameEvent;
	private float refresh;

	void Awake()
	{
		UIEventListener.Get(playButton).onClick += OnClose;
		UIEventListener.Get(closeButton).onClick += OnClose;
	}

	public void ShowPopup(GameEvent currEvent)
	{
		gameEvent = currEvent;
		// The sprite name is built from the event type's name, so a BigWins event uses
		// "Event_BigWins_Promo".
		eventSprite.spriteName = "Event_" + currEvent.type + "_Promo";
		playButton.GetComponent<EventsModeButton>().SetupButton((int)currEvent.type);
		UpdateTimer();
		OtherWindowsManager.Instance.ShowWindow(gameObject, 128);
	}

	void Update()
	{
		refresh -= Time.deltaTime;
		if (refresh <= 0)
		{
			UpdateTimer();
		}
	}

	private void UpdateTimer()
	{
		// The one-second countdown restarts before the null check, so a missing event is only
		// rechecked once a second rather than every frame.
		refresh = 1f;
		if (gameEvent == null)
		{
			return;
		}
		// Days, hours, minutes and seconds each take two digits, so 1 day 3 h 5 min 9 s shows
		// "01:03:05:09"; once the local end time has passed, the localized ended text shows in
		// upper case.
		TimeSpan left = gameEvent.timeEnd.Subtract(DateTime.Now);
		timerLabel.text = left.TotalSeconds > 0
			? string.Format("{0:00}:{1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds)
			: Localization.Localize("event_ended_lower", "Event Ended").ToUpper();
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnEventsPromoPopupClose");
	}
}
