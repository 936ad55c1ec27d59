/*
 * Runs a three-purchase jackpot offer. The first time the sale is shown, the jackpot is fixed
 * along with its price point: three times the 30%-boosted package credits plus the VIP extra. Each
 * counted purchase raises the level and pays 30% when its price matches, and CollectTotalReward
 * pays the jackpot after three purchases. The sale's start date is also saved, so state left from
 * an earlier run of the offer is discarded on load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using pririto.storage;

public class JackpotOfferSaleHandler : SeasonalSaleHandler
{
	private const string currentPurchase_key = "currentPurchase";
	private const string jackpotBonusCredits_key = "jackpotBonusCredits";
	private const string savedPricePoint_key = "savedPricePoint";
	/// <summary>
	/// The saved start date, which Decode compares with the definition's start date.
	/// </summary>
	private const string dateStartSale_key = "dateStartSale";
	
	public const int purchasesToComplete = 3;
	public int currentPurchaseLevel	{ get; private set; }
	
	public decimal jackpotBonusCredits { get; private set; }
	public float savedPricePoint = 0;
	
	private const decimal perPurchaseBonus = 0.3M;
	
	public JackpotOfferSaleHandler()
	{
		minPackagePrice = 9.99f;
	}
	
	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale saleIntent = SalesHandler.Instance.PurchaseIntentSale;
		if (saleIntent.saleType != this.saleType)
			return;
		
		if (currentPurchase.SalePrice <= 0)
			return;

		// After three counted purchases, nothing more changes until the jackpot is collected.
		if (currentPurchaseLevel >= purchasesToComplete)
			return;

		currentPurchaseLevel++;
		if (saleIntent.pricePoint == currentPurchase.SalePrice)
		{
			// Rounds to whole credits with halves going to even: 1005 × 0.3 = 301.5 → 302.
			decimal reward = Math.Round(currentPurchase.Credits * perPurchaseBonus, 0);
			
			App.Player.AddCredits(reward, "PurchasesHandler");
			currentPurchase.AddReward("credits", reward);
		}
		
		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		PersistState();
		MonoSingleton<SaleWindowManager>.Instance.CloseCurrentWindow();
	}
	
	public void CollectTotalReward()
	{
		if (currentPurchaseLevel < purchasesToComplete)
			return;
		
		App.Player.AddCredits(jackpotBonusCredits, "JackpotSale");
		
		currentPurchaseLevel = 0;
		jackpotBonusCredits = 0;
		savedPricePoint = 0;
		PersistState();
		
		saleProcessed = false;
	}
	
	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{
		decimal baseCredits = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		decimal totalCredits = baseCredits + (baseCredits * perPurchaseBonus);
		
		totalCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(totalCredits, true);
		return totalCredits;
	}

	public override void ProcessCurrentSale(ref Sale sale)
	{
		base.ProcessCurrentSale(ref sale);
		
		if (sale == null)
			return;
		
		// A zero jackpot means no offer is in progress, so this sale's price point is fixed now
		// and the jackpot is worked out from it.
		if (jackpotBonusCredits == 0)
		{
			savedPricePoint = sale.pricePoint;
			jackpotBonusCredits = (3 * GetCreditsFromPricePointPackage(sale));
			
			PersistState();
		}
		else
		{
			// Later calls keep the saved price point, overriding the one the base class chose for
			// this session.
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

		// If the key is missing, a fixed fallback date is parsed. A saved date earlier than the
		// definition's start means an older run, so ResetSale clears the level, the jackpot and
		// the PlayerPrefs entry.
		DateTime savedStartDate = DateTime.Parse(decoded.getString(dateStartSale_key, "01/01/2016"));
		if (savedStartDate < sdef.startDate)
			ResetSale();
	}
	
	protected override Dictionary<string, object> Encode ()
	{
		Dictionary<string, object> retObj = new Dictionary<string, object>();
		retObj.Add(currentPurchase_key, currentPurchaseLevel);
		retObj.Add(jackpotBonusCredits_key, jackpotBonusCredits.ToString());
		retObj.Add(savedPricePoint_key, savedPricePoint);
		retObj.Add(dateStartSale_key, sdef.startDate);
		
		return retObj;
	}
}
