/*
 * Packages come from PackagesManager's wheel list, and every call turns them into string values
 * with the invariant culture. A package with a chances entry grants that many spins, and any other
 * wheel package counts as the jackpot wedge. With no BonusWheelManager instance, the grant is
 * written to player data instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BonusWheels;

// The bonus wheel's packages ("wheel" in the store's packages): spins ("chances") and, last, the second jackpot wedge.
public class SpinWheelPurchaseHandler : SpecialPurchaseHandler
{
	private const string WHEEL = "wheel";

	public static List<Dictionary<string, string>> SpecialPurchases()
	{
		return PackagesManager.GetPackages(WHEEL)
			.Select(p => p.ToDictionary(e => e.Key, e => Convert.ToString(e.Value, CultureInfo.InvariantCulture)))
			.ToList();
	}

	public static void Purchase(string id)
	{
		PurchaseProxy.Purchase(id);
	}

	public override bool CanHandlePurchase(string id)
	{
		return SpecialPurchases().Any(p => p["id"] == id);
	}

	public override void HandlePurchase(ref PurchaseModel purchased)
	{
		string id = purchased.Id;
		// First throws if the id is not in the list; CanHandlePurchase checks against the same
		// list.
		Dictionary<string, string> pack = SpecialPurchases().First(p => p["id"] == id);
		BonusWheelManager manager = BonusWheelManager.Instance;
		if (pack.ContainsKey("chances"))
		{
			// A chances value that is not an integer makes int.Parse throw.
			int spins = int.Parse(pack["chances"]);
			if (manager != null)
			{
				manager.AddSpins(spins);
				manager.SpinsPurchased();
			}
			else
			{
				BonusWheelManager.AddSpinsToPlayerData(spins);
			}
		}
		else if (manager != null)
		{
			manager.JackpotWedgePurchased();
		}
		else
		{
			App.Player.Properties.SaveJackpotWedgePurchase(1);
		}
	}

	public override void HandlePurchaseFailed()
	{
		BonusWheelBuyWindow.onPurchaseFail();
	}
}
