/*
 * Grants the coins for a recoup purchase, using amounts the popup stored in PlayerPrefs before the
 * purchase started. The bonus flag chooses between the plain losses and the bonus total. After
 * granting, the machine's loss baseline is reset.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

public class RecoupYourLossesPurchaseHandler : SpecialPurchaseHandler {
	private const string PREF_CREDITS = "rcp_crdts";
	private const string PREF_BONUS = "rcp_bns";
	private const string PREF_BONUS_CREDITS = "rcp_bns_crdts";
	
	public override string PackageId {
		get {
			return "slots_recoup1";
		}
	}

	override public bool CanHandlePurchase(string id) {
		string firstPackage = App.Configuration.storeConfig.purchasePackages[0];
		// Derives the same package prefix as the popup and accepts any id containing one of the
		// recoup package ids.
		string package = firstPackage.Substring(0, firstPackage.IndexOf("_credits"));
		
		foreach(Dictionary<string, object> packageItem in PackagesManager.GetRecoupYourLossesPackages(package)) {
			if(id.Contains(packageItem["id"].ToString())) {
				return true;
			}
		}
		return false;
	}

	override public void HandlePurchase(ref PurchaseModel purchased) {
		decimal addCredits = SavedCredits;
		
		// The bonus total already includes the losses, so it replaces rather than adds to the
		// saved credits.
		if(SavedPurchasingBonus) {
			addCredits = SavedBonus;
		}
		
		App.Player.AddCredits(addCredits, "Not Tracked");
		
		purchased.AddReward(
			"credits",
			addCredits
		);
		
		// The granted amount was computed in advance, so these instructions keep the purchase flow
		// from adding a VIP bonus or vault share on top.
		purchased.AddInstruction(PurchaseCommands.Do_Not_Add_VIP_Bonus);
		purchased.AddInstruction(PurchaseCommands.Do_Not_Add_To_Vault);
		purchased.AddInstruction(PurchaseCommands.Recoup_Purchased);
		
		// Moves the baseline so the popup's next loss total starts from zero.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLossesBeforeRecoup = MonoSingletonSelfGenerating<SlotsEngine>.Instance.totalMachineSessionLosses;
	}

	public override void HandlePurchaseFailed () {
		base.HandlePurchaseFailed ();
	}
	
	public static decimal SavedCredits {
		get {
			// PlayerPrefs has no decimal type, so the value is stored as a string; a missing key
			// parses as zero.
			return decimal.Parse(
				PlayerPrefs.GetString(PREF_CREDITS, "0"),
				NumberStyles.Any
				);
		}
		set {
			PlayerPrefs.SetString(PREF_CREDITS, System.Convert.ToString(value));
		}
	}
	
	public static bool SavedPurchasingBonus {
		get {
			return PlayerPrefs.GetInt(PREF_BONUS, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(PREF_BONUS, (value ? 1 : 0));
		}
	}
	
	public static decimal SavedBonus {
		get {
			return decimal.Parse(
				PlayerPrefs.GetString(PREF_BONUS_CREDITS, "0"),
				NumberStyles.Any
				);
		}
		set {
			PlayerPrefs.SetString(PREF_BONUS_CREDITS, System.Convert.ToString(value));
		}
	}
}
