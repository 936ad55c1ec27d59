/*
 * On click, saves player state, calls session tracking, then quits the application.
 */
using UnityEngine;
public class QuitGameButton : MonoBehaviour
{
	public void OnClick()
	{
		OnQuitGamePressed();
	}
	
	public void OnQuitGamePressed()
	{
		App.Player.SaveState();
		TrackingComponent.TrackSession(true, true);
		Application.Quit();
	}
}
