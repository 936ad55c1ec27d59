using UnityEngine;

// Tells the player which friend gave them VIP points, and how many.
public class VipGiftInfoPopup : MonoBehaviour
{
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private GameObject closeButton;

	private VipFriendGift gift;

	public VipFriendGift Gift
	{
		get { return gift; }
		set
		{
			gift = value;
			messageLabel.text = gift == null ? string.Empty : string.Format(Localization.Localize("vip_gift_info", "{0} gave you {1} VIP points!"), gift.name, gift.vipPoints);
		}
	}

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += delegate(GameObject go) { NGUITools.SetActive(gameObject, false); };
	}
}
