/*
 * Show gets the current sale from SalesHandler, picks its nearest package and fills the labels. It
 * opens the window through OtherWindowsManager when one is in the scene, and directly otherwise.
 * While the window is open, Update runs UpdateTimer every frame and closes the window once no time
 * is left. The showStoreAfter flag links SetSaleAndShow to CloseCurrentWindow: every Show clears
 * it, and it is set again only after a forced sale was found, so the store opens after closing
 * only in that case.
 */
using System;
using UnityEngine;

// The sale window: the player's current sale (from the SalesHandler) with its package's price and credits and the
// time left, a buy button (the sale's package, or the store for a sale without one) and a close button. It closes
// when the sale expires; closing it posts OnSalesClosed.
public class SaleWindowManager : MonoSingleton<SaleWindowManager>
{
	/// <summary>
	/// Priority for ShowWindow; SetSaleAndShow passes its own priority instead.
	/// </summary>
	private const int DEFAULT_PRIORITY = 128;

	[SerializeField] private GameObject window;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private UILabel creditsLabel;
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private GameObject buyButton;
	[SerializeField] private GameObject closeButton;

	private Sale sale;
	private PurchaseModel package;
	private bool showStoreAfter;

	void Awake()
	{
		CacheInstance();
		UIEventListener.Get(buyButton).onClick += Buy;
		UIEventListener.Get(closeButton).onClick += sender => CloseCurrentWindow();
		NGUITools.SetActive(window, false);
	}

	void Update()
	{
		if (window.activeSelf && sale != null && !UpdateTimer())
		{
			CloseCurrentWindow();
		}
	}

	public void ShowWindow()
	{
		Show(DEFAULT_PRIORITY);
	}

	public void SetSaleAndShow(SaleType saleType, bool showStoreAfterClose, int priority, float pricePoint, string extraInfo)
	{
		DefaultHandler<SalesHandler>.Instance.ForceSpecificSale(saleType, pricePoint, extraInfo);
		Show(priority);
		// Set after Show because Show resets the flag to false.
		showStoreAfter = showStoreAfterClose && sale != null;
	}

	public void CloseCurrentWindow()
	{
		bool wasShowing = window.activeSelf;
		NGUITools.SetActive(window, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");
		// Only a window that was really open leads to the store, so closing an already closed
		// window opens nothing.
		if (wasShowing && showStoreAfter)
		{
			showStoreAfter = false;
			StoreController.GetInstance().ShowBuyWindow();
		}
	}

	public void OnStoreClose(PurchaseModel lastPurchase)
	{
		if (lastPurchase.ContainsInstruction(PurchaseCommands.Show_Sale_After_Store))
		{
			ShowWindow();
		}
	}

	private void Show(int priority)
	{
		showStoreAfter = false;
		sale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		if (sale == null)
		{
			// Even with no sale, OnSalesClosed is still posted.
			CloseCurrentWindow();
			return;
		}
		package = SalesHandler.GetNearestSalePackage(sale);
		titleLabel.text = Localization.Localize(sale.saleType.ToString(), sale.saleType.ToString().Replace('_', ' '), false);
		priceLabel.text = package == null ? string.Empty : package.LocalPrice;
		// The credits shown include the VIP extra that VipHandler gives for that amount.
		creditsLabel.text = package == null ? string.Empty : (package.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(package.Credits)).ToString(Game.numberFormatInt);
		UpdateTimer();
		if (FindObjectOfType<OtherWindowsManager>() != null)
		{
			OtherWindowsManager.Instance.ShowWindow(window, priority);
		}
		else
		{
			NGUITools.SetActive(window, true);
		}
	}

	// Shows the time the sale has left; false once it has expired.
	private bool UpdateTimer()
	{
		TimeSpan remaining = sale.expirationTime - DateTimeCheat.UtcNow;
		if (remaining < TimeSpan.Zero)
		{
			remaining = TimeSpan.Zero;
		}
		// Hours are not wrapped at 24: 1 day, 2 h, 5 min and 9 s shows as "26:05:09".
		timerLabel.text = string.Format("{0}:{1}:{2}", Math.Truncate(remaining.TotalHours).ToString("00"), remaining.Minutes.ToString("00"), remaining.Seconds.ToString("00"));
		return remaining > TimeSpan.Zero;
	}

	private void Buy(GameObject sender)
	{
		// A sale with no package has no purchase id, so the store opens instead.
		string id = package == null ? null : SalesHandler.GetPurchaseIdBySale(sale);
		CloseCurrentWindow();
		if (id == null)
		{
			StoreController.GetInstance().ShowBuyWindow();
			return;
		}
		PurchaseProxy.PurchaseSale(id, sale.saleType, package.SalePrice);
	}
}
