using UnityEngine;

// The out-of-credits popup of a scene without an OOCFlow; its store button opens the store.
public class OutOfCreditsMessage : MonoBehaviour
{
	[SerializeField] private GameObject storeButton;

	void Awake()
	{
		UIEventListener.Get(storeButton).onClick += OpenStore;
	}

	private void OpenStore(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Auto_Store_Popup_OOC;
		StoreController.GetInstance().ShowBuyWindow();
	}
}
