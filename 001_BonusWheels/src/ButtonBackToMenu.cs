using UnityEngine;

// Leaves the machine for the lobby; after session losses in the recoup offer's range, the offer comes first and its
// close completes the leave.
public class ButtonBackToMenu : MonoBehaviour
{
	private bool leaving;

	void OnClick()
	{
		ButtonClick(gameObject);
	}

	public void ButtonClick(GameObject sender)
	{
		if (leaving)
		{
			return;
		}
		if (ConnectionlessPopupManager.GetWindow<RecoupYourLossesPopup>().ShowRecoupYourLossesPopup())
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "LeaveGameScene");
			return;
		}
		LeaveGameScene();
	}

	private void LeaveGameScene()
	{
		leaving = true;
		SLCWrapper.LoadLevel(GameSceneEnum.MAIN_MENU_SCENE_NAME);
	}
}
