/*
 * App component that starts the ad networks on the main thread for qualifying players and
 * refreshes ad state after each server update. initializeOnMainThread checks isComponentRequired,
 * then calls AdsWrapper.Init before setting up Chartboost and AppLovin. It logs how long that took
 * and finally shows a prestitial. When the app resumes, it clears AdsWrapper's video-ad and
 * purchase-window flags.
 */
using UnityEngine;
using System;

public class AdsComponent : AppComponent
{
    private bool initializedChartboost = false;
    private ChartboostPlugin chartboost;

    private bool amazonAdsInitialized = false;

    private bool applovinInitialized = false;

    public AdsComponent(string gameName, string gameObjectName) 
            : base(gameName, gameObjectName)
    {
        this.componentName = "AdsComponent";
    }

    public override bool RunInMainThread
    {
        get
        {
            return true;
        }
    }

    public bool ChartboostInitialized
    {
        get { return initializedChartboost; }
    }

    public void InitializeChartboost()
    {
        Debug.Log("GB: Chartboost init!");
        // Reads the Chartboost id and signature from app configuration. The flag is set only after
        // the plugin object is built, so if the constructor throws, ChartboostInitialized stays
        // false.
        chartboost = new ChartboostPlugin(this.App.Configuration.appConfig.Key("chartboostAppId"), this.App.Configuration.appConfig.Key("chartboostAppSignature"));
        initializedChartboost = true;
    }

    public bool AmazonAdsInitialized
    {
        get { return false; }
    }

    public void InitializeAmazonAds()
    {
    }

    public bool AppLovinInitialized
    {
        get { return applovinInitialized; }
    }

    public void InitializeAppLovin()
    {
        Debug.Log("GB: Applovin init!");
        // Hands AppLovinWrapper the game object name from the base class; the flag is set only if
        // Init returns normally.
        AppLovinWrapper.Init(GAME_OBJECT_NAME);
        applovinInitialized = true;
    }

	public static bool isComponentRequired() {
        // All four conditions must hold. A past purchaser, a low-end model, a
        // running-out-of-memory report or a false result from ExcludedGamesFilter each turns ads
        // off.
        return !AdsWrapper.IsPurchaser() && !AllowedDevices.isLowEndDevice() && !AllowedDevices.isRunningOutOfMemory() && AdsWrapper.ExcludedGamesFilter();
	}

    public override void initializeOnMainThread()
    {
        // When ads are not required nothing is set up, so both Initialized properties stay false
        // and no prestitial is shown.
        if (!isComponentRequired())
            return;

        DateTime startTime = DateTime.UtcNow;

        AdsWrapper.Init();

        Debug.Log("GB: AdsComponent init!");
        InitializeChartboost ();
        InitializeAppLovin ();

        Debug.Log ("PROFILING :: AdsComponent ends in " + (DateTime.UtcNow - startTime).TotalMilliseconds);
		AdsWrapper.ShowPrestitial ();
	}
    
    public override void onApplicationPause(bool pauseStatus)
    {
        // Only resuming matters; a pause call with true changes nothing.
        if (pauseStatus) return;

        // If either flag was set, both are reset together on resume.
        if (!AdsWrapper.ShowingVideoAd && !AdsWrapper.ShowingIAPWindow)
            return;

        AdsWrapper.ShowingVideoAd = false;
        AdsWrapper.ShowingIAPWindow = false;
    }

    public override void onInitialServerUpdate()
    {
        AdsWrapper.Update();
    }

    public override void onServerUpdate()
    {
        AdsWrapper.Update();
    }

}
