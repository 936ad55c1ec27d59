using UnityEngine;

// A window telling the player of credits already added to the balance (taps on the loading screen, network bonus).
public class CreditsGainedFrictionless : ConnectionlessPopupSingleton<CreditsGainedFrictionless>
{
	public UILabel titleLabel;
	public UILabel amountLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	public void Show(string title, decimal amount, int priority)
	{
		titleLabel.text = title;
		amountLabel.text = amount.ToString(Game.numberFormatInt);
		App.Player.AddCredits(amount, "CreditsGainedFrictionless");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		OtherWindowsManager.Instance.ShowWindow(gameObject, priority);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
