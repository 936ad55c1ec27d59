/*
 * Replays this object's UITweener each time the linked CountUpLabel raises an "OnCountUp" event.
 * The listener is added on enable and removed on disable, and Awake also registers with
 * NotificationCenter for "OnPlayerWin".
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class PlayTweenOnCountUp : MonoBehaviour
{
	#region Unity
	
	private UITweener tweener;
	public CountUpLabel countUpLabel;

	void Awake()
	{
		tweener = gameObject.GetComponent<UITweener>();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
	}

	void OnEnable()
	{
		gameObject.AddEventListener("OnCountUp", countUpLabel.gameObject, OnCountUp);
	}

	void OnDisable()
	{
		if (countUpLabel && countUpLabel.gameObject)
		{
			gameObject.RemoveEventListener("OnCountUp", countUpLabel.gameObject, OnCountUp);
		}
	}

	void OnCountUp (IEventObject e)
	{
		if (tweener)
		{
			// Resetting before Play restarts the tween from its start on each count-up instead of
			// continuing from where it stopped.
			tweener.Reset();
			tweener.Play(true);
		}
	}

	#endregion
}
