/*
 * Offer to buy a credit package for more challenge time after running out. On enable it picks a
 * package by the player's last purchase price, shows its credits and price, and swaps in a
 * purchase model tagged with the more-time instruction. A completed purchase with that tag
 * subscribes a one-time listener for the store closing. When the store closes, the window hides
 * and the challenge gets moreTime seconds and resumes. Closing without buying returns to the
 * out-of-time window.
 */
using System;
using UnityEngine;

public class FastFortuneGetChips : MonoBehaviour
{
	[SerializeField] private UILabel chipLabel;
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private UILabel progressLabel;
	[SerializeField] private GameObject purchaseButton;
	[SerializeField] private GameObject closeButton;
	[SerializeField] private UISlider[] sliders = new UISlider[2];
	private PurchaseModel targetPackage;
	private bool purchaseSuccess = false;
	private int moreTime = 60;

	void Awake()
	{
		UIEventListener.Get(purchaseButton).onClick += OnPurchaseButtonClicked;
		UIEventListener.Get(closeButton).onClick += OnCloseButtonClicked;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
	
	void OnEnable()
	{
		// get the Target package
		targetPackage = StoreController.GetPackage_TargetPrice(Consumable.credits, App.Player.LastPurchasePrice);
		// Shown credits include the VIP bonus for that amount.
		chipLabel.text = "+" + (targetPackage.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(targetPackage.Credits)).ToString(Game.numberFormatInt);
		// Trailing zeros are dropped: 4.99 shows "$4.99" and 5 shows "$5".
		priceLabel.text = targetPackage.SalePrice.ToString("$0.##");
		// The copy keeps only the Id; the added instruction lets OnPurchaseCompleted recognise
		// this purchase.
		PurchaseModel newPackage = new PurchaseModel();
		newPackage.Id = targetPackage.Id;
		newPackage.AddInstruction(PurchaseCommands.FastFortuneChallenge_More_Time);
		newPackage.TrackerPurchasePoint = TrackerPurchasePoints.Fast_Fortune;
		targetPackage = newPackage;
		SetSliders();
	}

	// Window functionality
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPurchaseCompleted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnStoreClose");
	}

	private void OnCloseButtonClicked(GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneOutOfTimePrompt>(128);	//Redirect to Out of time
		NGUITools.SetActive(gameObject, false);
	}

	private void OnPurchaseButtonClicked(GameObject sender)
	{
		PurchaseProxy.Purchase (targetPackage);
	}

	// Notifications
	void OnPurchaseCompleted (Notification n)
	{
		PurchaseModel purchasePack = null;

		if(n != null && n.data.Contains("purchase"))
		{
			purchasePack = (PurchaseModel)n.data["purchase"];
		}

		if(purchasePack != null && purchasePack.ContainsInstruction(PurchaseCommands.FastFortuneChallenge_More_Time))
		{
			// Store-close is subscribed only after a tagged purchase, and purchaseSuccess then
			// lets one close through.
			NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
			purchaseSuccess = true;
		}
	}

	void OnStoreClose()
	{
		if(!purchaseSuccess)
		{
			return;
		}

		purchaseSuccess = false;
		NGUITools.SetActive(gameObject, false);
		// SetTimer must come first: it sets the new end time and clears gameOver, then Continue
		// resumes the run with earlier progress kept.
		MonoSingleton<FastFortuneChallenge>.Instance.SetTimer(moreTime);
		MonoSingleton<FastFortuneChallenge>.Instance.Continue();
	}

	private void SetSliders()
	{
		float newSliderValue = MonoSingleton<FastFortuneChallenge>.Instance.ProgressPercent;
		
		for(int i = 0; i < sliders.Length; i++)
		{
			sliders[i].sliderValue = newSliderValue;
		}

		// 0.4737 becomes 47.37, truncated to "47%".
		progressLabel.text = Math.Truncate((double)(newSliderValue * 100)).ToString() + "%";
	}
}
