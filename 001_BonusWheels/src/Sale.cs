/*
 * Sales are stored as JSON: Encode writes the sale type by name and the expiry as Unix seconds,
 * and Decode reads them back, turning the seconds into UTC. The kind checks compare enum
 * positions, so they depend on the order in which SaleType is declared.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;

// A sale offered to the player: its kind, its price point and the credits package at that price, until it expires.
public class Sale
{
	public SaleType saleType;
	public float pricePoint;
	public int packageIndex;
	public DateTime expirationTime;
	public string extraInfo = string.Empty;
	public int saleWindowType;

	public bool IsTimedSale
	{
		// Every type declared from TimedSale1_RespinOrFreespin onward counts as timed, the credit
		// offers after the perks included.
		get { return saleType >= SaleType.TimedSale1_RespinOrFreespin; }
	}

	public bool IsSeasonalSale
	{
		get { return saleType >= SaleType.SeasonalSale_1 && saleType < SaleType.TimedSale1_RespinOrFreespin; }
	}

	public bool Valid
	{
		// Compared against DateTimeCheat.UtcNow, the same clock the sale window's timer uses.
		get { return saleType != SaleType.SLC_default_saletype && DateTimeCheat.UtcNow < expirationTime; }
	}

	// Perks are the timed sales that grant a limited-time effect rather than credits.
	public static bool IsPerkByType(SaleType type)
	{
		return type >= SaleType.TimedSale1_RespinOrFreespin && type <= SaleType.TimedSale12_2xClubPoints;
	}

	public string Encode()
	{
		return Json.Serialize(new Dictionary<string, object>
		{
			{ "saleType", saleType.ToString() },
			{ "pricePoint", pricePoint },
			{ "packageIndex", packageIndex },
			{ "expirationTime", (long)(expirationTime - JsonDictionary.UnixTimeZero).TotalSeconds },
			{ "extraInfo", extraInfo },
			{ "saleWindowType", saleWindowType }
		});
	}

	public void Decode(Dictionary<string, object> data)
	{
		JsonDictionary sale = new JsonDictionary(data);
		if (!Enum.TryParse(sale.getString("saleType"), out saleType))
		{
			// A missing or unknown name leaves the default type, which makes Valid false.
			saleType = SaleType.SLC_default_saletype;
		}
		pricePoint = sale.getFloat("pricePoint");
		packageIndex = sale.getInt("packageIndex");
		expirationTime = JsonDictionary.ConvertToUTC((long)sale.getDecimal("expirationTime"));
		extraInfo = sale.getString("extraInfo", string.Empty);
		saleWindowType = sale.getInt("saleWindowType");
	}
}
