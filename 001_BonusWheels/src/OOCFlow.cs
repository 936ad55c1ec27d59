using UnityEngine;

// The out-of-credits flow of a scene that holds one: the consolation award when the player has one, else the
// store's out-of-credits message and then the store, until the store closes.
public class OOCFlow : MonoSingleton<OOCFlow>
{
	private bool showing;

	public static bool Showing
	{
		get { return Instance != null && Instance.showing; }
	}

	public static void Show()
	{
		if (Instance == null || ConsolationAward.TryShowConsolation())
		{
			return;
		}
		Instance.showing = true;
		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Auto_Store_Popup_OOC;
		StoreController.GetInstance().ShowOutOfCreditsMessage(showBuyWindowAfter: true);
	}

	void Awake()
	{
		CacheInstance();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}

	void OnStoreClose()
	{
		showing = false;
	}
}
