/*
 * Shows or hides its object, as activeWhenEventActive says, when the game event UI notification
 * arrives.
 */
using UnityEngine;

public class ToggleBasedOnGameEvent : MonoBehaviour 
{
	[SerializeField] bool activeWhenEventActive;
	
	void Start ()
	{	
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGameEventUIEnabled");	
	}
	
	void OnGameEventUIEnabled (Notification n)
	{
		NGUITools.SetActive(gameObject, activeWhenEventActive);
	}
}
