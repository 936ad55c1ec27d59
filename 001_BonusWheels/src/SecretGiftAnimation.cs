using UnityEngine;

// The secret gift opened on a level-up: shows its credits and pays them as the coins land.
public class SecretGiftAnimation : MonoBehaviour
{
	public UILabel amountLabel;
	public GameObject collectButton;
	public float payDelay = 1.5f;

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick += Close;
	}

	public void UpdateSecretGift(decimal amount)
	{
		amountLabel.text = amount.ToString(Game.numberFormatInt);
		MonoSingleton<PlayerScore>.Instance.AddCredits(amount, payDelay, false, true, Events.SECRET_GIFT);
		App.Tracker.track(Events.SECRET_GIFT, "Amount", amount);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
