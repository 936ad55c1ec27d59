using System;
using System.Collections.Generic;
using UnityEngine;

// The player's VIP standing. VIP points come with purchases (a point a dollar, twice as many while the VIP Fast
// Track perk runs) and set the level (1 and up) by the VIP economy's required points; each level gives its bonus
// percent of the credits of every purchase, twice that on a non-buyer's first purchase.
public class VipHandler : DefaultHandler<VipHandler>
{
	private const int CURRENT_ECON = 2;
	private static readonly float[] purchasePercents = { 0.1f, 0.2f, 0.3f, 0.5f, 0.75f, 1f };
	// The dollars spent that made each old (before VIP points) level from 1 up.
	private static readonly float[] oldLevelSpending = { 1.99f, 19.99f, 49.99f, 99.99f, 199.99f };

	private readonly Dictionary<string, int> vipPointsRewarded = new Dictionary<string, int>();

	public int UnreadVipGiftHistoryCount { get; set; }

	public Dictionary<string, int> VipPointsRewarded
	{
		get { return vipPointsRewarded; }
	}

	public static bool IsNonBuyerWithReminderSale
	{
		get { return SalesHandler.NonBuyer && DefaultHandler<SalesHandler>.Instance.IsNonPurchaseSaleActive(); }
	}

	public static bool IsFirstQualifyingPurchase
	{
		get { return SalesHandler.NonBuyer && !IsNonBuyerWithReminderSale; }
	}

	public static int GetVIPLevelOld(float totalPurchased)
	{
		int level = 0;
		while (level < oldLevelSpending.Length && totalPurchased >= oldLevelSpending[level])
		{
			level++;
		}
		return level;
	}

	private static List<Dictionary<string, int>> Levels(int econ)
	{
		return VipEconomy.GetVipConfiguration(econ);
	}

	public int GetVIPLevel(int points = -1, int econ = CURRENT_ECON)
	{
		if (points < 0)
		{
			points = App.Player.VipPonts;
		}
		List<Dictionary<string, int>> levels = Levels(econ);
		int level = 1;
		while (level < levels.Count && points >= levels[level]["req_points"])
		{
			level++;
		}
		return level;
	}

	public bool IsMaxLevel(int econ)
	{
		return GetVIPLevel(-1, econ) >= Levels(econ).Count;
	}

	public int GetRequiredPointsByIndex(int index, int econ)
	{
		List<Dictionary<string, int>> levels = Levels(econ);
		return levels[Mathf.Clamp(index, 0, levels.Count - 1)]["req_points"];
	}

	public int GetTotalPointsToEarnThisLevel(int level, int econ)
	{
		if (level >= Levels(econ).Count)
		{
			return 0;
		}
		return GetRequiredPointsByIndex(level, econ) - GetRequiredPointsByIndex(level - 1, econ);
	}

	public float GetLevelProgressPercent(int level, int points, int econ)
	{
		int total = GetTotalPointsToEarnThisLevel(level, econ);
		if (total <= 0)
		{
			return 1f;
		}
		return Mathf.Clamp01((points - GetRequiredPointsByIndex(level - 1, econ)) / (float)total);
	}

	public int GetConvertedVIPLevel(int level, int prevEcon, int currentEcon)
	{
		return Mathf.Clamp(level, 1, Levels(currentEcon).Count);
	}

	public float GetPurchasePercentWithoutFirst(int level = -1)
	{
		if (level < 1)
		{
			level = GetVIPLevel();
		}
		return purchasePercents[Mathf.Clamp(level - 1, 0, purchasePercents.Length - 1)];
	}

	public float GetPurchasePercentByLevel(int level = -1)
	{
		return GetPurchasePercentWithoutFirst(level) * (IsFirstQualifyingPurchase ? 2f : 1f);
	}

	public decimal GetAdditionalAmountByAmount(decimal amount, bool withFirstPurchaseBonus = true)
	{
		float percent = withFirstPurchaseBonus ? GetPurchasePercentByLevel() : GetPurchasePercentWithoutFirst();
		return Math.Round(amount * (decimal)percent, MidpointRounding.AwayFromZero);
	}

	public void SetVipPointsRewarded(string playerId, int points)
	{
		if (points > 0)
		{
			vipPointsRewarded[playerId] = points;
		}
		else
		{
			vipPointsRewarded.Remove(playerId);
		}
	}

	public int GetVipPointsRewarded(string playerId)
	{
		int points;
		vipPointsRewarded.TryGetValue(playerId, out points);
		return points;
	}

	// Adds the VIP bonus credits (unless the purchase says not to), then the purchase's VIP points.
	public void ProcessPurchase(ref PurchaseModel purchase)
	{
		if (!purchase.ContainsInstruction(PurchaseCommands.Do_Not_Add_VIP_Bonus))
		{
			decimal bonus = GetAdditionalAmountByAmount(purchase.Credits);
			purchase.VipAddedCredits = bonus;
			purchase.VipApplied = bonus > 0;
			App.Player.AddCredits(bonus, Events.PURCHASES_HANDLER);
		}
		int points = Mathf.RoundToInt(purchase.SalePrice);
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale6_VipFastTrack))
		{
			points *= 2;
		}
		App.Player.VipPonts += points;
	}
}
