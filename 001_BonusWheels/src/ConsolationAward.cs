using System;
using System.Globalization;
using UnityEngine;

using Wellezo.Core.Util;

public class ConsolationAward : MonoBehaviour
{
	// caches if we make a purchase, and will save the amount
	// it allows multiple purchase receipts to be considered while retaining a minimum value to the award
	
	
	/**************************************************************/
	// ALL PURCHASES
	/**************************************************************/
	private static bool waitingToShowAtSpinEnd = false;
	
	private float consolationAwardPercentage = 0.25f;
	
	private static bool PlayerIsWhale
	{
		get
		{
			return App.Player.TotalPurchase > 90.0f; 
		}
	}
	private static float EstimatedCreditsPurchased
	{
		get
		{
			// this isn't used in the currrent version
			return App.Player.TotalPurchase * PackagesManager.GetAmountPerUnitSpent(); 
		}
	}
	// The cached value of the credits that would be granted.
	private static decimal StoredLowCreditsAward
	{
		set
		{
			PlayerPrefs.SetString("locred_award", value.ToString());
			PlayerPrefs.Save();
		}
		get
		{
			return decimal.Parse(PlayerPrefs.GetString("locred_award","0"), NumberStyles.Any);
		}
	}
	
	/**************************************************************/
	// UNITY/NGUI CALLBACKS
	// Get the pusrchase hooked up to the spinEnded
	/**************************************************************/
	
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		if (null == OOCFlow.Instance)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
	
	private void OnDataReady()
	{
		Initialize();
	}
	
	private bool isInitialized = false;
	private void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		
		isInitialized = true;
	}
	
	private void OnPurchaseCompleted(Notification n)
	{
		/* get the dictionary from the notification */
		PurchaseModel purchase = null;
		if (null != n && n.data.Contains("purchase")) // the dictionary isn't null and contains the key...        
		{
			purchase = (PurchaseModel)n.data["purchase"];
		}
		
		if (null == purchase)
		{
			return;
		}
		
		// the award is a quarter of the credits the player purchased
		decimal purchasedCreditAmount = purchase.Credits;
		decimal expectedCreditsPlusFake = purchasedCreditAmount * 0.25m;
		
		if (expectedCreditsPlusFake > StoredLowCreditsAward)
		{
			StoredLowCreditsAward = expectedCreditsPlusFake;
		}
	}
	
	// Because of the new OOC flow, I need a way for a calling script to make sure that
	// TryShowConsolation will show a result if it is later run.
	// I can't guarantee the call order of OnBonusEnd->OnSpinEnd, which colors
	// whether or not the game is truely at the end of its round or not.
	// So when the calling script does something at a specific time, it can check if 
	// GetReadyToGrantLowCreditAward can actually be made true, then when it
	// comes time to check for the award, theoretically the call will work.
	// If it's not readyToGive, it basically does nothing, allowing flexible calling order.
	public static bool GetReadyToGrantLowCreditAward()
	{
		if (StoredLowCreditsAward <= 0)
		{
			return false; // no low-credit award
		}
		
		waitingToShowAtSpinEnd = true; // doing what OnSpinEnded did when something was ready
		return true;
	}
	
	// manages an extra decoration if required at the end of a spin.
	private void OnSpinEnded(Notification notification)
	{
		if (!waitingToShowAtSpinEnd)
		{
			return; // do not resolve the caller of the spin end
		}
		
		TryShowConsolation();
		waitingToShowAtSpinEnd = false;
	}

	/**************************************************************/
	// AWARD VERIFICATION
	// Checking if a scene exit will have an award.
	/**************************************************************/
	
	public static bool TryShowConsolation()
	{
		if (!PlayerIsWhale)
		{
			return false; // not a whale, do not show a low-credit award
		}
		
		if (StoredLowCreditsAward <= 0)
		{
			return false; // no low-credit award
		}
		
		// show it now
		ConnectionlessPopupManager.GetWindow<ConsolationAwardPopup>().Show(StoredLowCreditsAward);
		
		StoredLowCreditsAward = 0;
		
		return true;
	}
}
