using System;
using System.Collections.Generic;
using UnityEngine;

// The game's side of the ad networks. A purchaser or an excluded game sees no ads. Interstitials (Chartboost first,
// else AppLovin) come at start and after a losing spin, at most once every GamesToShowAds spins and once the ADS
// feature is unlocked. The rewarded video is offered once after each server update; the ad network calls
// RewardedVideosCallback when it was watched. The Force switches are the debug panel's.
public static class AdsWrapper
{
	private const string FTUX_VIDEO_KEY = "ads_ftux_video_applied";

	private static readonly List<GlobalGameNames.GameNames> excludedGames = new List<GlobalGameNames.GameNames>();

	private static bool initialized;
	private static bool forceAds;
	private static bool chartboostOnly;
	private static bool applovinOnly;
	private static int playsAtLastInterstitial;

	public static bool ShowingVideoAd { get; set; }
	public static bool ShowingIAPWindow { get; set; }
	public static bool ShowVideoPopup { get; set; }
	public static bool ReadyToGuaranteeAWin { get; set; }
	public static bool HackVideoAds { get; private set; }
	public static Action RewardedVideosCallback { get; set; }

	// The first watched video's guaranteed win is given once per install.
	public static bool FTUXWatchingVideoApplied
	{
		get { return PlayerPrefs.GetInt(FTUX_VIDEO_KEY) == 1; }
		set
		{
			PlayerPrefs.SetInt(FTUX_VIDEO_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsPurchaser()
	{
		return App.Player != null && (App.Player.NumPurchase > 0 || App.Player.TotalPurchase > 0f);
	}

	// False when the running game shows no ads.
	public static bool ExcludedGamesFilter()
	{
		return !excludedGames.Contains(SlotsApp.game);
	}

	public static void Init()
	{
		initialized = true;
	}

	public static void Update()
	{
		ShowVideoPopup = true;
		AppLovinWrapper.LoadNextVideo();
	}

	public static bool InterstitialAdsEnabled()
	{
		if (forceAds)
		{
			return true;
		}
		return initialized && !IsPurchaser() && ExcludedGamesFilter() && FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.ADS, 1, true);
	}

	public static bool VideoRewardsAvailable()
	{
		return (HackVideoAds || !IsPurchaser() && ExcludedGamesFilter()) && AppLovinWrapper.VideoReady;
	}

	public static void ShowPrestitial()
	{
		if (InterstitialDue())
		{
			ShowInterstitial("Startup");
		}
	}

	// True when something now covers the game: the no-ads offer, which a due interstitial gives way to, or the
	// interstitial.
	public static bool ShowIngameInterstitial()
	{
		return InterstitialDue() && (AdsNonBuyerScore.Instance.DisplayPopup() || ShowInterstitial("Ingame"));
	}

	public static void ForceAdsToShow()
	{
		forceAds = true;
	}

	public static void ForceVideoAdsToShow()
	{
		HackVideoAds = true;
		AppLovinWrapper.LoadNextVideo();
	}

	public static void ForceChartboostOnly()
	{
		forceAds = true;
		chartboostOnly = true;
		applovinOnly = false;
	}

	public static void ForceApplovinOnly()
	{
		forceAds = true;
		applovinOnly = true;
		chartboostOnly = false;
	}

	private static bool InterstitialDue()
	{
		if (ShowingVideoAd || ShowingIAPWindow)
		{
			return false;
		}
		if (!forceAds && App.Player.LifetimePlays - playsAtLastInterstitial < SlotsGeneralSettings.GamesToShowAds)
		{
			return false;
		}
		return InterstitialAdsEnabled();
	}

	private static bool ShowInterstitial(string location)
	{
		if (ChartboostPlugin.Started && !applovinOnly)
		{
			ChartboostPlugin.ShowInterstitial(location);
		}
		else if (AppLovinWrapper.Initialized && !chartboostOnly)
		{
			AppLovinWrapper.ShowInterstitial(location);
		}
		else
		{
			return false;
		}
		playsAtLastInterstitial = App.Player.LifetimePlays;
		return true;
	}
}
