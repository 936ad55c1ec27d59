/*
 * Drives unattended auto-play. The static playing flag and counters persist across scene loads, so
 * Awake in a newly loaded scene restarts the cycle while playing is still set. Init picks a random
 * spin budget, subscribes to spin and mini-game notifications, shows the info panel and schedules
 * SpinAgain by name after half a second. updateInfoLabel writes totals, managed memory and uptime
 * to the label and the log.
 */
using UnityEngine;
using System;

//sample script for using auto-spinning modes


public class AutoPlaySelf : MonoBehaviour {
public static bool		playing = false;
	
	public static int		spinsPlayed;
	public static int		stairwaysPlayed;
	public static int		levelsPlayed;
	
	public UIPanel infoPanel;
	public UILabel infoLabel;
	public UIButton backButtonForLevelChange;
	
	public int spinsLeft = 500;
	public int spinsMin = 5;
	public int spinsMax = 15;
	
	public string GameSceneName = "Bible_Game";
	public string MainMenuSceneName = "Bible_MainMenu";
	
	// Use this for initialization
	public void Awake () 
	{
		if ( infoPanel )
		{	
			NGUITools.SetActive( infoPanel.gameObject, false );
		}
		if ( playing )
		{
			Init();
		}
	}
	public void Init()
	{
		print( "Auto Play" );
		playing = true;
		// Integer Random.Range excludes the maximum, so with the defaults the budget is 5 to 14
		// spins.
		spinsLeft = UnityEngine.Random.Range( spinsMin, spinsMax );
		updateInfoLabel();
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnMiniGameComplete" );
		if ( infoPanel )
		{	
			NGUITools.SetActive( infoPanel.gameObject, true );
		}
		Invoke( "SpinAgain", 0.5f );
	}
	
	public void Play()
	{
		playing = true;
		Init();
	}
	
	public void Stop()
	{
		// Only the flag and the panel are reset here; the observers added in Init stay registered.
		playing = false;
		if ( infoPanel )
		{	
			NGUITools.SetActive( infoPanel.gameObject, false );
		}
	}
	
	public void SpinAgain()
	{
		if ( !playing )
			return;
		if ( SlotsEngine.Instance.IsIdle() )
			SlotsEngine.Instance.PlayerPressSpinButton();
		else
			Invoke( "SpinAgain", 0.5f );
	}
	
	public void OnSpinStarted( Notification notification )
	{
		spinsPlayed++;
		spinsLeft--;
		updateInfoLabel();
	}
	
	public void OnSpinEnded( Notification notification )
	{
		if ( playing && spinsLeft > 0 )
			Invoke( "SpinAgain", 0.5f );
		else if ( playing )
			backButtonForLevelChange.SendMessage( "OnClick" );
	}
	
	public void OnMiniGameComplete( Notification notification )
	{
		stairwaysPlayed++;
		updateInfoLabel();
	}
	
	public void updateInfoLabel()
	{
		TimeSpan timespan = TimeSpan.FromSeconds( Time.realtimeSinceStartup );
		// Hours include whole days because TotalHours counts them; for example, 90000 seconds
		// shows 25:00:00.
		string upTime = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
		string buildingString = "";
		
		if ( infoLabel )
		{	
			buildingString =	"Total Spins: " +
								spinsPlayed.ToString("#,##0") +
								"\nTotal Stairways: " +
								stairwaysPlayed.ToString("#,##0") +
								"\nTotal Level Loads: " +
								levelsPlayed.ToString("#,##0") +
								" (next in " + spinsLeft + " spins)" +
								"\nMem: " + GC.GetTotalMemory(false).ToString("#,##0") +
								"\nUptime: " + upTime;
			infoLabel.text = buildingString;
			Debug.Log( buildingString );
		}
	}
}
