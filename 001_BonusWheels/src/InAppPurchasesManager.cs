/*
 * Purchase stores the model as pending and hands its id to AppStore. OnStoreAnswer clears pending
 * and then sends the model to Complete on a null error, or to Fail otherwise. Complete passes the
 * model by ref through the handlers in a fixed order, then records it on the player, tracks it and
 * notifies the store.
 */
using System.Collections.Generic;
using System.Linq;
using Billing;
using pririto.storage;

// App.Purchases: hands a purchase to the app store and, on its answer, completes it (the package's credits, the
// special, sale, VIP, rebuy, chain, idol and scratch card handlers, the player's purchase record, then the store's
// receipts) or reports the failure to the handlers and the store. One purchase at a time.
public class InAppPurchasesManager
{
	private const string CREDITS = "credits";

	/// <summary>
	/// SpecialHandler takes the first entry whose CanHandlePurchase accepts the id, so this order
	/// decides which handler wins if two accept one id.
	/// </summary>
	private readonly SpecialPurchaseHandler[] specialHandlers = { new RecoupYourLossesPurchaseHandler(), new SpinWheelPurchaseHandler() };
	private PurchaseModel pending;

	public static bool inPurchaseIntent
	{
		// True from an accepted Purchase until the store answers.
		get { return App.Purchases != null && App.Purchases.pending != null; }
	}

	// False when the store refuses the request: another purchase is under way, or there is no product id.
	public bool Purchase(PurchaseModel purchase)
	{
		if (pending != null || string.IsNullOrEmpty(purchase.Id))
		{
			return false;
		}
		pending = purchase;
		// pending is set before the call, so an answer delivered during the call still finds it.
		AppStore.Purchase(purchase.Id, OnStoreAnswer);
		return true;
	}

	private void OnStoreAnswer(string productId, string error)
	{
		PurchaseModel purchase = pending;
		// pending is cleared first, so inPurchaseIntent is already false while the purchase is
		// completed or failed.
		pending = null;
		AdsWrapper.ShowingIAPWindow = false;
		if (error == null)
		{
			Complete(purchase);
		}
		else
		{
			Fail(purchase, error);
		}
	}

	private SpecialPurchaseHandler SpecialHandler(string id)
	{
		return specialHandlers.FirstOrDefault(h => h.CanHandlePurchase(id));
	}

	private void Complete(PurchaseModel purchase)
	{
		// An id with no package leaves the model as it is, and the null package is then passed on
		// to GetTotalAmountByPackage.
		JsonDictionary package = PackagesManager.GetPackageById(purchase.Id);
		if (package != null)
		{
			purchase.SetPackage(package);
		}
		SpecialPurchaseHandler special = SpecialHandler(purchase.Id);
		if (special != null)
		{
			// A special handler takes the place of the package credits; because it gets the model
			// by ref, it can swap the model for the rest of Complete.
			special.HandlePurchase(ref purchase);
		}
		else
		{
			decimal credits = PackagesManager.GetTotalAmountByPackage(package, CREDITS);
			App.Player.AddCredits(credits, Events.PURCHASES_HANDLER);
			purchase.AddReward(CREDITS, credits);
		}
		if (purchase.ContainsInstruction(PurchaseCommands.Process_Sale) && Sale.IsPerkByType(purchase.SaleType))
		{
			DefaultHandler<TimedSalesHandler>.Instance.GrantSale(purchase.SaleType, 0, purchase.SalePrice);
		}
		if (purchase.SaleType == SaleType.subscription)
		{
			DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription = new SubscriptionHandler.Subscription { Status = SubscriptionStatus.User_Subscribed };
		}
		// Each handler gets the model by ref, so later handlers and RecordPurchase see any change
		// made by earlier ones.
		DefaultHandler<SalesHandler>.Instance.ProcessPurchase(ref purchase);
		DefaultHandler<VipHandler>.Instance.ProcessPurchase(ref purchase);
		DefaultHandler<RebuyBonusHandler>.Instance.ProcessPurchase(ref purchase);
		ChainBonusHandler.Instance.ProcessPurchase(ref purchase);
		PharaohsIdolBonusReceipt.ProcessPurchase(ref purchase);
		DefaultHandler<ScratchCardHandler>.Instance.ProcessPurchase(ref purchase);
		RecordPurchase(purchase);
		App.Tracker.track(Events.REAL_PURCHASE, new Dictionary<string, object>
		{
			{ "sku", purchase.Id },
			{ "price", purchase.SalePrice },
			{ "purchase_point", purchase.TrackerPurchasePoint.ToString() }
		});
		StoreController.HandlePurchased(purchase);
	}

	private static void RecordPurchase(PurchaseModel purchase)
	{
		Player player = App.Player;
		JsonDictionary maxItem = PackagesManager.GetPackageById(player.MaxItemPurchased);
		// The maximum moves to this item when no maximum is known, or when this price is at least
		// the old maximum's price; an equal price also moves it.
		if (maxItem == null || purchase.SalePrice >= maxItem.getFloat("price"))
		{
			player.MaxItemPurchased = purchase.Id;
		}
		player.LastItemPurchased = purchase.Id;
		player.LastPurchasePrice = purchase.SalePrice;
		player.TotalPurchase += purchase.SalePrice;
		player.NumPurchase++;
		player.last_purchase = DateTimeCheat.UtcNow;
		player.SaveState();
	}

	private void Fail(PurchaseModel purchase, string error)
	{
		DefaultHandler<SalesHandler>.Instance.HandlePurchaseFailed(ref purchase);
		SpecialPurchaseHandler special = SpecialHandler(purchase.Id);
		if (special != null)
		{
			special.HandlePurchaseFailed();
		}
		App.Tracker.track(Events.STORE_PURCHASE_FAILED, new Dictionary<string, object> { { "sku", purchase.Id }, { "error", error } });
		StoreController.GetInstance();
		StoreController.HandlePurchaseFailed(ref purchase);
	}
}
