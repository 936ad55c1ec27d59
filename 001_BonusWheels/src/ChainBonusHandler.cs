/*
 * Runs a chained purchase bonus. In an eligible game, each qualifying large credit or sale
 * purchase starts or extends a chain, and closing the chain pays out extra credits or unlocks
 * perks. ProcessPurchase picks a chain type on the first link and raises the level and total
 * credits on later ones, while CloseAndCollectBonusChain pays out and resets. Only the two chain
 * records and the last activated type are written to preferences, so an open chain lives in memory
 * only. Chain types alternate between activations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ChainBonusHandler : DefaultHandler<ChainBonusHandler> 
{
	private const string CHAIN_BONUS_KEY = "chain_bonus_handler_data";
	public const float MIN_ACTIVATION_PRICE_POINT = 19.99f;

	public enum ChainBonusType
	{
		None = 0,
		ChainBonus = 1,
		PyramidBonus = 2
	};

	ChainBonusType currentChainType = ChainBonusType.None;
	//to rotate chain bonus type
	ChainBonusType lastActivatedChainType = ChainBonusType.None;
	PurchaseModel _targetPackage;	//This is the package the player will be redirected to.

	int currentChainLevel = 0;

	decimal extraCredits = 0;
	decimal totalPurchasedCredits = 0;

	private static ChainBonusHandler _instance;

	private static bool _initialized = false;

	public int CurrentChainLevel { get { return currentChainLevel; } }
	public decimal TotalPurchasedCredits { get { return totalPurchasedCredits; } }
	public decimal ExtraCredits { get { return extraCredits; } }
	public int wwChainRecord { get; private set; }	
	public int playerChainRecord { get; private set; }
	/// <summary>
	/// Sale price of the purchase that opened the chain. It is also the price used to find the
	/// bonus package and to unlock perks.
	/// </summary>
	public float activationPricePoint { get; private set; }

	public ChainBonusType ChainBonusEnabled 
	{
		get
		{
			return currentChainType;
		}
	}

	public static bool isBonusEnabled
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Credits purchases qualify from 19.99 and sale purchases only from 99.99. Multiplier wheel
	/// purchases never count.
	/// </summary>
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		if( currentPurchase.PurchaseType != Consumable.credits && currentPurchase.PurchaseType != Consumable.sale)
			return;

		if( currentPurchase.PurchaseType == Consumable.credits && currentPurchase.SalePrice < MIN_ACTIVATION_PRICE_POINT)
			return;

		if(currentPurchase.PurchaseType == Consumable.sale && currentPurchase.SalePrice < 99.99f)
			return;

		if(currentPurchase.ContainsInstruction (PurchaseCommands.Process_Multiplier_Wheel))
			return;

		if( !isEnabled() )
			return;

		// The first qualifying purchase starts the chain at level 1 with no extra credits, so the
		// bonus only grows from the second link.
		if(currentChainType == ChainBonusType.None)
		{
			currentChainType = GetChainBonusType();
			currentChainLevel = 1;
			extraCredits = 0.0m;
			activationPricePoint = currentPurchase.SalePrice;
			_targetPackage = null;

			totalPurchasedCredits = currentPurchase.Credits + currentPurchase.VipAddedCredits;


			if( currentChainType == ChainBonusType.ChainBonus && playerChainRecord > wwChainRecord )
			{
				// When the player's record is above the worldwide record, there is a 20% chance of
				// raising the worldwide one. For a player record of 20, rounding 2 and 5 gives
				// Range(2, 5), which adds 2 to 4.
				if(UnityEngine.Random.Range(0, 100) < 20)
				{
					double record = playerChainRecord;
					wwChainRecord += UnityEngine.Random.Range( (int) Math.Round(record / 10d) , (int) Math.Round(record / 4d));
				}
			}

			SaveChainBonusStatus();
		}
		else
		{
			if(activationPricePoint == 0.0f)
				activationPricePoint = currentPurchase.SalePrice;
			totalPurchasedCredits += currentPurchase.Credits + currentPurchase.VipAddedCredits;
			currentChainLevel++;

			StoreViewUI.GetInstance().ClearStoreWindows();

			if(currentChainType == ChainBonusType.ChainBonus)
			{
				// At level 3 with 1000 total credits the multiplier is 2, giving 2000 extra
				// credits. The extra is recomputed from the running total each time rather than
				// added to.
				extraCredits = this.totalPurchasedCredits * (decimal)getChainBonusOfLevel(CurrentChainLevel);


				if(currentChainLevel > playerChainRecord)
				{
					playerChainRecord = currentChainLevel;
				}
			}
			else if(currentChainType == ChainBonusType.PyramidBonus)
			{
				extraCredits = this.totalPurchasedCredits * getPyramidBonusOfLevel(currentChainLevel);

			}
			SaveChainBonusStatus();
		}
	}

	
	/// <summary>
	/// A pyramid chain pays three times its purchased credits from level 3 on, and nothing below
	/// that.
	/// </summary>
	public static decimal getPyramidBonusOfLevel(int level)
	{
		if(level >= 3)
			return 3.0m;
		
		return 0.0m;
	}

	
	/// <summary>
	/// The multiplier is the level minus one and never negative: level 1 gives 0 and level 4 gives
	/// 3.
	/// </summary>
	public static float getChainBonusOfLevel(int level)
	{
		return Math.Max(level - 1, 0);
	}

	public void PurchaseBonusPackage()
	{
		PurchaseModel package = new PurchaseModel();
		package.Id = TargetPackage.Id;
		package.AddInstruction(PurchaseCommands.Do_Not_Fast_Lane);
		PurchaseProxy.Purchase(package);
	}

	public decimal AmountOfCreditsToPurchase
	{
		get 
        {
			return TargetPackage.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(TargetPackage.Credits, false);
		}
	}

	/// <summary>
	/// Resolved on first read from the credit package nearest the activation price, then cached.
	/// ProcessPurchase clears the cache only when a new chain starts.
	/// </summary>
	private PurchaseModel TargetPackage
	{
		get
		{
			//This only needs to be set once.  The best package in the chain will not change after the initial purchase.
			if(_targetPackage != null)
				return _targetPackage;

			//Get all the currently available chains.
			List<PurchaseModel> sortedPackages = StoreController.GetPackageList_NearestToPrice(Consumable.credits, activationPricePoint, 1); //Only grab the closest package.

			if (sortedPackages.Count > 0)
			{
				_targetPackage = sortedPackages[0];
			}

			return _targetPackage;
		}
	}

	/// <summary>
	/// The secret game always gets ChainBonus. Otherwise the type alternates with the last
	/// activated one, and with no history Range(1, 3) picks 1 or 2 at random.
	/// </summary>
	private ChainBonusType GetChainBonusType()
	{
		if(SlotsApp.game == GlobalGameNames.GameNames.game_secret ||
		   lastActivatedChainType == ChainBonusType.PyramidBonus)
			return ChainBonusType.ChainBonus;

		if(lastActivatedChainType == ChainBonusType.None)
			return (ChainBonusType)UnityEngine.Random.Range(1, 3);
		else
		{
			return lastActivatedChainType == ChainBonusType.ChainBonus ? 
				ChainBonusType.PyramidBonus : ChainBonusType.ChainBonus;
		}
	}

	public void CloseAndCollectBonusChain()
	{
		if(currentChainType == ChainBonusType.None)
			return;

		if(currentChainType == ChainBonusType.ChainBonus)
		{
			RewardPlayer(Consumable.credits, extraCredits);
		}
		else if(currentChainType == ChainBonusType.PyramidBonus)
		{
			// Pyramid perks need level 5 and pyramid credits need level 3, so a shorter pyramid
			// chain closes with no reward but still counts as the last activated type.
			if(currentChainLevel >= 5)
			{
				//all perks at last level
				DefaultHandler<TimedSalesHandler>.Instance.UnlockAllPerks((float)activationPricePoint);
			}

			if(currentChainLevel >= 3)
			{
				RewardPlayer(Consumable.credits, extraCredits);
			}
		}

		lastActivatedChainType = this.currentChainType;
		
		currentChainType = ChainBonusType.None;
		currentChainLevel = 0;
		totalPurchasedCredits = 0.0m;
		extraCredits = 0.0m;
		SaveChainBonusStatus();
	}

	

	void SaveChainBonusStatus()
	{
		Dictionary<string , object> chainBonusData = new Dictionary<string, object>();

		chainBonusData.Add("wwChainRecord", wwChainRecord);
		chainBonusData.Add("playerChainRecord", playerChainRecord);
		chainBonusData.Add("lastActivatedChainType" , (int)this.lastActivatedChainType);

		PlayerPrefs.SetString(CHAIN_BONUS_KEY, Json.Serialize(chainBonusData));

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Any missing key keeps the value already set, which is the default from Awake.
	/// </summary>
	void LoadChainBonusStatus()
	{
		if(!PlayerPrefs.HasKey(CHAIN_BONUS_KEY)) return;
		var chainBonusData = Json.Deserialize(PlayerPrefs.GetString(CHAIN_BONUS_KEY, "{}")) as Dictionary<string, object>;

		if(chainBonusData.ContainsKey("wwChainRecord"))
		{
			wwChainRecord = Convert.ToInt32(chainBonusData["wwChainRecord"]);
		}

		if(chainBonusData.ContainsKey("playerChainRecord"))
		{
			playerChainRecord = Convert.ToInt32(chainBonusData["playerChainRecord"]);
		}

		if(chainBonusData.ContainsKey("lastActivatedChainType"))
		{
			lastActivatedChainType = (ChainBonusType) Convert.ToInt32(chainBonusData["lastActivatedChainType"]);
		}
	}

	bool isEnabled()
	{
		switch(SlotsApp.game)
		{
			case GlobalGameNames.GameNames.game_27:
			case GlobalGameNames.GameNames.game_secret:
			case GlobalGameNames.GameNames.game_nightfly:
			case GlobalGameNames.GameNames.game_bigwinfiesta:
				return true;
			default:
				return false;
		}
	}

	private void Awake()
	{
		gameObject.transform.parent = null;
		DontDestroyOnLoad(gameObject);
		
		_instance = this;
		_initialized = true;

		// Defaults for a player with no saved data. They are set before loading so that stored
		// values override them.
		this.wwChainRecord = 14;
		this.playerChainRecord = 1;

		LoadChainBonusStatus();
	}

	public static ChainBonusHandler Instance
	{
		get 
		{
			if(_instance == null)
			{	
				GameObject go = new GameObject("ChainBonusHandler");
				_instance = go.AddComponent<ChainBonusHandler>();
			}
			return _instance;
		}
	}
}
