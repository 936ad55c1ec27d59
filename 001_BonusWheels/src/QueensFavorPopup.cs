/*
 * Shows and hides a popup object, playing its optional tween forward on Show and backward on
 * Close.
 */
using UnityEngine;

public class QueensFavorPopup : MonoBehaviour
{
	public TweenTransform tween;

	public void Show()
	{
		// Stops a hide still pending from Close.
		CancelInvoke ("TurnOff");
		TurnOn ();
		if (tween != null)
		{
			tween.Play (true);
		}
	}

	public void Close()
	{
		if (tween != null)
		{
			tween.Play (false);
			Invoke ("TurnOff", tween.duration + tween.delay);
		}
		else
		{
			TurnOff ();
		}
	}

	void TurnOn()
	{
		NGUITools.SetActive (gameObject, true);
	}

	void TurnOff()
	{
		NGUITools.SetActive (gameObject, false);
	}
}
