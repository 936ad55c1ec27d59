using UnityEngine;

// Tells how free perks come: one to pick at the next milestone level.
public class BonusPerkInfoWindow : MonoBehaviour
{
	public UILabel levelLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void OnEnable()
	{
		levelLabel.text = string.Format(Localization.Localize("bonus_perk_info", "Reach Level {0} to pick a FREE Perk!"), BonusPerk.GetNextBonusPerkLevel());
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
