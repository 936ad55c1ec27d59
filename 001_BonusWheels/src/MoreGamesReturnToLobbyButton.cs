using UnityEngine;

// Closes the more-games screen it sits in (its camera operator), showing the lobby again.
public class MoreGamesReturnToLobbyButton : MonoBehaviour
{
	void OnClick()
	{
		CameraOperator screen = NGUITools.FindInParents<CameraOperator>(gameObject);
		if (screen != null)
		{
			screen.TurnOff();
		}
	}
}
