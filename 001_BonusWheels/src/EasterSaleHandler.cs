/*
 * Runs a three-purchase Easter sale with a jackpot fixed when the sale is first shown: three times
 * the credits of the sale package with a 30% bonus and the VIP extra. The price point chosen then
 * is saved and restored in later sessions, so the jackpot keeps matching it. Each counted purchase
 * raises the level, pays 30% when its price matches, saves state and closes the sale window. After
 * three purchases, CollectTotalReward pays the jackpot and clears everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using pririto.storage;

public class EasterSaleHandler : SeasonalSaleHandler
{
	private const string currentPurchase_key = "currentPurchase";
	private const string jackpotBonusCredits_key = "jackpotBonusCredits";
	private const string savedPricePoint_key = "savedPricePoint";
	
	public const int purchasesToComplete = 3;
	public int currentPurchaseLevel	{ get; private set; }
	
	public decimal jackpotBonusCredits { get; private set; }
	public float savedPricePoint = 0;
	
	private decimal perPurchaseBonus = 0.3M;
	
	public EasterSaleHandler()
	{
		// The base ProcessCurrentSale chooses sale price points no lower than this.
		minPackagePrice = 9.99f;
	}
	
	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale saleIntent = SalesHandler.Instance.PurchaseIntentSale;
		if (saleIntent.saleType != this.saleType)
			return;
		
		if (currentPurchase.SalePrice <= 0)
			return;

		if(currentPurchaseLevel >= purchasesToComplete){
			
			return;
		}

		currentPurchaseLevel++;
		// The level counts any sale purchase with a positive price; the 30% bonus also needs the
		// price point to match.
		if (saleIntent.pricePoint == currentPurchase.SalePrice )
		{
			decimal percentageBonus = perPurchaseBonus;
			
			decimal bonus = Math.Round(currentPurchase.Credits * percentageBonus,0);
			
			App.Player.AddCredits(bonus, "PurchasesHandler");
			currentPurchase.AddReward("credits", bonus);
		}
		
		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		PersistState();
		MonoSingleton<SaleWindowManager>.Instance.CloseCurrentWindow ();
		
	}
	
	public void CollectTotalReward()
	{
		if (currentPurchaseLevel < purchasesToComplete)
			return;
		
		App.Player.AddCredits(jackpotBonusCredits, "EasterSale");
		
		currentPurchaseLevel = 0;
		jackpotBonusCredits = 0;
		savedPricePoint = 0;
		PersistState();
		
		saleProcessed = false;
	}
	
	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{
		decimal initial = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		decimal bonusCredits = initial + (initial * perPurchaseBonus);
		
		bonusCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(bonusCredits,true);
		return bonusCredits;
	}
	

	public override void ProcessCurrentSale(ref Sale sale)
	{
		// The base call may set sale to null (for example, before the start date) or choose a new
		// price point once per session.
		base.ProcessCurrentSale(ref sale);
		
		if (sale == null)
			return;
		
		if (jackpotBonusCredits == 0)
		{
			savedPricePoint = sale.pricePoint;
			// For a 1000-credit package: 1000 + 300 = 1300, plus the VIP extra, all times three.
			jackpotBonusCredits = (3 * GetCreditsFromPricePointPackage(sale));
			
			PersistState();
		}
		else
		{
			// Restoring the saved price overrides the one the base class just chose, and the
			// package index is looked up again to match it.
			sale.pricePoint = savedPricePoint;
			sale.packageIndex = SalesHandler.GetPackageIndexForSale(sale.pricePoint);
		}
	}

	public override void ResetSale()
	{
		base.ResetSale();

		this.currentPurchaseLevel = 0;
		this.jackpotBonusCredits = 0;
		this.savedPricePoint = 0;
	}
	
	protected override void Decode(JsonDictionary decoded)
	{
		currentPurchaseLevel = decoded.getInt(currentPurchase_key, 0);
		jackpotBonusCredits = decoded.getDecimal(jackpotBonusCredits_key, 0);
		savedPricePoint = decoded.getFloat(savedPricePoint_key, 0);
	}
	
	protected override Dictionary<string, object> Encode ()
	{
		Dictionary<string, object> retObj = new Dictionary<string, object>();
		retObj.Add(currentPurchase_key, currentPurchaseLevel);
		retObj.Add(jackpotBonusCredits_key, jackpotBonusCredits.ToString());
		retObj.Add(savedPricePoint_key, savedPricePoint);
		
		return retObj;
	}
}
