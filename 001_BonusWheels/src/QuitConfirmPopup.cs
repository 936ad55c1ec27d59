using UnityEngine;

// Asks whether to quit the game: the quit button quits as a QuitGameButton does, cancel closes the window.
public class QuitConfirmPopup : MonoBehaviour
{
	public GameObject quitButton;
	public GameObject cancelButton;

	void Awake()
	{
		if (quitButton.GetComponent<QuitGameButton>() == null)
		{
			quitButton.AddComponent<QuitGameButton>();
		}
		UIEventListener.Get(cancelButton).onClick += go => NGUITools.SetActive(gameObject, false);
	}
}
