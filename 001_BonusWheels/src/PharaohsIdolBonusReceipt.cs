/*
 * Records an idol purchase bonus for one game and shows a receipt window that pays it out.
 * ProcessPurchase stores the percent from Economy and computes the amount as percent × (Credits +
 * VipAddedCredits) in static fields. Enabling the receipt fills its labels from those fields, and
 * Collect adds the amount to the player, posts UpdatePlayerStats, hides the window and zeroes the
 * fields. For example, a bonus of 0.1 on 1000 credits plus 200 VIP credits awards 120 and shows
 * "10".
 */
using UnityEngine;

public class PharaohsIdolBonusReceipt : MonoBehaviour
{
	#region Class Methods
	
	static decimal idolPercentToAward;
	static decimal lastPurchaseAmount;
	static decimal idolAmountToAward;
	public static bool IsApplicable
	{
		get
		{
			return SlotsApp.game == GlobalGameNames.GameNames.PharaohsIdol;
		}
	}
	public static bool IsDisplayable
	{
		get
		{
			return IsApplicable && Economy.idolPurchaseBonus > 0;
		}
	}
	/// <summary>
	/// True only after a processed purchase whose award has not been collected yet.
	/// </summary>
	public static bool ReceiptNeedsDisplaying
	{
		get
		{
			return IsDisplayable && idolAmountToAward > 0;
		}
	}
	/// <summary>
	/// Returns early for other games and keeps the earlier values. Each call overwrites the fields,
	/// so after two purchases without a collect only the second award remains.
	/// </summary>
	public static void ProcessPurchase(ref PurchaseModel p)
	{
		if (!IsApplicable)
		{
			return;
		}
		idolPercentToAward = Economy.idolPurchaseBonus;
		idolAmountToAward = idolPercentToAward * (p.Credits + p.VipAddedCredits);
		lastPurchaseAmount = (p.Credits + p.VipAddedCredits);
		Debug.LogWarning("######################## " + idolPercentToAward + " " + idolAmountToAward + " " + lastPurchaseAmount);
	}
	
	#endregion
	#region Unity
	
	void Awake()
	{
		UIEventListener.Get(collectButton).onClick += CollectClicked;
	}

	void OnEnable()
	{
		Display();
	}

	#endregion
	#region Display
	
	[SerializeField]
	private UILabel purchaseAmountLabel;
	[SerializeField]
	private UILabel purchaseIdolBonusAmountLabel;
	[SerializeField]
	private UILabel idolPercentBonusLabel;
	[SerializeField]
	private UISprite idolSprite;
	[SerializeField]
	private GameObject collectButton;

	protected void Display()
	{
		if (purchaseAmountLabel)
		{
			purchaseAmountLabel.text = (lastPurchaseAmount).ToString(Game.numberFormatInt);
		}
		if (purchaseIdolBonusAmountLabel)
		{
			purchaseIdolBonusAmountLabel.text = (idolAmountToAward).ToString(Game.numberFormatInt);
		}
		if (idolPercentBonusLabel)
		{
			// The stored percent is a fraction, so 0.1 × 100 is formatted with no decimals as
			// "10".
			idolPercentBonusLabel.text = 
				string.Format(
					Localization.Localize("Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false), 
					(idolPercentToAward * 100).ToString("0"));
		}
		if (idolSprite)
		{
			idolSprite.spriteName = "idol_purchase_bonus";
		}
		// OnEnable calls Display, so the object is already active then; this call makes Display
		// also show the window when called directly.
		NGUITools.SetActive(gameObject, true);
	}
	
	#endregion
	#region Interaction
	
	private void CollectClicked(GameObject sender=null)
	{
		App.Player.AddCredits(idolAmountToAward);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NGUITools.SetActive(gameObject, false);
		idolPercentToAward = 0;
		idolAmountToAward = 0;
		lastPurchaseAmount = 0;
	}
	
	#endregion
}
