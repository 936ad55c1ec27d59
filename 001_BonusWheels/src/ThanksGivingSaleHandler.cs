/*
 * Counts sale purchases of at least the minimum price and pays a bonus that grows with each one,
 * saving the level after every purchase.
 */
using System;
using System.Collections.Generic;

using pririto.storage;

public class ThanksGivingSaleHandler : SeasonalSaleHandler
{
	private const string currentPurchaseLevel_key = "currentPurchaseLevel";
	
	public int currentPurchaseLevel	{ get; protected set; }
	
	protected decimal initialPercentageBonus = 0.3M;
	protected decimal incrementalPercentageBonus = 0.1M;
	
	public ThanksGivingSaleHandler()
	{
		minPackagePrice = 19.99f;
	}
	
	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale saleIntent = SalesHandler.Instance.PurchaseIntentSale;
		if (saleIntent.saleType != this.saleType)
			return;
		
		// Purchases priced below the minimum set in the constructor are ignored and not counted.
		if (this.minPackagePrice > currentPurchase.SalePrice)
			return;
		
		// The level is incremented before the bonus is worked out, so the first counted purchase
		// uses level 1.
		currentPurchaseLevel++;
		if (saleIntent.pricePoint == currentPurchase.SalePrice )
		{
			decimal percentageBonus = this.GetPercentageBonus(currentPurchaseLevel);
			decimal bonus = Math.Round(currentPurchase.Credits * percentageBonus,0);
			
			App.Player.AddCredits(bonus, "PurchasesHandler");
			currentPurchase.AddReward("credits", bonus);
		}
		
		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		PersistState();
	}
	
	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{
		decimal initial = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		// Previews the next purchase: at level 0, a 1000-credit package shows 1000 + 300 = 1300
		// before the VIP extra.
		decimal bonusCredits = initial + (initial * this.GetPercentageBonus(currentPurchaseLevel + 1));

		bonusCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(bonusCredits,true);

		return bonusCredits;
	}
	
	public decimal GetPercentageBonus(int purchaseLevel)
	{
		if (purchaseLevel <= 0)
			return 0;
		
		// Level 1 gives the initial percentage, and each further level adds the increment: with
		// 0.3 and 0.1, level 3 gives 0.3 + 2 × 0.1 = 0.5.
		return this.initialPercentageBonus + ((purchaseLevel - 1) * this.incrementalPercentageBonus);
	}
	
	protected override void Decode(JsonDictionary decoded)
	{
		this.currentPurchaseLevel = decoded.getInt(ThanksGivingSaleHandler.currentPurchaseLevel_key, 0);
	}
	
	protected override Dictionary<string, object> Encode ()
	{
		Dictionary<string, object> retObj = new Dictionary<string, object>();
		retObj.Add(currentPurchaseLevel_key, currentPurchaseLevel);
		
		return retObj;
	}
}
