/*
 * Every window goes through ShowWindow, which turns the store camera on and queues the window with
 * StoreWindowManager. Update waits until the camera is on, the front is off and the manager is
 * idle, then either reopens the front or closes the store. The static ShowStoreWindowAfterReceipts
 * flag and the private resumeAfterMessage flag carry a purchase flow's wishes to that point, and
 * CloseStore clears both.
 */
using UnityEngine;

// The store's screen, in the store root (prefabs/StoreRoot): the store camera's layer, opened on its front (the
// packages) or just for its windows (receipts, messages) shown one at a time through the StoreWindowManager. Once
// those windows are closed with the front not showing, the store closes, unless a purchase asked to come back to
// the front. Closing it hands over to the StoreController.
public class StoreViewUI : MonoSingleton<StoreViewUI>
{
	/// <summary>
	/// Static, so it can be set without an instance; Update consumes it, and CloseStore clears it.
	/// </summary>
	public static bool ShowStoreWindowAfterReceipts;

	public string specialMode = "none";
	public CurrencyStatView statView;

	[SerializeField] private GameObject storeCamera;
	[SerializeField] private GameObject storeFront;
	[SerializeField] private GameObject closeButton;
	[SerializeField] private GameObject receiptWindow;
	[SerializeField] private UILabel receiptLabel;
	[SerializeField] private GameObject receiptButton;
	[SerializeField] private GameObject messageWindow;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private GameObject messageButton;
	[SerializeField] private PharaohsIdolBonusReceipt idolReceipt;

	/// <summary>
	/// Set only by the out-of-credits message, and consumed when the message window is closed.
	/// </summary>
	private bool resumeAfterMessage;

	public static StoreViewUI GetInstance()
	{
		// Logs an error when neither this store nor StoreRootOnDemand's instance exists; the
		// returned Instance can still be null.
		if (Instance == null && StoreRootOnDemand.Instance == null)
		{
			Debug.LogError("Failed to instantiate Store. :(");
		}
		return Instance;
	}

	void Awake()
	{
		CacheInstance();
		UIEventListener.Get(closeButton).onClick += sender => CloseStore();
		// Only hides the receipt; StoreWindowManager then shows its next queued window.
		UIEventListener.Get(receiptButton).onClick += sender => NGUITools.SetActive(receiptWindow, false);
		UIEventListener.Get(messageButton).onClick += OnMessageClosed;
		// The windows, the front and the camera all start off, so the store begins closed.
		NGUITools.SetActive(receiptWindow, false);
		NGUITools.SetActive(messageWindow, false);
		NGUITools.SetActive(storeFront, false);
		NGUITools.SetActive(storeCamera, false);
	}

	void Update()
	{
		// Acts only when windows were shown without the front and the last of them has closed.
		if (!StoreCameraActive() || storeFront.activeSelf || !StoreWindowManager.Instance.Idle)
		{
			return;
		}
		if (ShowStoreWindowAfterReceipts)
		{
			ShowStoreWindowAfterReceipts = false;
			// A purchase asked to return, so the front opens on the credits tab instead of
			// closing.
			OpenStore(Consumable.credits, false);
		}
		else
		{
			CloseStore();
		}
	}

	public bool StoreCameraActive()
	{
		return storeCamera != null && storeCamera.activeSelf;
	}

	public void OpenStore(Consumable tab, bool forceUpdateStoreStat)
	{
		// Tracks the opening only when the store was closed, not when the front opens over windows
		// already showing.
		if (!StoreCameraActive())
		{
			App.Tracker.track(Events.STORE_OPENED);
		}
		NGUITools.SetActive(storeCamera, true);
		// Switched off and on again so the front's enable handlers run even when it was already
		// showing.
		NGUITools.SetActive(storeFront, false);
		NGUITools.SetActive(storeFront, true);
		if (forceUpdateStoreStat && statView != null)
		{
			statView.ForceUpdate();
		}
	}

	public void CloseStore()
	{
		// Returns when already closed, so STORE_CLOSED and HandleStoreClose fire once for each
		// opening.
		if (!StoreCameraActive())
		{
			return;
		}
		// Queued windows are dropped and the flags cleared first, so nothing reopens the front
		// after closing.
		ClearStoreWindows();
		ShowStoreWindowAfterReceipts = false;
		resumeAfterMessage = false;
		NGUITools.SetActive(storeFront, false);
		NGUITools.SetActive(storeCamera, false);
		App.Tracker.track(Events.STORE_CLOSED);
		StoreController.Instance.HandleStoreClose();
	}

