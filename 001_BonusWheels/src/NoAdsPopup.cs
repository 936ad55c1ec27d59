using UnityEngine;

// The window that offers a non-buyer the no-ads upgrade; AdsNonBuyerScore opens it once. Its buy button buys the
// upgrade of the settings' noAdsUpgrade key.
public class NoAdsPopup : MonoBehaviour
{
	[SerializeField] private GameObject buyButton;

	void Awake()
	{
		UIEventListener.Get(buyButton).onClick += Buy;
	}

	private void Buy(GameObject button)
	{
		PurchaseProxy.PurchaseRemoveAds(App.Configuration.appConfig.Key("noAdsUpgrade"));
	}
}
