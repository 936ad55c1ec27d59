using UnityEngine;

// Leaves the machine for the lobby.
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
		leaving = true;
		SLCWrapper.LoadLevel(GameSceneEnum.MAIN_MENU_SCENE_NAME);
	}
}
