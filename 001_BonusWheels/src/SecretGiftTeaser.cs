using UnityEngine;

// Shown on the first levels' level-ups: a secret gift waits at the next gift level.
public class SecretGiftTeaser : MonoBehaviour
{
	public UILabel levelLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void OnEnable()
	{
		levelLabel.text = string.Format(Localization.Localize("secret_gift_teaser", "A Secret Gift awaits at Level {0}!"), Economy.nextSecretCreditBonusLevel);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
