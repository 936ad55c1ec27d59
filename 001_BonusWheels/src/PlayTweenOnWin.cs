/*
 * Restarts the required tweener from its beginning each time an OnPlayerWin notification is
 * posted.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class PlayTweenOnWin : MonoBehaviour
{
	UITweener tweener;
	
	void Awake ()
	{
		tweener = gameObject.GetComponent<UITweener>();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
	}
	
	
	void OnPlayerWin ()
	{
		if (tweener)
		{
			tweener.Reset();
			tweener.Play();
		}
	}	
}
