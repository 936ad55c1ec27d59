using UnityEngine;

// Tells what the secret gift is: the level it opens at and the credits it holds.
public class SecretGiftWindow : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel amountLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void OnEnable()
	{
		levelLabel.text = string.Format(Localization.Localize("secret_gift_level", "Reach Level {0} to open your Secret Gift"), Economy.nextSecretCreditBonusLevel);
		amountLabel.text = Economy.GetSecretCreditBonus().ToString(Game.numberFormatInt);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
