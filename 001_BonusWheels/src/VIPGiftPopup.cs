using System;
using UnityEngine;
using Wellezo.Core.Util;

public class VIPGiftPopup : ConnectionlessPopupSingleton<VIPGiftPopup>
{
	[SerializeField] private UILabel giftAmountLabel;
	[SerializeField] private UILabel vipAmountLabel;
	[SerializeField] private UILabel totalAmountLabel;
	[SerializeField] private UILabel vipDescLabel;

	[SerializeField] private PopupCloseAnimation closeAnimator;

	private decimal totalAmount =0;
	
	private StatViewReplicator statViewDisplay;
	
	private void Awake()
	{
		statViewDisplay = GetComponent<StatViewReplicator>();
	}

	public void SetData(decimal giftCredit)
	{
		giftAmountLabel.text = giftCredit.ToString(Game.numberFormatInt);
		decimal vipAdded = VipHandler.Instance.GetAdditionalAmountByAmount(giftCredit, false);
		vipAmountLabel.text = vipAdded.ToString(Game.numberFormatInt);
		totalAmount = giftCredit+vipAdded;

		totalAmountLabel.text = totalAmount.ToString(Game.numberFormatInt);

		vipDescLabel.text = String.Format(Localization.Localize("vip_bonus_with_variable_upper","(VIP {0} BONUS +{1}%)"),
			VipHandler.Instance.GetVIPLevel(-1,2).ToString(Game.numberFormatInt),
				(VipHandler.Instance.GetPurchasePercentWithoutFirst()*100).ToString(Game.numberFormatInt));
	}

	// called by close button
	private void CollectReward()
	{
		// doesn't actually close statViewDisplay, it just changes the alpha
		statViewDisplay.SetStatViewActive( true, true );
		
		// grant vip friday awards, and mark the granting of the award as final in the very same code
		// so that there isn't a possibility of gifting the player twice.
		if (VipFridayGift.Instance != null)
		{
			VipFridayGift.Instance.GrantVipFridayGift();
		}
		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		if(closeAnimator)
		{
			closeAnimator.DoCloseAnimation(true);
		}
	}
}
