/*
 * Shows the current event's lobby popup. On enable it activates the plate group matching the event
 * type, swaps to that type's atlas and fills the plates with the event's rewards. Every 30 frames
 * it refreshes a countdown to the event's end. Closing or deactivating hides the active plate
 * group.
 */
using UnityEngine;
using System;

public class EventsLobbyPopup : MonoBehaviour
{
	[SerializeField]
	private UILabel 		timerLabel;
	
	[SerializeField]
	private GamePlatesManager[]	gpManager;
	
	private int 			currentFrame;
	private int 			frameSkipper = 30;
	private int 			currentEventPopupContent = -1;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "CloseLobbyPopup");
	}	
	
	void OnEnable()
	{
		ResetDisplay();
	}
	
	void Update()
	{			
		currentFrame++;
		// The counter resets on each refresh, so the label updates once every frameSkipper frames.
		if(currentFrame % frameSkipper == 0)
		{
			UpdateLabel();			
			currentFrame = 0;
		}		
	}
	
	private void SetupGamePlates(GamePlatesManager gpm)
	{
		var isLast = false;

		for(int i = 0; i < gpm.gamePlates.Length; i++)
		{
			isLast = i == gpm.gamePlates.Length-1;
			// Plate i shows reward i, so rewards needs at least as many entries as there are
			// plates. The last plate is flagged except in BigWins events.
			gpm.gamePlates[i].Setup(SlotsEngine.Instance.currentGameEvent.rewards[i], SlotsEngine.Instance.currentGameEvent.type != GameEvent.Type.BigWins ? isLast : false, SlotsEngine.Instance.currentGameEvent.type);					
		}
	}

	private void UpdateLabel()
	{
		TimeSpan timeRemaining = SlotsEngine.Instance.currentGameEvent.timeEnd.Subtract(System.DateTime.Now);
		
		if(timeRemaining.TotalSeconds > 0)
		{
			// Shows days, hours, minutes and seconds as two digits each: 1 day 2 h 3 min 4 s gives
			// 01:02:03:04.
			timerLabel.text = Localization.Localize("limited_time_upper", "LIMITED TIME") + "\n" + 
				timeRemaining.Days.ToString("00") + ":" + 
					timeRemaining.Hours.ToString("00") + ":" + 
					timeRemaining.Minutes.ToString("00") + ":" + 
					timeRemaining.Seconds.ToString("00");
		}
		else
		{
			timerLabel.text = Localization.Localize("event_ended_lower", "Event Ended").ToUpper();
			
			// Posted on every refresh while the event stays ended, once every 30 frames.
			NotificationCenter.DefaultCenter.PostNotification(this, "PostEventsExecution");
		}
	}
	
	private void OpenRules()
	{		
		ConnectionlessPopupManager.EnableWindow<EventsRulesPopup>(128);
	}
	
	private void OpenWinners()
	{
		ConnectionlessPopupManager.EnableWindow<EventsWinnersPopup>(128);
	}
	
	public void ResetDisplay()
	{
		for( int i = 0; i < gpManager.Length; i++ )
		{
			if(SlotsEngine.Instance.currentGameEvent.type == gpManager[i].eventType)
			{
				EventsAtlasLoader.Instance.ChangeAtlas(gpManager[i].eventType);

				gpManager[i].gameObject.SetActive(true);
				
				SetupGamePlates(gpManager[i]);
				
				currentEventPopupContent = i;
				break;
			}
		}
		
		UpdateLabel();
	}
	
	private void CloseLobbyPopup()
	{
		// -1 means no plate group is active, as after a close or before any type matched.
		if(currentEventPopupContent >= 0)
		{
			gpManager[currentEventPopupContent].gameObject.SetActive(false);
			
			currentEventPopupContent = -1;
		}
		
		gameObject.SetActive(false);
	}
	
	public void DeactivateGameEvent()
	{
		if(currentEventPopupContent >= 0)
		{
			gpManager[currentEventPopupContent].gameObject.SetActive(false);
			
			currentEventPopupContent = -1;
		}
		
		SlotsEngine.Instance.DeactivateGameEvent();
	}	
}
