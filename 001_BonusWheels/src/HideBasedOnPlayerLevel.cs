/*
 * Hides at Start when the player's level lies outside the bounds; both bounds are exclusive, so
 * with the defaults level 1 hides and levels 2 to 9999 stay.
 */
using UnityEngine;

public class HideBasedOnPlayerLevel : MonoBehaviour
{
	public int hideIfBelowLevel = 2;
	public int hideIfAboveLevel = 9999;

	private bool ranOnce = false;

	// Use this for initialization
	void Start()
	{
		if (ranOnce)
		{
			return;
		}
		ranOnce = true;

		if (App.Player.level < hideIfBelowLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}

		if (App.Player.level > hideIfAboveLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}

	}
}
