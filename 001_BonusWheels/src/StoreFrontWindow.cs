/*
 * Fills the store front labels with the VIP level and purchase bonus, the idol purchase bonus and
 * the price of the package that reaches the scratch card threshold, and refreshes them each time
 * the window is enabled. While the window is active it hides the currency stats and the store's
 * stat view. OnDisable shows the stat view again, so the two steps stay paired.
 */
using UnityEngine;

public class StoreFrontWindow : MonoBehaviour
{
	[SerializeField] private UILabel VipLevelLabel;
	[SerializeField] private UILabel VipBonusLabel;

	[SerializeField] private GameObject PharaohsPurchaseBonusDisplay;
	[SerializeField] private UILabel PharaohsPurchaseBonusLabel;

	[SerializeField] private GameObject currencyStats;

	[SerializeField] private UILabel scratchCardPriceThresholdLabel;


	void OnEnable()
	{
		Refresh( );
	}

	public void Refresh( )
	{
		int vipLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel( -1, 2 );
		// The bonus is scaled by 100 for display, so 0.25 is shown as +25%.
		float purchasePercent = DefaultHandler<VipHandler>.Instance.GetPurchasePercentByLevel( ) * 100f;

		VipLevelLabel.text = vipLevel.ToString( );

		if ( VipHandler.IsFirstQualifyingPurchase ) {
			VipBonusLabel.text = string.Format( Localization.Localize( "Vip_Bonus_Percent_On_First_Purchase", "+{0}% ON FIRST PURCHASE", false ), purchasePercent.ToString() );
		} 
		else if ( VipHandler.IsNonBuyerWithReminderSale )
		{
			VipBonusLabel.text = string.Format( Localization.Localize( "Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false ), purchasePercent.ToString() );
		}
		else {
			VipBonusLabel.text = string.Format( Localization.Localize( "Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false ), purchasePercent.ToString() );
		}

		NGUITools.SetActive( PharaohsPurchaseBonusDisplay, PharaohsIdolBonusReceipt.IsDisplayable );
		// The idol bonus is scaled by 100 and printed with no decimals, so 0.15 shows as 15.
		PharaohsPurchaseBonusLabel.text = string.Format(Localization.Localize( "Idol_Bonus_Percent_On_All_Purchases_Upper", "IDOL: +{0}% ON ALL PURCHASES", false ), (Economy.idolPurchaseBonus*100M).ToString("0"));

		// GetPackage_TargetPrice returns the first package with a nonzero sale price at or above
		// the threshold, or the last package when none reaches it.
		PurchaseModel packageContainingScratchcardThresholdPrice = StoreController.GetPackage_TargetPrice(Consumable.credits, App.Configuration.storeConfig.ScratchCardPriceThreshold);
		scratchCardPriceThresholdLabel.text = string.Format( Localization.Localize( "with_every_blank_store_purchase_upper", "W/ {0}+ STORE PURCHASE", false ), packageContainingScratchcardThresholdPrice.LocalPrice );


		// The labels above are filled even when inactive; only the hiding of other views is
		// skipped.
		if ( !gameObject.activeInHierarchy ) {
			return;
		}

		if ( currencyStats != null ) {
			NGUITools.SetActive( currencyStats, false );
		}

		if ( StoreViewUI.Instance.statView != null ) {
			NGUITools.SetActive( StoreViewUI.Instance.statView.gameObject, false );
		}
	}


	void OnDisable( )
	{
		if ( StoreViewUI.Instance.statView != null ) {
			NGUITools.SetActive( StoreViewUI.Instance.statView.gameObject, true );
		}
	}
}
