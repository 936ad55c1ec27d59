using System.Collections;
using UnityEngine;

// Tells the player that the connection failed; the answer (1 retry, 0 cancel) is posted as "OnNoConnectionPopupEvent"
// with the origin it was shown for.
public class NoConnectionPopup : MonoBehaviour
{
	public UILabel messageLabel;
	public GameObject retryButton;
	public GameObject cancelButton;

	private string origin = string.Empty;

	public static void ShowPopup(string origin, string message)
	{
		NoConnectionPopup popup = ConnectionlessPopupManager.EnableWindow<NoConnectionPopup>();
		if (popup == null)
		{
			return;
		}
		popup.origin = origin;
		popup.messageLabel.text = string.IsNullOrEmpty(message) ? Localization.Localize("no_internet", "No Internet Connection") : message;
	}

	void Awake()
	{
		UIEventListener.Get(retryButton).onClick += go => Answer(1);
		UIEventListener.Get(cancelButton).onClick += go => Answer(0);
	}

	private void Answer(int button)
	{
		NGUITools.SetActive(gameObject, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnNoConnectionPopupEvent", new Hashtable { { "origin", origin }, { "event", button } });
	}
}
