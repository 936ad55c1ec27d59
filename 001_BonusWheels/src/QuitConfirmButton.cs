using UnityEngine;

// Asks the player to confirm quitting the game.
public class QuitConfirmButton : MonoBehaviour
{
	void OnClick()
	{
		ConnectionlessPopupManager.EnableWindow<QuitConfirmPopup>(1);
	}
}
