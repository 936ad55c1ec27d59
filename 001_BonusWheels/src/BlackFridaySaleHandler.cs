/*
 * Runs a six-purchase seasonal sale. Each counted store purchase raises a level and adds its
 * credits, plus the VIP extra, to a running total. When the price matches the sale's price point,
 * a 40% bonus is also paid at once. After six purchases, CollectTotalReward pays 60% of the total
 * and starts over. The level and the total are saved to PlayerPrefs through the base class's
 * Encode/Decode after each change.
 */
using UnityEngine;
using System.Collections.Generic;
using pririto.storage;

public class BlackFridaySaleHandler : SeasonalSaleHandler
{
	private const string currentPurchase_key = "currentPurchase";
	private const string totalPurchasedCredits_key = "totalPurchasedCredits";
	
	public const int purchasesToComplete = 6;
	public int currentPurchaseLevel	{ get; private set; }
	
	private decimal totalPurchasedCredits=0M;
	
	private decimal perPurchaseBonus=0.4M;
	private decimal completedBonus=0.6M; 

	public decimal extraBonusCredits
	{
		get 
		{
			// Preview of the completion reward, using the same formula as CollectTotalReward: a
			// total of 5000 gives 3000.
			return System.Math.Round(totalPurchasedCredits*completedBonus,0);	
		}
	}

	public decimal getCompletedBonusInPercent
	{
		get
		{
			return completedBonus * 100;
		}
	}

	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale saleIntent = SalesHandler.Instance.PurchaseIntentSale;
		if (saleIntent.saleType != this.saleType)
			return;
		
		if (currentPurchase.SalePrice <= 0)
			return;
		
		// Once six purchases are counted, further purchases change nothing until the reward is
		// collected.
		if(currentPurchaseLevel >= purchasesToComplete){

			return;

		}
		
		// The level counts any sale purchase with a positive price, even when the price differs
		// from the sale's price point; only the bonus needs that match.
		currentPurchaseLevel++;
		if (saleIntent.pricePoint == currentPurchase.SalePrice )
		{
			decimal percentageBonus = perPurchaseBonus;
			
			// Math.Round on decimal rounds halves to even: 1001 credits × 0.4 = 400.4 → 400.
			decimal bonus = System.Math.Round(currentPurchase.Credits * percentageBonus,0);
			
			App.Player.AddCredits(bonus, "PurchasesHandler");
			currentPurchase.AddReward("credits", bonus);
		}
		
		totalPurchasedCredits += currentPurchase.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(currentPurchase.Credits,true);
		
		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		PersistState();
	}
	
	public void CollectTotalReward()
	{
		if (currentPurchaseLevel < purchasesToComplete)
			return;
		
		decimal bonus = System.Math.Round(totalPurchasedCredits * completedBonus,0);
		App.Player.AddCredits(bonus, "BlackFridaySale");
		
		currentPurchaseLevel = 0;
		totalPurchasedCredits = 0;
		PersistState();
		
		// Clearing saleProcessed lets the base ProcessCurrentSale choose a fresh price point next
		// time.
		saleProcessed = false;
	}

	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{
		decimal initial = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		decimal bonusCredits = initial + (initial * perPurchaseBonus);
		
		bonusCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(bonusCredits,false);
		return bonusCredits;
	}
	
	protected override void Decode(JsonDictionary decoded)
	{
		currentPurchaseLevel = decoded.getInt(currentPurchase_key, 0);
		totalPurchasedCredits = decoded.getDecimal(totalPurchasedCredits_key, 0);
	}
	
	protected override Dictionary<string, object> Encode ()
	{
		Dictionary<string, object> retObj = new Dictionary<string, object>();
		retObj.Add(currentPurchase_key, currentPurchaseLevel);
		retObj.Add(totalPurchasedCredits_key, totalPurchasedCredits.ToString());
		
		return retObj;
	}
}
