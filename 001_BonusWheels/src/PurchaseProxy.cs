/*
 * Static entry point for store purchases. The overloads build a PurchaseModel with the needed
 * instructions, and the core Purchase then adds the purchase point, signals the intent and hands
 * the model to the store. The intent is tracked only if the store accepts it. The purchase point
 * set by button clicks is shared static state, and it is used only when the model carries none of
 * its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseProxy
{
	private static TrackerPurchasePoints currentPurchasePoint = TrackerPurchasePoints.None;
	public static TrackerPurchasePoints CurrentPurchasePoint
	{
		get { return currentPurchasePoint; }
		set { currentPurchasePoint = value; }
	}

	static string GetPurchasePrefix()
	{
		string prefix = string.Empty;
		return prefix;
	}
	
	public static void Purchase( string sku )
	{
		Purchase( new PurchaseModel { Id=sku } );
	}

	public static void Purchase( PurchaseModel purchase )
	{
		if (StoreRootOnDemand.Instance == null)
		{
			Debug.LogError("Failed to instantiate Store. :(");
		}

		// Adds a negative credits reward equal to any pre-filled credits, so the model does not
		// reach the store with credits that would be counted twice.
		if(purchase.Credits != 0.0m)
		{
			Debug.LogWarning("Tried to make a purchase on purchase procy w/ a non-empty purchase model. This would cause credits to be unexpectedly doubled.");
			purchase.AddReward(Consumable.credits.ToString(), -purchase.Credits);
		}

		string prefix = GetPurchasePrefix();
		purchase.Id = prefix + purchase.Id;

		if (purchase.TrackerPurchasePoint == TrackerPurchasePoints.None)
		{
			purchase.TrackerPurchasePoint = currentPurchasePoint;
		}

		// notification
		NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseIntent");

		// Set before the store call, so the app pause caused by the transaction is classed as a
		// purchase.
		TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Transaction;

		AdsWrapper.ShowingIAPWindow = true;

		// When the store refuses the request, the method returns early and no intent event is
		// tracked.
		if (!App.Purchases.Purchase(purchase))
			return;


		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("sku", purchase.Id);
		parameters.Add("Long Session", SlotsRNGGod.longSessionGained);
		App.Tracker.track(Events.PURCHASE_INTENT,parameters);


	}

	public static void PurchaseSale( string sku, SaleType saleType , float originalPrice)
	{
		PurchaseModel purchase = new PurchaseModel{
			Id=sku,
			SaleType=saleType
		};
		purchase.AddInstruction( PurchaseCommands.Process_Sale );
		purchase.TargetSalePrice = originalPrice;

		Purchase(purchase);

	}

	public static void PurchaseRemoveAds( string sku )
	{
		PurchaseModel purchase = new PurchaseModel{
			Id=sku
		};
		purchase.AddInstruction( PurchaseCommands.Show_Remove_Ads_Message );

		Purchase( purchase );
	}
}
