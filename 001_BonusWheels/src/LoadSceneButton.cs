using UnityEngine;

// Loads the scene it names (the lobby unless set otherwise).
public class LoadSceneButton : MonoBehaviour
{
	public string sceneName = GameSceneEnum.MAIN_MENU_SCENE_NAME;

	void OnClick()
	{
		SLCWrapper.LoadLevel(sceneName);
	}
}
