/*
 * Builds one purchase record. Rewards are summed per type in a dictionary, and handler
 * instructions are kept in a list that allows no duplicates. The JSON constructor reads id, type,
 * scale and price, then adds the package's total credits as the credits reward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using pririto.storage;

// One purchase: the package bought (id, price, kind), the rewards it gives, the instructions its handlers follow and
// what the handlers added to it.
public class PurchaseModel
{
	private const string CREDITS = "credits";

	/// <summary>
	/// Keyed by reward type, and AddReward accumulates amounts: adding 100 and then 50 credits
	/// holds 150.
	/// </summary>
	private readonly Dictionary<string, decimal> rewards = new Dictionary<string, decimal>();
	private readonly List<PurchaseCommands> instructions = new List<PurchaseCommands>();

	public string Id { get; set; }
	public SaleType SaleType { get; set; }
	public Consumable PurchaseType { get; set; }
	public int PurchaseScale { get; set; }
	public float SalePrice { get; set; }
	public float TargetSalePrice { get; set; }
	public TrackerPurchasePoints TrackerPurchasePoint { get; set; }
	public decimal VipAddedCredits { get; set; }
	public bool VipApplied { get; set; }
	public bool ClubsApplied { get; set; }
	public string LTOModifier { get; set; }
	public decimal ScratchCardAmount { get; set; }
	public Consumable TypeOfScratchcard { get; set; }

	public PurchaseModel()
	{
		Id = string.Empty;
	}

	// A package as the store sells it, with its credits.
	public PurchaseModel(JsonDictionary package)
	{
		Id = package.getString("id", string.Empty);
		SetPackage(package);
		AddReward(CREDITS, PackagesManager.GetTotalAmountByPackage(package, CREDITS));
	}

	public decimal Credits
	{
		get
		{
			// If no credits reward was added, TryGetValue leaves the default, so Credits is 0.
			decimal credits;
			rewards.TryGetValue(CREDITS, out credits);
			return credits;
		}
	}

	public string LocalPrice
	{
		// The price is always shown in dollars with the invariant culture; for example, 4.99 shows
		// as "$4.99".
		get { return SalePrice.ToString("$0.00", CultureInfo.InvariantCulture); }
	}

	public void SetPackage(JsonDictionary package)
	{
		Consumable type;
		// A missing or unrecognised type falls back to Consumable.credits.
		PurchaseType = Enum.TryParse(package.getString("type"), out type) ? type : Consumable.credits;
		PurchaseScale = package.getInt("scale");
		SalePrice = package.getFloat("price");
	}

	public void AddReward(string type, decimal amount)
	{
		decimal current;
		rewards.TryGetValue(type, out current);
		rewards[type] = current + amount;
	}

	public int EasyAmountsValidCount()
	{
		// Counts reward types whose summed amount is non-zero, so a type added with 0 is not
		// counted.
		return rewards.Values.Count(amount => amount != 0);
	}

	public void AddInstruction(PurchaseCommands instruction)
	{
		// Repeated instructions are ignored, so each instruction appears at most once.
		if (!instructions.Contains(instruction))
		{
			instructions.Add(instruction);
		}
	}

	public bool ContainsInstruction(PurchaseCommands instruction)
	{
		return instructions.Contains(instruction);
	}
}
