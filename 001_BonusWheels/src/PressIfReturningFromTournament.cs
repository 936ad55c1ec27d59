/*
 * At start, clicks the attached button if returning from tournament mode, then clears the flag so
 * it happens once.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class PressIfReturningFromTournament : MonoBehaviour
{
	UIButton button;
	
	void Start()
	{
		button = gameObject.GetComponent<UIButton>();
		if( Game.wasPlayingTournamentMode )
		{
			button.gameObject.SendMessage("OnClick");
			Game.wasPlayingTournamentMode = false;
		}
	}
}
