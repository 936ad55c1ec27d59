/*
 * On every enable, if the current game is listed, the object is set active to invert; unlisted
 * games leave it as it is.
 */
using UnityEngine;

public class HideBasedOnGame : MonoBehaviour
{
	public GlobalGameNames.GameNames[] GameNames;
	public bool invert = false;

	void OnEnable()
	{
		foreach (GlobalGameNames.GameNames gameName in GameNames)
		{
			if (gameName == SlotsApp.game)
			{
				NGUITools.SetActive(gameObject, invert);
			    break;
			}
		}
	}
}
