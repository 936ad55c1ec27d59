/*
 * Runs a Christmas sale of six gifts, each with its own price point chosen when the sale first
 * becomes active. PurchasePresent forces the sale to a gift's price and remembers that gift. The
 * resulting ProcessPurchase pays a 30% credit bonus, records the gift's credits and a hidden
 * extra, and clears the remembered index. OpenPresent pays that extra once per gift. When all six
 * are bought, CollectSuperGiftAndReset pays half their combined credits and wipes the saved state.
 * The gifts array is saved to PlayerPrefs as a list of six dictionaries after each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pririto.storage;

public class ChristmasSaleHandler : SeasonalSaleHandler
{
	public const int numGifts = 6;
	private ChristmasGift[] gifts;
	/// <summary>
	/// Index of the gift whose purchase is in progress, or -1 when there is none. It is not part of
	/// Encode, so it starts at -1 after a restart.
	/// </summary>
	private int currentPurchaseGiftIndex = -1;

	private decimal bonusPerPurchase = 0.3M;
	private decimal bonusSuperGift = 0.5M;

	public ChristmasGift[] Gifts { get { return gifts; } }

	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale saleIntent = SalesHandler.Instance.PurchaseIntentSale;
		if (saleIntent.saleType != this.saleType)
			return;
		
		if (currentPurchaseGiftIndex < 0 || currentPurchaseGiftIndex >= numGifts)
			return;

		ChristmasGift gift = gifts[currentPurchaseGiftIndex];

		// A purchase whose price differs from the remembered gift, or one for a gift already
		// bought, earns nothing and leaves the index set.
		if (currentPurchase.SalePrice != gift.pricePoint || gift.isPurchased)
			return;
		
		decimal bonus = Math.Round(currentPurchase.Credits * bonusPerPurchase,0);
		
		App.Player.AddCredits(bonus, "PurchasesHandler");
		currentPurchase.AddReward("credits", bonus);

		gift.totalCreditsAmount = currentPurchase.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(currentPurchase.Credits,true);
		// Random.Range with int arguments excludes the upper bound, so the extra is 10%, 20% or
		// 30% of the total; for example, 1300 credits give 130, 260 or 390.
		gift.bonusCreditsAmount = gift.totalCreditsAmount * ((decimal)UnityEngine.Random.Range(1, 4) * 0.1M);
		gift.isPurchased = true;
		gifts[currentPurchaseGiftIndex] = gift;

		// Clearing the index stops a later purchase from being credited to the same gift.
		this.currentPurchaseGiftIndex = -1;

		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);

		PersistState();
	}

	public decimal GetCreditsFromPricePointGift(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return 0;

		ChristmasGift gift = gifts[giftIndex];

		decimal initial = PackagesManager.GetCreditsAmountByIndex("credits", gift.packageIndex);
		decimal bonusCredits = initial + (initial * bonusPerPurchase);

		bonusCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(bonusCredits,false);

		return bonusCredits;
	}

	public void PurchasePresent(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return;

		// The current sale is forced to this gift's price point before the purchase id is read
		// from it; the index stored next is what ProcessPurchase uses to find the gift.
		SalesHandler.Instance.ForceSpecificSale(saleType, gifts[giftIndex].pricePoint, string.Empty);
		currentPurchaseGiftIndex = giftIndex;

		PurchaseModel model = new PurchaseModel();
		model.Id = SalesHandler.GetPurchaseIdBySale(SalesHandler.Instance.GetCurrentSale());
		model.AddInstruction(PurchaseCommands.Do_Not_Fast_Lane);
			
		PurchaseProxy.Purchase(model);
	}

	public void OpenPresent(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return;

		if (gifts[giftIndex].isOpened)
			return;

		// The isOpened check above limits this payout to once per gift; player state and sale
		// state are both saved right after.
		App.Player.AddCredits(gifts[giftIndex].bonusCreditsAmount, "ChristmasSale");
		gifts[giftIndex].isOpened = true;

		App.Player.SaveState();

		PersistState();
	}

	public bool IsPresentOpened(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return false;

		return gifts[giftIndex].isOpened;
	}

	public bool IsPresentPurchased(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return false;

		return gifts[giftIndex].isPurchased;
	}

	public void CollectSuperGiftAndReset()
	{
		decimal total = this.SuperGiftAmount;
		// SuperGiftAmount stays 0 until every gift is bought, so nothing happens before then.
		if (total == 0)
			return;

		// Six gifts of 1000 credits each sum to 6000 and pay 3000; no rounding is applied here.
		decimal bonus = total * bonusSuperGift;
		App.Player.AddCredits(bonus, "ChristmasSale");

		// Dropping the gifts and the saved key lets ProcessCurrentSale build a new set of six.
		gifts = null;
		saleProcessed = false;

		PlayerPrefs.DeleteKey(seasonalPrefKey);
		PlayerPrefs.Save();
	}

	public decimal SuperGiftAmount
	{
		get
		{
			decimal total = 0;

			for (int i = 0; i < numGifts; i++)
			{
				// A single unbought gift makes the whole amount 0.
				if (!gifts[i].isPurchased)
					return 0;

				total += gifts[i].totalCreditsAmount;
			}

			return total;
		}
	}

	public decimal ActualLastGiftAmount
	{
		get { return SuperGiftAmount * bonusSuperGift; }
	}

	public override void ProcessCurrentSale(ref Sale sale)
	{
		if (sale == null)
			return;
		
		// Unlike the base class, this method chooses no sale price. It only hides the sale before
		// its start date and builds the gifts once.
		if (DateTimeCheat.Now < sdef.startDate)
		{
			sale = null;
			return;
		}
		
		if (saleProcessed)
			return;
		
		// Gifts loaded by Decode are kept, so their price points stay fixed across restarts.
		if (gifts != null)
			return;

		gifts = new ChristmasGift[numGifts];

		for (int i = 0; i < numGifts; i++)
		{
			ChristmasGift gift = new ChristmasGift();
			// Each gift's price point, and the package index matching it, are chosen separately.
			gift.pricePoint = SalesHandler.ChoosePriceForTimedSale(0);
			gift.packageIndex = SalesHandler.GetPackageIndexForSale(gift.pricePoint);
			gift.isPurchased = false;
			gift.isOpened = false;
			
			gifts[i] = gift;
		}
		
		PersistState();
		
		saleProcessed = true;
	}

	protected override void Decode(JsonDictionary decoded)
	{
		List<object> strGifts = decoded.getList("ChristmasGifts");

		// A missing or wrongly sized list leaves gifts unset, so ProcessCurrentSale builds fresh
		// ones.
		if (strGifts == null || strGifts.Count != numGifts)
			return;

		gifts = new ChristmasGift[numGifts];

		for (int i = 0; i < numGifts; i++)
		{
			JsonDictionary giftDict = new JsonDictionary(strGifts[i] as Dictionary<string, object>);
			ChristmasGift gift = new ChristmasGift();
			gift.pricePoint = giftDict.getFloat("pricePoint", 0);
			gift.packageIndex = giftDict.getInt("packageIndex", 0);
			gift.totalCreditsAmount = giftDict.getDecimal("totalCreditsAmount", 0);
			gift.bonusCreditsAmount = giftDict.getDecimal("bonusCreditsAmount", 0);
			gift.isPurchased = giftDict.getBool("isPurchased");
			gift.isOpened = giftDict.getBool("isOpened");

			gifts[i] = gift;
		}
	}

	protected override Dictionary<string, object> Encode ()
	{
		var gifts = new Dictionary<string, object>[6];

		for (int i = 0; i < numGifts; i++)
		{
			Dictionary<string, object> gift = new Dictionary<string, object>();

			gift.Add("pricePoint", this.gifts[i].pricePoint);
			gift.Add("packageIndex", this.gifts[i].packageIndex);
			// Decimals are written as strings, and Decode reads them back with getDecimal.
			gift.Add("totalCreditsAmount", this.gifts[i].totalCreditsAmount.ToString());
			gift.Add("bonusCreditsAmount", this.gifts[i].bonusCreditsAmount.ToString());
			gift.Add("isPurchased", this.gifts[i].isPurchased);
			gift.Add("isOpened", this.gifts[i].isOpened);

			gifts[i] = gift;
		}

		var dict = new Dictionary<string, object>();
		dict.Add("ChristmasGifts", gifts);

		return dict;
	}
}
