/*
 * Registers with the default notification center on wake, then activates the assigned object
 * whenever player credits start counting up.
 */
using UnityEngine;

public class ActivateOnCreditsCountingUp : MonoBehaviour
{
	public GameObject gameObjectToActivate;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnPlayerCreditsCountingUp");
	}
	
	
	void OnPlayerCreditsCountingUp()
	{
		if(gameObjectToActivate)
		{
			NGUITools.SetActive(gameObjectToActivate, true);
		}
	}
}
