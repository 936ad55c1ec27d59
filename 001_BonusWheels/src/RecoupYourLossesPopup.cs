/*
 * Shows a one-time offer for the player to buy back the coins lost on the current machine since
 * the last recoup, plus an optional larger bonus pack priced near their last purchase.
 * ShowRecoupYourLossesPopup decides whether the popup appears, and enabling it computes the
 * losses, fills the labels and picks the package. The chosen amounts go into
 * RecoupYourLossesPurchaseHandler's saved values before a purchase starts, so the handler can
 * grant them later. A completed purchase of a matching recoup package clears those values and
 * hides the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RecoupYourLossesPopup : MonoBehaviour {
	/// <summary>
	/// Target prices passed to StoreController to find the reference store packs for the show/hide
	/// range in ShowRecoupYourLossesPopup.
	/// </summary>
	private const float COMPARE_PRIZE_BASE = 1.99f;
	private const float COMPARE_PRIZE_BASE_HIGH = 199.99f;
	
	[SerializeField] private UILabel lossesLabel;
	[SerializeField] private UILabel descriptionLabel;
	
	[SerializeField] private GameObject buyButton;
	[SerializeField] private UILabel buyCoinsLabel;
	[SerializeField] private UILabel buyAmountLabel;
	[SerializeField] private GameObject closeButton;
	[SerializeField] private ApplyGameColorTheme buyButtonColor;

	[SerializeField] private GameObject buyBonusButton;
	[SerializeField] private UILabel buyBonusCoinsLabel;
	[SerializeField] private UILabel buyBonusAmountLabel;

	/// <summary>
	/// Coins lost since the last recoup; set on each enable and read by both buttons' pricing.
	/// </summary>
	private decimal totalMachineLosses;

	private List<Dictionary<string, object>> recoupEconomyPackages = new List<Dictionary<string, object>>();
	/// <summary>
	/// Index into recoupEconomyPackages of the package offered by the main button; set by SetPrice
	/// and used by BuyLosses.
	/// </summary>
	private int purchasePackageIndex;

	private PurchaseModel bonusPurchase;
	
	/// <summary>
	/// Static so the values stay reachable outside this instance; reset to zero/false on every
	/// SetPrice before a bonus is chosen.
	/// </summary>
	public static decimal bonusPurchaseCredits;
	public static bool purchasingBonus = false;

	void Awake() {
		UIEventListener.Get(buyButton).onClick += BuyLosses;
		UIEventListener.Get(closeButton).onClick += ClosePopup;
		UIEventListener.Get(buyBonusButton).onClick += BuyBonus;

		// Keeps the part of the first store package id before "_credits" (e.g. "abc_credits_1"
		// gives "abc") and uses it to look up the recoup package set.
		string firstPackage = App.Configuration.storeConfig.purchasePackages[0];
		string package = App.Configuration.storeConfig.purchasePackages[0].Substring(0, firstPackage.IndexOf("_credits"));
		recoupEconomyPackages = PackagesManager.GetRecoupYourLossesPackages(package);

		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
	
	private void OnEnable() {
		// The baseline is moved up to the current total by HandlePurchase after a recoup, so this
		// difference restarts at zero after each recoup purchase.
		totalMachineLosses = MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLosses - MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLossesBeforeRecoup;
		
		SetLabels();
		SetPrice();
	}
	
	private void SetLabels() {
		buyCoinsLabel.text = lossesLabel.text = totalMachineLosses.ToString(Game.numberFormatInt);
		descriptionLabel.text = string.Format(
			Localization.Localize("recoup_your_losses", "You spent [ffffff]{0}[-] Coins in [ffffff]{1}[-]. Recoup your Coins for this one time only low price!", false),
			totalMachineLosses.ToString(Game.numberFormatInt), 
			LevelManager.CurrentLevel.displayName
		);
	}
	
	private void SetPrice() {
		// Walks from the last package down to index 1, stopping at the first whose VIP-boosted
		// quantity, scaled by base199CreditPackSize and rounded, is below the losses. If none
		// qualifies, the loop ends at index 0. Example: quantity 100 with vipBonusRate 0.5 gives
		// 150 before scaling.
		float vipBonusRate = VipHandler.Instance.GetPurchasePercentWithoutFirst(-1);

		purchasePackageIndex = recoupEconomyPackages.Count - 1;

		for(; purchasePackageIndex > 0; purchasePackageIndex--) {
			decimal totalCredits =  (decimal) (((float)recoupEconomyPackages[purchasePackageIndex]["quantity"]) * (1f + vipBonusRate));
			decimal creditesPriceIn199 = Math.Round(Game.base199CreditPackSize * totalCredits);
									
			if(totalMachineLosses > creditesPriceIn199) {
				break;
			}
		}

		PurchaseModel packageList = new PurchaseModel(new pririto.storage.JsonDictionary(recoupEconomyPackages[purchasePackageIndex]));

		buyAmountLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), packageList.LocalPrice);

		// The main button sits at x 20 when it is alone and moves to x -340 when the bonus button
		// is shown beside it, with its colour dropped from important to secondary.
		Vector3 buyButtonLocalPosition = buyButton.transform.localPosition;

		buyButton.transform.localPosition = new Vector3(
			20,
			buyButtonLocalPosition.y,
			buyButtonLocalPosition.z
		);
		buyButtonColor.applyColor = GameColorTheme.GameColorThemeSettings.ButtonImportant;
		

		buyBonusButton.SetActive(false);
		bonusPurchase = null;
		bonusPurchaseCredits = new decimal(0);
		purchasingBonus = false;

		//checks if the minapackage price is below what the player spent and set the bonus button as available
		if(float.Parse(recoupEconomyPackages[purchasePackageIndex]["price"].ToString()) < App.Player.LastPurchasePrice) {
			List<PurchaseModel> matchingPackages = StoreController.GetPackageList_NearestToPrice(Consumable.credits, App.Player.LastPurchasePrice, 1);
			
			if(matchingPackages != null && matchingPackages.Count > 0) {
				bonusPurchase = matchingPackages[0];
				bonusPurchaseCredits = bonusPurchase.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(bonusPurchase.Credits, false) + totalMachineLosses;
			}
		}
		
		//checks if a bonus package was selected
		if(bonusPurchase != null) {
			buyBonusCoinsLabel.text = bonusPurchaseCredits.ToString(Game.numberFormatInt);
			buyBonusAmountLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), bonusPurchase.LocalPrice);		
			
			buyButton.transform.localPosition = new Vector3(
				-340,
				buyButtonLocalPosition.y,
				buyButtonLocalPosition.z
			);
			buyBonusButton.SetActive(true);
			buyButtonColor.applyColor = GameColorTheme.GameColorThemeSettings.ButtonSecondary;			
		}

		buyButtonColor.ApplyColorTheme();
		// Saved here so the purchase handler can read the amounts once the store reports the
		// purchase.
		RecoupYourLossesPurchaseHandler.SavedCredits = totalMachineLosses;
		RecoupYourLossesPurchaseHandler.SavedBonus = bonusPurchaseCredits;
	}
	
	private void BuyLosses(GameObject sender) {
		purchasingBonus = false;
		RecoupYourLossesPurchaseHandler.SavedPurchasingBonus = purchasingBonus;
		// Writes the bonus flag and the saved amounts to disk before the store flow starts.
		PlayerPrefs.Save();
		PurchaseProxy.Purchase(recoupEconomyPackages[purchasePackageIndex]["id"].ToString());
	}

	private void BuyBonus(GameObject sender) {
		purchasingBonus = true;
		RecoupYourLossesPurchaseHandler.SavedPurchasingBonus = purchasingBonus;
		PlayerPrefs.Save();
		int indexBonusPackage = 0;
		// Finds the recoup package whose price equals the bonus store pack's sale price and buys
		// that id.
		for(; indexBonusPackage < recoupEconomyPackages.Count; indexBonusPackage++) {
			if(float.Parse(recoupEconomyPackages[indexBonusPackage]["price"].ToString()) == bonusPurchase.SalePrice) {
				break;
			}
		}
		
		PurchaseProxy.Purchase(recoupEconomyPackages[indexBonusPackage]["id"].ToString());
	}
	
	private void ClosePopup(GameObject sender) {		
		// Posts the scene-leave notification before hiding itself.
		NotificationCenter.DefaultCenter.PostNotification(this, "LeaveGameScene");

		NGUITools.SetActive(gameObject, false);
	}
	
	void OnPurchaseCompleted(Notification n) {
		PurchaseModel p = null;
		// Only purchases whose id contains one of this popup's package ids clear the saved state
		// and close the popup; other purchases are ignored.
		if(n != null && n.data.Contains("purchase")) {
			p = (PurchaseModel)n.data["purchase"];

			foreach(Dictionary<string, object> packageItem in recoupEconomyPackages) {
				if(p.Id.Contains(packageItem["id"].ToString())) {

					RecoupYourLossesPurchaseHandler.SavedCredits = new decimal(0);
					RecoupYourLossesPurchaseHandler.SavedBonus = new decimal(0);
					RecoupYourLossesPurchaseHandler.SavedPurchasingBonus = false;
					PlayerPrefs.Save();

					NGUITools.SetActive(gameObject, false);
					break;
				}
			}
		}
	}
	
	public bool ShowRecoupYourLossesPopup() {
		List<PurchaseModel> compare_prize = StoreController.GetPackageList_NearestToPrice(Consumable.credits, COMPARE_PRIZE_BASE, 1);
		PurchaseModel compare_prize_result = compare_prize[0];

		List<PurchaseModel> compare_prize_high = StoreController.GetPackageList_NearestToPrice(Consumable.credits, COMPARE_PRIZE_BASE_HIGH, 1);
		PurchaseModel compare_prize_high_result = compare_prize_high[0];

		// Shows the popup only when the losses since the last recoup exceed the VIP-boosted
		// credits of the pack nearest the low price and are below twice those of the pack nearest
		// the high price. Returns whether it was shown.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLosses - MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLossesBeforeRecoup
			  > compare_prize_result.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(compare_prize_result.Credits, false) &&
			  MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLosses - MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLossesBeforeRecoup
			  < (compare_prize_high_result.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(compare_prize_high_result.Credits, false)) * 2)
		{
			NGUITools.SetActive(gameObject, true);
			return true;
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
			return false;
		}
	}

}
