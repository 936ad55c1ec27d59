/*
 * Base class for seasonal sales. Init stores the sale definition, builds a PlayerPrefs key from
 * the sale type and loads saved state, so it must run before the other methods. Subclasses supply
 * Encode and Decode for their state, which PersistState and LoadState convert to and from JSON.
 * Subclasses also override ProcessCurrentSale and ProcessPurchase to apply their rules.
 */
using System.Collections.Generic;
using UnityEngine;

using pririto.storage;

public abstract class SeasonalSaleHandler
{
	public SaleType saleType { get; private set; }
	public SeasonalSaleDefinition saleDefinition { get { return this.sdef; } }

	private bool _showSaleWindow;
	protected string seasonalPrefKey;
	protected bool saleProcessed = false;
	protected float minPackagePrice = 0;
	protected bool saleCompleted = false;
	protected SeasonalSaleDefinition sdef;

    public virtual void Init(SeasonalSaleDefinition def)
	{
		this.saleType = def.type;
		this.seasonalPrefKey  = "seasonal_sale_" + this.saleType;
		this.sdef = def;

        LoadState();
    }

	public virtual void ProcessCurrentSale(ref Sale sale)
	{
		if (sale == null)
			return;
		
		// Setting the ref sale to null hides it from the caller before the start date or once the
		// sale is completed.
		if (DateTimeCheat.Now < sdef.startDate || saleCompleted)
		{
			sale = null;
			return;
		}
		
		// The price point is chosen once per session, because saleProcessed is not saved.
		if (saleProcessed)
			return;

		sale.pricePoint = SalesHandler.ChoosePriceForTimedSale(minPackagePrice);
		sale.packageIndex = SalesHandler.GetPackageIndexForSale(sale.pricePoint);

		saleProcessed = true;
	}
	
	public virtual void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
	}
	
	public virtual void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
		failedPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store); 
	}

    public virtual void ResetSale()
	{
        PlayerPrefs.DeleteKey(seasonalPrefKey);
        PlayerPrefs.Save();

        saleProcessed = false;
    }
	
	public void PersistState()
	{
		Dictionary<string, object> data = Encode ();
		
		if(data == null)
			return;
		
		string json = MiniJSON.Json.Serialize(data);
		PlayerPrefs.SetString(seasonalPrefKey, json);
		PlayerPrefs.Save ();
	}
	
	public void LoadState()
	{
		if (PlayerPrefs.HasKey(seasonalPrefKey)) {
			var json = PlayerPrefs.GetString(seasonalPrefKey, "{}") as string;
			var decoded = MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
			Decode(new JsonDictionary(decoded));
		}
	}
	
	protected virtual void Decode(JsonDictionary decoded)
	{

	}

	protected virtual Dictionary<string, object> Encode()
	{
		return null;
	}
}
