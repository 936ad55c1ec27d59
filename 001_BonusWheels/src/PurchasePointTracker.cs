/*
 * Records which store button the player clicked as the purchase point for the next purchase
 * request, and counts the click as a store visit for ad scoring.
 */
using UnityEngine;

public class PurchasePointTracker : MonoBehaviour
{
	[SerializeField]
	private TrackerPurchasePoints currentPoint;
	
	private void OnClick()
	{
		PurchaseProxy.CurrentPurchasePoint = currentPoint;

		// The lobby store button used inside the game scene counts as the game store button
		if ( currentPoint == TrackerPurchasePoints.Store_Lobby_Button && GameLevelLoadLogic.GetCurrentLoadedScene() == Game.GameScenes.game )
			PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Store_Game_Button;

		AdsNonBuyerScore.Instance.Call( AdsNonBuyerScore.Actions.Visit_Store );
	}
	
}
