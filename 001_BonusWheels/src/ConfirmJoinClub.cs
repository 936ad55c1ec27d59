using UnityEngine;

// Asks the player to confirm joining a club; yes asks the server to place the player in one.
public class ConfirmJoinClub : MonoBehaviour
{
	[SerializeField] private GameObject yesButton;
	[SerializeField] private GameObject noButton;

	void Awake()
	{
		UIEventListener.Get(yesButton).onClick += OnYes;
		UIEventListener.Get(noButton).onClick += OnClose;
	}

	private void OnYes(GameObject sender)
	{
		ClubManager.Instance.Join();
		OnClose(sender);
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