	public void RefreshTabs()
	{
		// Same off-then-on re-enable, but only while the front shows.
		if (storeFront.activeSelf)
		{
			NGUITools.SetActive(storeFront, false);
			NGUITools.SetActive(storeFront, true);
		}
	}

	public void UpdateStoreFront()
	{
		// Without includeInactive, only active StoreFrontWindow children are refreshed.
		foreach (StoreFrontWindow front in GetComponentsInChildren<StoreFrontWindow>())
		{
			front.Refresh();
		}
	}

	public void ClearStoreWindows()
	{
		StoreWindowManager.Instance.Clear();
	}

	public void ShowReceipts(PurchaseModel purchase)
	{
		receiptLabel.text = string.Format(Localization.Localize("store_receipt", "+{0} CREDITS", false), purchase.Credits.ToString(Game.numberFormatInt));
		ShowWindow(receiptWindow);
	}

	public void ShowConsolidatedReceipts(PurchaseModel purchase)
	{
		// Credits 1000 with VipAddedCredits 200 shows +1200, then (VIP +200).
		receiptLabel.text = string.Format(Localization.Localize("store_receipt_vip", "+{0} CREDITS (VIP +{1})", false),
			(purchase.Credits + purchase.VipAddedCredits).ToString(Game.numberFormatInt), purchase.VipAddedCredits.ToString(Game.numberFormatInt));
		ShowWindow(receiptWindow);
	}

	public void ShowPharaohsIdolBonusReceipt()
	{
		if (PharaohsIdolBonusReceipt.ReceiptNeedsDisplaying && idolReceipt != null)
		{
			ShowWindow(idolReceipt.gameObject);
		}
	}

	public void ShowScratchCard(PurchaseModel purchase, Consumable type)
	{
		ShowMessage(string.Format(Localization.Localize("scratch_card_won", "SCRATCH CARD: +{0} {1}", false), purchase.ScratchCardAmount.ToString(Game.numberFormatInt), type), false);
	}

	public void ShowNotification(string message, PromptType prompt, bool messageIsLocalizationKey)
	{
		// A localization key serves as its own fallback text.
		ShowMessage(messageIsLocalizationKey ? Localization.Localize(message, message, false) : message, false);
	}

	public void ShowPurchaseFailed()
	{
		// The tabs are re-enabled before the failure message is queued.
		RefreshTabs();
		ShowMessage(Localization.Localize("purchase_failed", "Your purchase was not completed.", false), false);
	}

	public void ShowOutOfCredits()
	{
		// The one message whose closing resumes play through StoreController.
		ShowMessage(Localization.Localize("out_of_credits", "You are out of credits!", false), true);
	}

	public void ShowVipWindow()
	{
		VipHandler vip = DefaultHandler<VipHandler>.Instance;
		// A purchase percent of 0.25 shows as 25.
		ShowMessage(string.Format(Localization.Localize("vip_bonus_with_variable_upper", "(VIP {0} BONUS +{1}%)", false),
			vip.GetVIPLevel(), (vip.GetPurchasePercentByLevel() * 100).ToString(Game.numberFormatInt)), false);
	}

	/// <summary>
	/// All messages share one label and one flag, both set when the message is queued.
	/// </summary>
	private void ShowMessage(string text, bool resumeAfterOutOfCredits)
	{
		messageLabel.text = text;
		resumeAfterMessage = resumeAfterOutOfCredits;
		ShowWindow(messageWindow);
	}

	private void ShowWindow(GameObject window)
	{
		// Turning the camera on lets Update close the store once these windows are done.
		NGUITools.SetActive(storeCamera, true);
		StoreWindowManager.Instance.Add(window);
	}

	private void OnMessageClosed(GameObject sender)
	{
		NGUITools.SetActive(messageWindow, false);
		// The flag is cleared before resuming, so one close resumes only once.
		if (resumeAfterMessage)
		{
			resumeAfterMessage = false;
			StoreController.Instance.ResumeAfterOutOfCredits();
		}
	}
}
