using UnityEngine;

public class StoreQueuePlaceHolder : MonoBehaviour
{
	void OnEnable( )
	{
		//if the store is not showing while the out-of-credits flow is, switch back to the store, since a placeholder was set.
		if ( !StoreViewUI.GetInstance().StoreCameraActive() && OOCFlow.Showing ) {
			StoreViewUI.GetInstance().OpenStore( Consumable.credits, true );
			PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Auto_Store_Popup_OOC;
		} else if( !OOCFlow.Showing ) {
			NGUITools.SetActive( gameObject, false );
		}
	}

	void Update( )
	{
		//once the store is no longer showing, the placeholder is no longer needed.
		if ( !StoreViewUI.GetInstance().StoreCameraActive() ) {
			NGUITools.SetActive( gameObject, false );
		}
	}
}
