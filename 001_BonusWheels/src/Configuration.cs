/*
 * Parses the settings JSON once in the constructor and hands each top-level section to the reader
 * class for it. Each reader copies its fields into read-only members, and nothing changes after
 * construction. The store and game readers turn names into enum values, so a settings name that
 * matches no member stops the whole load with an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using pririto.storage;

/// <summary>
/// The app's settings (Resources/settings/app.json): the application ("app"), the store ("store"), the
/// achievements' ids ("achievements"), the game's features ("game") and the Adjust event tokens ("adjust").
/// </summary>
public class Configuration
{
	public readonly ApplicationConfig appConfig;
	public readonly StoreConfig storeConfig;
	public readonly AchievementsConfig achievementsConfig;
	public readonly GameConfig gameConfig;
	public readonly AdjustConfig adjustConfig;

	public Configuration(string json)
	{
		// MiniJSON yields a dictionary for a JSON object; any other root gives null through the as
		// cast.
		JsonDictionary settings = new JsonDictionary(Json.Deserialize(json) as IDictionary);
		appConfig = new ApplicationConfig(settings.getJsonDictionary("app"));
		storeConfig = new StoreConfig(settings.getJsonDictionary("store"));
		achievementsConfig = new AchievementsConfig(settings.getJsonDictionary("achievements"));
		gameConfig = new GameConfig(settings.getJsonDictionary("game"));
		adjustConfig = new AdjustConfig(settings.getJsonDictionary("adjust"));
	}

	public class StoreConfig
	{
		public readonly GameCurrencyTheme CurrencyTheme = new GameCurrencyTheme();
		public readonly List<Consumable> availablePurchases;
		public readonly List<string> purchasePackages;
		public readonly bool scratchCardEnabled;
		public readonly float ScratchCardPriceThreshold;
		public readonly bool SubscriptionsEnabled;

		public StoreConfig(JsonDictionary store)
		{
			CurrencyTheme.name = store.getString("currency");
			// Enum.Parse is case-sensitive and throws on a name with no matching
			// StoreCurrencySprites member.
			CurrencyTheme.mainCurrencyType = (StoreCurrencySprites)Enum.Parse(typeof(StoreCurrencySprites), CurrencyTheme.name);
			// Each listed purchase is parsed by name, so "credits" gives Consumable.credits, while
			// "Credits" or an unknown name throws.
			availablePurchases = store.getList("availablePurchases").Select(c => (Consumable)Enum.Parse(typeof(Consumable), c.ToString())).ToList();
			purchasePackages = store.getList("purchasePackages").Select(p => p.ToString()).ToList();
			scratchCardEnabled = store.getBool("scratchCardEnabled");
			// A missing threshold reads as 0.
			ScratchCardPriceThreshold = store.getFloat("scratchCardPriceThreshold", 0f);
			SubscriptionsEnabled = store.getBool("subscriptionsEnabled");
		}
	}

	/// <summary>
	/// The game services' achievement ids, and whether the game has achievements.
	/// </summary>
	public class AchievementsConfig
	{
		public readonly bool enabledForGame;
		public readonly string SLOTS_COLLECT_DAILY_BONUS;
		public readonly string SLOTS_MAX_BET;
		public readonly string SLOTS_10_SPINS;
		public readonly string SLOTS_BIG_WIN;
		public readonly string SLOTS_REACH_LEVEL_7;

		/// <summary>
		/// Each id is copied as given; the reader adds no defaults of its own beyond what getString
		/// returns.
		/// </summary>
		public AchievementsConfig(JsonDictionary achievements)
		{
			enabledForGame = achievements.getBool("enabledForGame");
			SLOTS_COLLECT_DAILY_BONUS = achievements.getString("SLOTS_COLLECT_DAILY_BONUS");
			SLOTS_MAX_BET = achievements.getString("SLOTS_MAX_BET");
			SLOTS_10_SPINS = achievements.getString("SLOTS_10_SPINS");
			SLOTS_BIG_WIN = achievements.getString("SLOTS_BIG_WIN");
			SLOTS_REACH_LEVEL_7 = achievements.getString("SLOTS_REACH_LEVEL_7");
		}
	}

	/// <summary>
	/// The game's social features, its Facebook share, and the level at which each locked feature unlocks.
	/// </summary>
	public class GameConfig
	{
		public readonly bool socialEnabled;
		public readonly string facebookViralImage;
		public readonly string facebookRecommenderUrl;
		public readonly FeatureLockerConfig featureLockerConfig = new FeatureLockerConfig();

		public GameConfig(JsonDictionary game)
		{
			socialEnabled = game.getBool("socialEnabled");
			facebookViralImage = game.getString("facebookViralImage");
			facebookRecommenderUrl = game.getString("facebookRecommenderUrl");
			// The list is replaced rather than appended to. Each key under features becomes one
			// locked feature, named by the key, translated to its enum, and given the value as an
			// int unlock level; for example, a key mapped to 10 unlocks at level 10.
			featureLockerConfig.featureList = new List<FeatureLocker.LockedFeature>();
			foreach (KeyValuePair<string, object> feature in game.getJsonDictionary("features"))
			{
				FeatureLocker.LockedFeature locked = new FeatureLocker.LockedFeature();
				locked.featureName = feature.Key;
				locked.featureNameEnum = FeatureLockerConfig.TranslateStringToFeatureName(feature.Key);
				locked.unlockLevel = Convert.ToInt32(feature.Value);
				featureLockerConfig.featureList.Add(locked);
			}
		}
	}

	/// <summary>
	/// The Adjust event token of each event name that the Adjust tracker sends.
	/// </summary>
	public class AdjustConfig
	{
		private readonly JsonDictionary tokens;

		public AdjustConfig(JsonDictionary adjust)
		{
			// A missing tokens section gives an empty set, so LinkTokens then sets nothing.
			tokens = adjust.getJsonDictionary("tokens") ?? new JsonDictionary();
		}

		/// <summary>
		/// Passes each event name and its token, as a string, to the tracker's SetToken, one call
		/// per entry.
		/// </summary>
		public void LinkTokens(AdjustTracking tracking)
		{
			foreach (KeyValuePair<string, object> token in tokens)
			{
				tracking.SetToken(token.Key, token.Value.ToString());
			}
		}
	}
}
