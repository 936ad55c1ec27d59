/*
 * State loads lazily from two PlayerPrefs JSON strings together and is saved together after every
 * grant. Every read through Sales first drops sales whose time has run out, and those drop from
 * storage at the next Save. End times are stored as whole seconds since
 * JsonDictionary.UnixTimeZero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using pririto.storage;
using UnityEngine;

// The timed sales (perks) the player has running, each until its end time, and how many times each kind was
// granted; both kept in PlayerPrefs. Granting a running kind again extends it.
public class TimedSalesHandler : DefaultHandler<TimedSalesHandler>
{
	private const string SALES_KEY = "timed_sales";
	private const string COUNTS_KEY = "timed_sales_purchased";
	/// <summary>
	/// Every kind gets this duration through ChooseDurationForSaleType.
	/// </summary>
	private const int DURATION_MINUTES = 60;

	private List<TimedSale> sales;
	private JsonDictionary purchasedCounts;

	/// <summary>
	/// Loading here also fills purchasedCounts; any caller that writes the sales field must come
	/// through this property first.
	/// </summary>
	private List<TimedSale> Sales
	{
		get
		{
			if (sales == null)
			{
				Load();
			}
			sales.RemoveAll(s => s.GetRemainingActiveTime() <= TimeSpan.Zero);
			return sales;
		}
	}

	public static int ChooseDurationForSaleType(SaleType type)
	{
		return DURATION_MINUTES;
	}

	public bool IsTimedSaleActive(SaleType type)
	{
		return Sales.Any(s => s.saleType == type);
	}

	public bool IsAnyTimedSaleActive()
	{
		return Sales.Count > 0;
	}

	public List<TimedSale> GetAllActiveTimedSalesForCurrentMode()
	{
		return new List<TimedSale>(Sales);
	}

	public TimeSpan GetRemainingTimeForLTO(SaleType type)
	{
		TimedSale sale = Sales.FirstOrDefault(s => s.saleType == type);
		return sale == null ? TimeSpan.Zero : sale.GetRemainingActiveTime();
	}

	// The running sale's price point, else the price of the package nearest the player's last purchase.
	public float GetPricePointForLTO(SaleType type)
	{
		TimedSale sale = Sales.FirstOrDefault(s => s.saleType == type);
		return sale != null ? sale.pricePoint : StoreController.GetPackage_TargetPrice(Consumable.credits, App.Player.LastPurchasePrice).SalePrice;
	}

	/// <summary>
	/// Loads when needed, so counts can be read before any sale is touched.
	/// </summary>
	public int GetTimeSalesPurchasedCount(string saleType)
	{
		if (purchasedCounts == null)
		{
			Load();
		}
		return purchasedCounts.getInt(saleType);
	}

	// Runs the sale for durationMinutes (its kind's duration when 0), added to what is left of a running one.
	public void GrantSale(SaleType type, int durationMinutes, float pricePoint)
	{
		// Zero or a negative value falls back to the kind's duration, 60 minutes.
		if (durationMinutes <= 0)
		{
			durationMinutes = ChooseDurationForSaleType(type);
		}
		// Going through Sales loads the list and drops expired sales, so an expired kind counts as
		// not running.
		TimedSale sale = Sales.FirstOrDefault(s => s.saleType == type);
		if (sale == null)
		{
			// A new sale starts now and ends one duration later; a running one with 20 minutes
			// left and 60 added ends in 80.
			sale = new TimedSale { saleType = type, endTime = DateTimeCheat.UtcNow };
			sales.Add(sale);
		}
		sale.pricePoint = pricePoint;
		sale.endTime = sale.endTime.AddMinutes(durationMinutes);
		// The count rises on every grant, including extensions.
		purchasedCounts[type.ToString()] = GetTimeSalesPurchasedCount(type.ToString()) + 1;
		Save();
	}

	public void UnlockAllPerks(float pricePoint)
	{
		// Each perk is granted and saved in turn with its default duration, extending any that are
		// running.
		foreach (int perk in SalesHandler.GameTimedSalesPerks)
		{
			GrantSale((SaleType)perk, 0, pricePoint);
		}
	}

	private void Load()
	{
		sales = new List<TimedSale>();
		// Missing or non-list JSON gives an empty list, and entries whose type doesn't parse are
		// skipped.
		foreach (object item in Json.Deserialize(PlayerPrefs.GetString(SALES_KEY, "[]")) as List<object> ?? new List<object>())
		{
			JsonDictionary data = new JsonDictionary(item as Dictionary<string, object>);
			SaleType type;
			if (Enum.TryParse(data.getString("type"), out type))
			{
				sales.Add(new TimedSale { saleType = type, pricePoint = data.getFloat("price"), endTime = JsonDictionary.ConvertToUTC((long)data.getDecimal("end")) });
			}
		}
		purchasedCounts = new JsonDictionary(Json.Deserialize(PlayerPrefs.GetString(COUNTS_KEY, "{}")) as Dictionary<string, object>);
	}

	private void Save()
	{
		// Writes the in-memory list, which Sales already pruned, so expired sales are dropped from
		// storage too.
		PlayerPrefs.SetString(SALES_KEY, Json.Serialize(sales.Select(s => new Dictionary<string, object>
		{
			{ "type", s.saleType.ToString() },
			{ "price", s.pricePoint },
			{ "end", (long)(s.endTime - JsonDictionary.UnixTimeZero).TotalSeconds }
		}).ToList()));
		PlayerPrefs.SetString(COUNTS_KEY, Json.Serialize(purchasedCounts));
		// Flushes both keys to disk at once.
		PlayerPrefs.Save();
	}
}
