/*
 * Picks, stores and serves the one sale offer the player currently sees. GetCurrentSale returns
 * the held sale while it is valid; otherwise CreateNewSale chooses one in a fixed order: a stepped
 * sale when hackedProgression is set, the game-of-the-week sale, an active seasonal sale from the
 * knobs config, or a weighted random pick among timed sale, reminder and subscription. Each new
 * sale gets an expiration time and is written to PlayerPrefs as JSON, then read back on awake.
 * Timed sale types come from a per-game list rebuilt on every query, and prices from the store's
 * credit price points. Seasonal sales are handed to a SeasonalSaleHandler created by reflection,
 * which also handles purchases flagged for sale processing.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Linq.Expressions;
using System.Reflection;

using UnityEngine;
using MiniJSON;

using pririto.storage;

public class SalesHandler : DefaultHandler<SalesHandler> 
{
	/// <summary>
	/// PlayerPrefs key for the current sale's JSON; ParseCurrentSale reads it and SaveCurrentSale
	/// writes it.
	/// </summary>
	private const string saleKey = "player_current_sale";
	private const string sufixGeneralSale = "_epic_sale";
	/// <summary>
	/// Filled from PlayerPrefs when the instance is built, and parsed again in AwakeLogic. Clean
	/// sets it to null until CreateNewSale replaces it.
	/// </summary>
	private Sale currentSale = ParseCurrentSale();
	
	private const int SAME_PURCHASED_SALE = 1;
	private const int ADOVE_MAX_SALE = 2;
	private const int SALE_WINDOWS = 5;

	/// <summary>
	/// Snapshot of the current sale taken on the purchase intent notification. ProcessPurchase and
	/// HandlePurchaseFailed judge the outcome against this snapshot, not against currentSale.
	/// </summary>
	private Sale purchaseIntentSale;
	TrackerPurchasePoints[] salePPoints = new TrackerPurchasePoints[]{TrackerPurchasePoints.Double_Up,TrackerPurchasePoints.Respin_Freespin,TrackerPurchasePoints.Perk_Banner};

	
	public Sale PurchaseIntentSale
	{
		get{return purchaseIntentSale;}
		set{purchaseIntentSale = value;}
	}
	
	/// <summary>
	/// Minutes a new sale stays valid, passed to AddMinutes by callers: 1 when hackedTime is set, 5
	/// for the VIP and CHALLENGES umbrella modes of one game, and 15 otherwise.
	/// </summary>
	private double GetExpirationTime()
	{
		if (hackedTime)
			return 1;
		
		if(SlotsApp.game == GlobalGameNames.GameNames.WheelOfOz)
		{
			switch(SlotsApp.umbrellaGame)
			{
				case UmbrellaGames.GameNames.VIP:
				case UmbrellaGames.GameNames.CHALLENGES:
					return 5;
				default:
					return 15;
			}
		}
		return 15;
	}

	/// <summary>
	/// hackedTime shortens expiry to one minute, hackedProgression makes CreateNewSale step through
	/// sales with CreateHackedSale, and hackedSale is that step counter.
	/// </summary>
	public bool hackedTime { get; set; }
	public bool hackedProgression { get; set; }
	public int hackedSale { get; set; }

	/// <summary>
	/// Drops the current sale, then builds and persists a new one straight away.
	/// </summary>
	public void Reset()
	{
		CleanAndReset();
	}

	/// <summary>
	/// Steps the counter through slots: slot 1 is a reminder, slot 2 game of the week, then
	/// subscription slots up to the value of SaleCategory.Subscription, then one slot per allowed
	/// timed sale. A slot that cannot be offered bumps the counter and falls through to the next
	/// test. Wrapping: with 7 allowed timed sales the cycle length is 11, so a counter of 10
	/// becomes 11, then 11 % 11 = 0, and the clamp lifts it to 1.
	/// </summary>
	private Sale CreateHackedSale()
	{
		hackedSale++;
		UpdateAllowedSalesForCurrentGame();
		int max_hackSales = 4 + allowedTimeSales.Length;
		hackedSale = hackedSale % max_hackSales;
		hackedSale = Mathf.Clamp(hackedSale, 1, max_hackSales);

		int OFFSET = 0;
		int OFFSET_1 = 2;
		// After the clamp, only a counter of 1 reaches this branch. A buyer at VIP level 1 or
		// lower gets neither reminder and moves to the next slot.
		if (hackedSale >= OFFSET && hackedSale < OFFSET_1)
		{
			Sale sale = new Sale();
			if (!NonBuyer && VipHandler.Instance.GetVIPLevel() > 1)
			{
				sale.saleType = SaleType.vip_reminder;
				sale.pricePoint = MaximumPurchase;
				return sale;
			}
			else if (NonBuyer)
			{
				sale.saleType = SaleType.non_purchasers_reminder;
				sale.pricePoint = MaximumPurchase;
				return sale;
			}
			else
			{
				hackedSale++;
			}
		}
		OFFSET_1 = 3;
		if (hackedSale < OFFSET_1)
		{
			if (MonoSingletonSelfGenerating<GameOfTheWeek>.Instance.isAvailable)
			{
				return new Sale() { saleType = SaleType.game_of_the_week };
			}
			else
			{
				hackedSale++;
			}
		}

		// The integer value of SaleCategory.Subscription marks the end of the subscription slots
		// and the start of the timed-sale slots.
		OFFSET_1 = (int)SaleCategory.Subscription;
		if (hackedSale < OFFSET_1)
		{
			if (ShowSubscription)
			{
				return new Sale() { saleType = SaleType.subscription };
			}
			else
			{
				hackedSale++;
			}
		}

		OFFSET = OFFSET_1;
		OFFSET_1 += allowedTimeSales.Length;
		if (hackedSale >= OFFSET && hackedSale < OFFSET_1)
		{
			// The timed type is picked by the counter's offset into allowedTimeSales. The price
			// index is that same offset, taken modulo the number of store price points, so
			// successive slots cycle through the prices.
			SaleType type = (SaleType) allowedTimeSales[hackedSale - OFFSET];
			int i = Mathf.Clamp((hackedSale - OFFSET) % STORE_pricePoints.Length, 0, STORE_pricePoints.Length-1);
			return createRandomTimedSale(type, STORE_pricePoints[i]);
		}
		// No slot matched, so the method runs again, which advances the counter once more.
		return CreateHackedSale();
	}

	/// <summary>
	/// Observer callback registered in AwakeLogic. Reading the sale through GetCurrentSale may
	/// first create and persist a new one.
	/// </summary>
	public void OnPurchaseIntent(Notification n)
	{
		purchaseIntentSale = GetCurrentSale();
	}
	
	/// <summary>
	/// Only purchases carrying the Process_Sale instruction are considered. They are forwarded only
	/// when a seasonal handler exists and both the current and the intent sale are set.
	/// </summary>
	public void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
		if (!failedPurchase.ContainsInstruction(PurchaseCommands.Process_Sale))
			return;

		if(seasonalHandler == null)
		{
			return;
		}
		if(currentSale == null || purchaseIntentSale == null)
		{
			return;
		}
			
		seasonalHandler.HandlePurchaseFailed(ref failedPurchase);
	}
	
	/// <summary>
	/// Returns null when sales are disabled and a sale is held that is not one of the three listed
	/// timed types, which stay visible below level 2. When no sale is held, a new one is created
	/// even while sales are disabled.
	/// </summary>
	public Sale GetCurrentSale()
	{
		if(!Enabled && currentSale != null && 
		   currentSale.saleType != SaleType.TimedSaleSS_VipLockedMachine && currentSale.saleType != SaleType.TimedSale11_2xClubChallengeContributions && currentSale.saleType != SaleType.TimedSale12_2xClubPoints)
		{
			return null;
		}
		
		// Dropping the held sale here makes the final CreateNewSale pick the game-of-the-week
		// sale.
		if(MonoSingletonSelfGenerating<GameOfTheWeek>.Instance.isAvailableAndMustShow)
			currentSale = null;
		
		// The seasonal handler may replace the sale or null it through the ref.
		ProcessSeasonalSale(ref currentSale);
		
		if (currentSale != null && currentSale.Valid)
		{
			return currentSale;
		}

		CreateNewSale();
		return currentSale;
	}
	
	/// <summary>
	/// Makes saleType the current sale. A pricePoint of 0 means any price, and an empty extraInfo
	/// means none. Every path that leaves a sale held resets its expiration and saves it.
	/// </summary>
	public void ForceSpecificSale(SaleType saleType, float pricePoint = 0, string extraInfo = "")
	{		
	
		//already have the sale so check if it is for the purchase intent	
		if(currentSale != null && currentSale.saleType == saleType
			&& (pricePoint == 0  || (currentSale.pricePoint == pricePoint))
			&& ((String.IsNullOrEmpty(currentSale.extraInfo) && String.IsNullOrEmpty(extraInfo)) || 
				(extraInfo.Equals(currentSale.extraInfo))))
		{
			currentSale.extraInfo = extraInfo;
			PersistCurrent();
			return;
		}
		
		// Stays 0 unless the requested price is one of the store price points; 0 lets
		// createRandomTimedSale choose the price itself.
		float forcePricePoint = 0;

		if (isTimeSale(saleType))
		{
			Clean();
			if(pricePoint > 0 && Array.IndexOf(STORE_pricePoints, pricePoint) >= 0)
			{
				forcePricePoint = pricePoint;
			}
			currentSale = createRandomTimedSale(saleType, forcePricePoint);
			// For this type, the caller's extraInfo replaces the random machine name chosen in
			// createRandomTimedSale.
			if (saleType == SaleType.TimedSaleSS_VipLockedMachine)
			{
				currentSale.extraInfo = extraInfo;
			}
		}
		else if (IsSeasonalSale(saleType))
		{
			// No seasonal sale is created here. An already held sale of the same type only gets
			// its price and package index updated.
			if(currentSale != null && currentSale.saleType == saleType)
			{
				if(pricePoint > 0 && Array.IndexOf(STORE_pricePoints, pricePoint) >= 0)
				{
					currentSale.pricePoint = pricePoint;
					currentSale.packageIndex = GetPackageIndexForSale(currentSale.pricePoint);
				}
			}
		}
		else if ((saleType == SaleType.non_purchasers_reminder && NonBuyer) || (saleType == SaleType.vip_reminder && !NonBuyer))
		{
			// A reminder is only forced when its type matches the player's buyer state. Otherwise
			// the held sale, if any, falls through and just gets a new expiration.
			Clean();
			currentSale = new Sale() { saleType = saleType, pricePoint = MaximumPurchase };
		}

		if (currentSale == null)
			return;

		// Reached from every branch, including a seasonal or reminder request that changed
		// nothing, so any held sale has its timer restarted.
		currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
		PersistCurrent();

	}
	
	/// <summary>
	/// Relies on enum order: every type numbered at or above TimedSale1_RespinOrFreespin counts as
	/// timed.
	/// </summary>
	private bool isTimeSale(SaleType saleType)
	{
		return ((int)saleType >= (int)SaleType.TimedSale1_RespinOrFreespin);
	}
	/// <summary>
	/// Seasonal types occupy the enum range from SeasonalSale_1 up to, but not including, the first
	/// timed type.
	/// </summary>
	private bool IsSeasonalSale(SaleType saleType)
	{
		return ((int)saleType >= (int)SaleType.SeasonalSale_1 && (int)saleType < (int)SaleType.TimedSale1_RespinOrFreespin);
	}
	
	/// <summary>
	/// Replaces the sale with a bare one of the given type. It sets no expiration and does not
	/// persist the sale.
	/// </summary>
	private void CleanAndCreateNew(SaleType saleType)
	{
		currentSale = new Sale(){ saleType = saleType };
	}
	
	/// <summary>
	/// Writes the sale and flushes PlayerPrefs to disk. currentSale must be non-null here, because
	/// SaveCurrentSale encodes it.
	/// </summary>
	private void PersistCurrent()
	{
		SaveCurrentSale();	
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Tried in order, and the first one that applies wins: the stepped sale, the game of the week,
	/// an active seasonal sale (which keeps the seasonal end date as its expiration), and then a
	/// random category.
	/// </summary>
	private void CreateNewSale()
	{
		if (hackedProgression)
		{
			currentSale = CreateHackedSale();
			currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
			PersistCurrent();
			return;
		}
		if (MonoSingletonSelfGenerating<GameOfTheWeek>.Instance.isAvailableAndMustShow)
		{
			currentSale = new Sale()
				{
					expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime()),
					saleType = SaleType.game_of_the_week
				};
			PersistCurrent();
			return;
		}
		Sale activeSale = GetActiveSeasonalSale();
		if(activeSale != null)
		{
			currentSale = activeSale;
			PersistCurrent();
			return;
		}

		SaleCategory saleCategory = getRandomSaleCategory();
		switch (saleCategory)
		{
			case SaleCategory.TimedSale:
				currentSale = createRandomTimedSale();
				break;
			case SaleCategory.Reminder:
				currentSale = new Sale()
					{
						saleType = NonBuyer ? SaleType.non_purchasers_reminder : SaleType.vip_reminder,
						pricePoint = MaximumPurchase
					};
				break;
			case SaleCategory.Subscription:
				currentSale = new Sale() { saleType = SaleType.subscription };
				break;
		}
		currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
		PersistCurrent();
	}
	
	/// <summary>
	/// Weights: a non-buyer gets reminder 2 and timed 1 (timed only if the game has timed sales),
	/// giving 2/3 against 1/3. A buyer gets timed 4, reminder 1 at VIP level 2 or above, and
	/// subscription 1 when shown. With all three, that is 4/6, 1/6 and 1/6.
	/// </summary>
	private SaleCategory getRandomSaleCategory()
	{
		RandomSet saleCategories = new RandomSet();
		if (NonBuyer)
		{
			saleCategories.add((int)SaleCategory.Reminder, 2);
			if (GameTimeSales.Length > 0)
				saleCategories.add((int)SaleCategory.TimedSale, 1);
		}
		else
		{
			if (GameTimeSales.Length > 0)
				saleCategories.add((int)SaleCategory.TimedSale, 4);
			if (VipHandler.Instance.GetVIPLevel() >= 2)
				saleCategories.add((int)SaleCategory.Reminder, 1);
			if (ShowSubscription)
				saleCategories.add((int)SaleCategory.Subscription, 1);
		}

		return (SaleCategory)saleCategories.roll();
	}
	/// <summary>
	/// Without a forced type, each allowed timed type is weighted 1 plus its purchase count. A type
	/// bought twice therefore weighs 3 against 1 for a type never bought.
	/// </summary>
	private Sale createRandomTimedSale(SaleType forceSaleType = SaleType.SLC_default_saletype, float forcePricePoint = 0)
	{
		Sale sale = new Sale();
		if(forceSaleType == SaleType.SLC_default_saletype)
		{
			RandomSet randomTimedSale = new RandomSet();
			for (int i = 0; i < allowedTimeSales.Length; i++)
			{
				SaleType type = (SaleType) allowedTimeSales[i];
				int weight = 1 + TimedSalesHandler.Instance.GetTimeSalesPurchasedCount(type.ToString());
				randomTimedSale.add(i, weight);
			}

			int randomIndex = randomTimedSale.roll();
			sale.saleType = (SaleType) allowedTimeSales[randomIndex];
		}
		else
		{
			sale.saleType = forceSaleType;
		}

		// This type always gets a random machine name and a price of at least 19.99. That price
		// overrides any forced price.
		if (sale.saleType == SaleType.TimedSaleSS_VipLockedMachine)
		{
			sale.extraInfo = LevelManager.GetRandomVipLockedMachineName();
			forcePricePoint = ChoosePriceForTimedSale(19.99f);
		}

		if(forcePricePoint != 0)
		{
			sale.pricePoint = forcePricePoint;
		}
		else
		{
			sale.pricePoint = ChoosePriceForTimedSale();
		}
		sale.packageIndex = GetPackageIndexForSale(sale.pricePoint);
		
		return sale;
	}

	/// <summary>
	/// Position of the price in the store list. A price not in the list gives -1, which clamps to
	/// index 0.
	/// </summary>
	public static int GetPackageIndexForSale(float pricePoint)
	{
		return Mathf.Clamp(Array.IndexOf(STORE_pricePoints, pricePoint), 0, STORE_pricePoints.Length - 1);
	}

	/// <summary>
	/// Candidates are the store prices at or above the larger of the last purchase price and
	/// minValue. Index i weighs 2^(count-i). With 4 prices all eligible, the weights are 16, 8, 4
	/// and 2, favouring earlier entries. If no price qualifies, the last entry is used.
	/// </summary>
	public static float ChoosePriceForTimedSale(float minValue = 0)
	{
		float min = Math.Max(MaximumPurchase, minValue);
		RandomSet randomPriceSet = new RandomSet();
		for(int i = 0; i < STORE_pricePoints.Length; i ++)
		{
			if (min <= STORE_pricePoints[i])
			{
				int weight = (int)Math.Pow(2, (STORE_pricePoints.Length - i));
				randomPriceSet.add(i, weight);
			}
		}
		if (randomPriceSet.count() == 0)
		{
			randomPriceSet.add(STORE_pricePoints.Length - 1, 1);
		}
		int randomIndex = randomPriceSet.roll();
		return STORE_pricePoints[randomIndex];
	}

	/// <summary>
	/// Static so it can serve as the field initializer. Without a stored key, it returns a sale
	/// that expired two days ago rather than null.
	/// </summary>
	private static Sale ParseCurrentSale()
	{
		if (PlayerPrefs.HasKey(saleKey))
		{
			string data = PlayerPrefs.GetString(saleKey, "{}");
			Dictionary<string, object> saleJSON = Json.Deserialize(data) as Dictionary<string, object>;
			Sale sale = new Sale();
			sale.Decode(saleJSON);
			return sale;
		}
		else 
		{
			return new Sale() { expirationTime = DateTime.UtcNow.AddDays(-2)};
		}
	}

	public void SaveCurrentSale()
	{
		PlayerPrefs.SetString(saleKey, currentSale.Encode());
	}

	private void CleanAndReset()
	{
		Clean();
		CreateNewSale();
	}

	private void Clean()
	{
		currentSale = null;
	}
	
	/// <summary>
	/// True for a non-buyer when either the held sale or the intent snapshot is the non-purchaser
	/// reminder.
	/// </summary>
	public bool IsNonPurchaseSaleActive()
	{
		if(NonBuyer && currentSale != null && currentSale.saleType == SaleType.non_purchasers_reminder)
		{
			return true;
		}
		
		if(NonBuyer && purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.non_purchasers_reminder)
		{
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Fetched from the store once and cached in a static field for the rest of the process.
	/// </summary>
	private static float[] STORE_pricePoints
	{
		get
		{
			if (store_pricePoints == null)
				store_pricePoints = StoreController.GetAvailablePricePoints(Consumable.credits);
			return store_pricePoints;
		}
	}

	/// <summary>
	/// Sales turn on from player level 2.
	/// </summary>
	public static bool Enabled
	{
		get
		{
			if (App.Player.level < 2)
				return false;
			return true;
		}
	}
	public static bool NonBuyer { get { return App.Player.TotalPurchase <= 0; } }
	/// <summary>
	/// Returns the player's last purchase price, which sets the price floor for reminders and timed
	/// sales.
	/// </summary>
	public static float MaximumPurchase { get { return App.Player.LastPurchasePrice; } }

	/// <summary>
	/// Offered when subscriptions are enabled in config, a SubscriptionHandler exists, and the
	/// player has no subscription or one whose status is not User_Subscribed.
	/// </summary>
	public bool ShowSubscription
	{
		get{
			if (!(App.Configuration.storeConfig.SubscriptionsEnabled))
			{
				return false;
			}
			else if (DefaultHandler<SubscriptionHandler>.Instance == null)
			{
				return false;
			}
			else if (DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription == null)
			{
				return true;
			}
			else
			{
				return !(DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription.Status == SubscriptionStatus.User_Subscribed);
			}
		}
	}

	/// <summary>
	/// Only VIP reminders, timed sales and seasonal sales map to a package: the single credits
	/// package nearest the sale price. All others get null.
	/// </summary>
	public static PurchaseModel GetNearestSalePackage(Sale sale)
	{
		if (sale.saleType == SaleType.vip_reminder || sale.IsTimedSale || sale.IsSeasonalSale)
		{
			List<PurchaseModel> list = StoreController.GetPackageList_NearestToPrice(Consumable.credits, sale.pricePoint, 1);
			if (list.Count > 0)
				return list[0];
		}
		return null;
	}

	/// <summary>
	/// Finds the credits package nearest the sale price, then the package next to it, cheaper or
	/// dearer as requested.
	/// </summary>
	public static PurchaseModel GetNextNearestSalePackage(Sale sale, bool cheaper = false)
	{
		List<PurchaseModel> list = StoreController.GetPackageList_NearestToPrice(Consumable.credits, sale.pricePoint, 1);
		if (list.Count == 0)
			return null;
		return StoreController.GetPackage_NearestPackPrice(Consumable.credits, list[0], cheaper);
	}

	/// <summary>
	/// Uses the last store price at or below the sale price (0 if none) to find a package. It
	/// scales that package's credits-per-price ratio by the sale price and 1.4, then rounds to a
	/// multiple of the game's modifier. Example: ratio 100000, sale 9.99, modifier 10000 gives
	/// 1,398,600, then 139.86, rounded to 140, which is 1,400,000. Returns -1 when no package is
	/// found.
	/// </summary>
	private static decimal GetCreditsAmountByPricePoint(float salePricePoint)
	{
		float lowestPricePoint = STORE_pricePoints.LastOrDefault(pricePoint => pricePoint <= salePricePoint);
		List<PurchaseModel> packages = StoreController.GetPackageList_NearestToPrice(Consumable.credits, lowestPricePoint, 1);
		if (packages.Count == 0)
			return -1;
		PurchaseModel package = packages[0];
		decimal creditsPackToPriceRatio = package.Credits/(decimal)package.SalePrice;
		decimal result = creditsPackToPriceRatio * (decimal)salePricePoint * 1.4m;
		decimal bonusRoundModifier = getBonusRoundModifier();
		decimal roundedResult = Math.Round(result / bonusRoundModifier, MidpointRounding.AwayFromZero) *bonusRoundModifier;
		return roundedResult;
	}

	const decimal SALE_BONUS = 0.4m;

	/// <summary>
	/// Rounding step per game and umbrella mode; every other case uses 10000.
	/// </summary>
	private static decimal getBonusRoundModifier()
	{
		if (SlotsApp.game == GlobalGameNames.GameNames.JungleDelights
			|| SlotsApp.game == GlobalGameNames.GameNames.SuperLocoCharms
			|| SlotsApp.game == GlobalGameNames.GameNames.TikiWheel
			|| SlotsApp.game == GlobalGameNames.GameNames.OceanOfFortunes)
		{
			return 100;
		}
		else if (SlotsApp.game == GlobalGameNames.GameNames.MoreGems) 
		{
			return 100;
		}
		else if (SlotsApp.game == GlobalGameNames.GameNames.WheelOfOz) 
		{
			if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.VIP 
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SUPER_LOCO_CHARMS
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.TIKI_WHEEL
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.JUNGLE_DELIGHTS
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.CHALLENGES
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.IGT_BAM
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.LightAndThunder)
			{
				return 100000;
			}
			else if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.MoreGems
				|| SlotsApp.umbrellaGame == UmbrellaGames.GameNames.OceanOfFortunes)
			{
				return 1000000;
			}
			else if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Halloween)
			{
				return 1000000;
			}
		}

		return 10000;
	}
	
	/// <summary>
	/// Timed and seasonal sales resolve through the stored packageIndex in the CREDITS package
	/// list, and VIP reminders through the nearest package. Other types log an error and return
	/// null.
	/// </summary>
	public static string GetPurchaseIdBySale(Sale sale)
	{
		if(sale.IsTimedSale || sale.IsSeasonalSale)
		{
			return PackagesManager.GetPackageByIndex(CREDITS, sale.packageIndex).getString("id", string.Empty);
		}
		else if (sale.saleType == SaleType.vip_reminder)
		{
			PurchaseModel package = GetNearestSalePackage(sale);
			return package == null ? null : package.Id;
		}
		else
		{
			D.LogClientError("NA", "default", null, "SalesHandler :: Missing ", sale.saleType.ToString().ToLower(), "in the config. Please add it.");
			return null;
		}
	}
	
	/// <summary>
	/// Rebuilds the per-game list on every read, so it reflects the current game and unlock state.
	/// </summary>
	public static int[] GameTimeSales
	{
		get 
		{
			UpdateAllowedSalesForCurrentGame();
			return allowedTimeSales; 
		}
	}	
	
	/// <summary>
	/// Perk types from the freshly built list, excluding Double_Up.
	/// </summary>
	public static int[] GameTimeSalesWithoutDoubleUp
	{
		get 
		{
			UpdateAllowedSalesForCurrentGame();
			return ( from t in timedSales 
					 where t != (int)SaleType.Double_Up && Sale.IsPerkByType((SaleType)t) 
					 select t ).ToArray(); 
		}
	}
	
	public static int[] GameTimedSalesPerks
	{
		get 
		{ 
			UpdateAllowedSalesForCurrentGame();
			return ( from t in timedSales 
					 where Sale.IsPerkByType((SaleType)t) 
			         select t ).ToArray();
		}
	}

	public static bool GameAllowsSale(SaleType sale)
	{
		UpdateAllowedSalesForCurrentGame();
		
		int check = (int)sale;
	
		foreach(int val in allowedTimeSales)
		{
			if (val == check)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Both are overwritten by each UpdateAllowedSalesForCurrentGame call. They hold the same
	/// entries, one as a list and one as an array.
	/// </summary>
	private static List<int> timedSales;
	private static int[] allowedTimeSales;
	private static float[] store_pricePoints;
	
	/// <summary>
	/// Games without a case get an empty list. With an empty list, getRandomSaleCategory never
	/// offers a timed sale. Some games add extra types only while locked machines remain or club
	/// features are unlocked.
	/// </summary>
	private static void UpdateAllowedSalesForCurrentGame()
	{
		timedSales = new List<int>();
		
		switch(SlotsApp.game)
		{
		case GlobalGameNames.GameNames.Halloween:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			timedSales.Add((int)SaleType.TimedSaleWO_credits);
			break;
		case GlobalGameNames.GameNames.SuperLocoCharms:
		case GlobalGameNames.GameNames.WheelOfOz:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			timedSales.Add((int)SaleType.TimedSaleWO_credits);
			if (LevelManager.StillHaveVipLockedMachines())
				timedSales.Add((int)SaleType.TimedSaleSS_VipLockedMachine);
			if (FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUB_CHALLENGES, 0, true) && MonoSingletonSelfGenerating<ChallengeManager>.Instance.GetCurrentChallenge() != null)
				timedSales.Add((int)SaleType.TimedSale11_2xClubChallengeContributions);
			if (FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12, true))
				timedSales.Add((int)SaleType.TimedSale12_2xClubPoints);
			break;
		case GlobalGameNames.GameNames.OasisOfPlenty:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.Double_Up);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			timedSales.Add((int)SaleType.TimedSaleWO_credits);
			break;
		case GlobalGameNames.GameNames.MoreGems:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			break;
		case GlobalGameNames.GameNames.Default:
		case GlobalGameNames.GameNames.TikiWheel:
		case GlobalGameNames.GameNames.OceanOfFortunes:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.Double_Up);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			break;
		case GlobalGameNames.GameNames.VikingForge:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.TimedSale3_ClubPoints);
			timedSales.Add((int)SaleType.Double_Up);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale8_4xFreeCoins);
			break;
		case GlobalGameNames.GameNames.JungleDelights:
			timedSales.Add((int)SaleType.TimedSale1_RespinOrFreespin);
			timedSales.Add((int)SaleType.Double_Up);
			timedSales.Add((int)SaleType.TimedSale4_UniquePurchase);
			timedSales.Add((int)SaleType.TimedSale6_3x);
			timedSales.Add((int)SaleType.TimedSale7_Perk_Booster);
			timedSales.Add((int)SaleType.TimedSale10_PerkBanner);
			timedSales.Add((int)SaleType.TimedSaleWO_credits);
			break;
		}

		// High-roller mode removes Double_Up from whichever list was built.
		if (HighRollerManager.isEnabled)
			timedSales.Remove((int)SaleType.Double_Up);

		allowedTimeSales = new int[timedSales.Count];
		timedSales.CopyTo(allowedTimeSales);
	}

	#region Seasonal Sales

	/// <summary>
	/// Parsed from the knobs on first use. The field stays null while the knobs are missing, so
	/// later reads try again.
	/// </summary>
	public SeasonalSaleDefinition[] avilableSeasonalSales
	{
		get
		{
			InitAvilabeSeasonalSales();
			return _seasonalSalesDefinition;
		}
	}

	private SeasonalSaleDefinition[] _seasonalSalesDefinition;

	private void InitAvilabeSeasonalSales()
	{
		if(_seasonalSalesDefinition == null)
		{
			Dictionary<string, object> seasonalSalesKnobs = App.Storage.getKnobs().getSeasonalSales() as Dictionary<string, object>;
			if(seasonalSalesKnobs == null)
				return;
			List<SeasonalSaleDefinition> seasonalSales = new List<SeasonalSaleDefinition>();
			foreach (KeyValuePair<string, object> item in seasonalSalesKnobs)
			{
				var seasonalSale = 
					GetSeasonalSaleFromKnobs(item.Key, new JsonDictionary(item.Value as System.Collections.IDictionary));
				
				if(seasonalSale != null)
					seasonalSales.Add(seasonalSale);
			}

			_seasonalSalesDefinition = new SeasonalSaleDefinition[seasonalSales.Count];
			seasonalSales.CopyTo(_seasonalSalesDefinition);
		}
	}
	
	/// <summary>
	/// Needs an entry keyed by Platform[0] as a string, with its enable flag set. The start date
	/// falls back to a fixed date, and the duration defaults to 20 days. Only the jackpotofferv2
	/// name yields a definition.
	/// </summary>
	private SeasonalSaleDefinition GetSeasonalSaleFromKnobs(string name, JsonDictionary config)
	{
		if (!config.Contains(DeviceProperties.Platform[0].ToString()))
		{
			return null;
		}
		JsonDictionary platformKnobsEntry = config.getJsonDictionary(DeviceProperties.Platform[0].ToString());
		if(!platformKnobsEntry.getBool("enable"))
		{
			return null;
		}
		DateTime startDate = DateTime.Parse(platformKnobsEntry.Contains("start") ? platformKnobsEntry.getString("start", string.Empty) : "10/03/2016");
		switch(name)
		{
			case "jackpotofferv2":
				return new SeasonalSaleDefinition(SaleType.SeasonalSale_JackpotOffer,
				                                  "JackpotOfferSaleHandler",
				                                  startDate,
				                                  startDate.AddDays(platformKnobsEntry.getInt("duration", 20)),
				                                  "icon_Jackpot",
				                                  false,
				                                  Color.red);
			default:
				return null;
		}
	}
	

	
	/// <summary>
	/// Null definitions are logged and skipped. When several windows contain the present time, the
	/// last one in the array wins. Windows are compared in local time, while the sale's expiration
	/// is converted to UTC.
	/// </summary>
	private Sale GetActiveSeasonalSale()
	{
		//Jungle delights should not get a seasonal sale.
		if(SlotsApp.game == GlobalGameNames.GameNames.JungleDelights)
		{
			return null;
		}
		
		InitAvilabeSeasonalSales();
		if(_seasonalSalesDefinition == null)
		{
			return null;
		}
		SeasonalSaleDefinition activeSeasonalDefinition = null;
		for(int i = 0; i < _seasonalSalesDefinition.Length; i++)
		{
			if(_seasonalSalesDefinition[i] == null)
			{
				Debug.LogError("Found null seasonal sale definition in _seasonalSalesDefinition array: " + PrettyPrint.printJSON(_seasonalSalesDefinition) + " continuing iteration for GetActiveSeasonalSale()");
				continue;
			}

			var seasonalDefinition = _seasonalSalesDefinition[i];
			if (DateTimeCheat.Now >= seasonalDefinition.startDate
			    && DateTimeCheat.Now < seasonalDefinition.endDate)
			{
				activeSeasonalDefinition = seasonalDefinition;
			}
		}

		if(activeSeasonalDefinition == null)
		{
			return null;
		}

		InstantiateSeasonalHandler(activeSeasonalDefinition);
		Sale activeSale = GenerateActiveSeasonalSale(activeSeasonalDefinition);
		ProcessSeasonalSale(ref activeSale);
		if(activeSale == null)
		{
			Debug.LogError("Failed to generate and process seasonal sale for seasonalDefinition: " 
			               + PrettyPrint.printJSON(activeSeasonalDefinition) + " Returning null for GetActiveSeasonalSale()");
		}
		return activeSale;
	}

	/// <summary>
	/// The sale expires at the seasonal end date in UTC, not after the usual minutes.
	/// </summary>
	private Sale GenerateActiveSeasonalSale(SeasonalSaleDefinition seasonal)
	{
		Sale result = new Sale();
		result.saleType = seasonal.type;		
		result.pricePoint = ChoosePriceForTimedSale();
		result.packageIndex = GetPackageIndexForSale(result.pricePoint);		
		result.expirationTime = seasonal.endDate.ToUniversalTime();			
		return result;
	}

	/// <summary>
	/// Keeps the current handler if it already serves this type; otherwise builds one from each
	/// matching definition.
	/// </summary>
	private void InstantiateSeasonalHandler(SaleType saleType)
	{
		//still the same handler no need to instantiate.
		if(seasonalHandler != null && seasonalHandler.saleType == saleType)
		{
			return;
		}
		InitAvilabeSeasonalSales();
		if(_seasonalSalesDefinition == null)
		{
			return;
		}
		for(int i = 0; i < _seasonalSalesDefinition.Length; i++)
		{
			if(_seasonalSalesDefinition[i].type == saleType)
			{
				InstantiateSeasonalHandler(_seasonalSalesDefinition[i]);
			}
		}
	}

	/// <summary>
	/// The controller string must name a type that loads and casts to SeasonalSaleHandler, and Init
	/// runs on the new handler at once.
	/// </summary>
	private void InstantiateSeasonalHandler(SeasonalSaleDefinition seasonal)
	{
		//still the same handler no need to instantiate.
		if(seasonalHandler != null && seasonalHandler.saleType == seasonal.type)
		{
			return;
		}

		Type handlerType = Type.GetType(seasonal.controller);
		seasonalHandler = (SeasonalSaleHandler)Activator.CreateInstance(handlerType);
		seasonalHandler.Init(seasonal);
	}

	/// <summary>
	/// Only valid seasonal sales are handed to the handler, which may change the sale through the
	/// ref.
	/// </summary>
	public void ProcessSeasonalSale(ref Sale sale)
	{
		if(sale == null || !sale.IsSeasonalSale || !sale.Valid)
		{
			return;
		}
		
		InstantiateSeasonalHandler(sale.saleType);
		if(seasonalHandler != null)
		{
			seasonalHandler.ProcessCurrentSale(ref sale);
		}
	}

	public SeasonalSaleHandler seasonalHandler { get; set; }

	/// <summary>
	/// Static access through the singleton. Returns null when there is no instance or the handler
	/// is not of type T.
	/// </summary>
	public static T GetSeasonalHandler<T>() where T : SeasonalSaleHandler
	{
		if(_Instance == null)
			return null;
		
		return _Instance.seasonalHandler as T;
	}
	#endregion

	/// <summary>
	/// A VIP reminder sale resets the sale on any purchase, whether or not it carries Process_Sale.
	/// For a seasonal sale, the sale window type is recorded on the purchase before the handler
	/// processes it.
	/// </summary>
	public void ProcessPurchase(ref PurchaseModel purchase)
	{
		if(purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.vip_reminder)
		{
			DefaultHandler<SalesHandler>.Instance.Reset();
		}
		else if(!purchase.ContainsInstruction(PurchaseCommands.Process_Sale) ||  purchaseIntentSale == null)
		{
			return;
		}
		else if(purchaseIntentSale.IsSeasonalSale)
		{
			purchase.LTOModifier = purchaseIntentSale.saleWindowType.ToString();
			InstantiateSeasonalHandler(purchaseIntentSale.saleType);
			if(seasonalHandler == null)
			{
				return;
			}
			seasonalHandler.ProcessPurchase(ref purchase);
		}
	}


	/// <summary>
	/// The static _initialized flag makes only the first awake build the timed list, reload the
	/// sale from PlayerPrefs and register the OnPurchaseIntent observer.
	/// </summary>
	protected override void AwakeLogic()
	{
		base.AwakeLogic();
		if (_initialized)
			return;
		
		UpdateAllowedSalesForCurrentGame();
		currentSale = ParseCurrentSale();
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseIntent");
		_initialized = true;
	}
	
	static private bool _initialized = false;
}
