/*
 * Sets up the analytics and attribution trackers and records app lifecycle events. On the main
 * thread it configures allowed devices and creates the currency, AppLovin, Amplitude, Adjust and
 * Facebook trackers. It then registers which event names each one forwards and attaches them to
 * App.Tracker. After that it logs the launch, the first session and the device properties, and
 * starts Helpshift. Pause and resume alternate between ending a session and logging a new login,
 * sharing the static session start time, pause intent and DoubleUpManager counters.
 */
using UnityEngine;

using pririto.data;
using pririto.plugins;
using pririto.storage;
using System;
using System.Collections.Generic;

public class TrackingComponent : AppComponent
{

    /// <summary>
    /// Names are sent through ToString as login_trigger, so renaming a member changes the tracked
    /// value. Organic starts at 1, so the rest run from 2 to 5.
    /// </summary>
    public enum AppLaunchTriggers
    {
        Organic = 1,
        Push_Notification,
        Deeplink,
        MoreGames,
        GameOfTheWeek
    }

    /// <summary>
    /// Reported by name as the Intent of an End Session event, then reset to None once that session
    /// ends.
    /// </summary>
    public enum AppPauseIntent
    {
        None,
        HelpShift,
        Transaction,
        Ads,
        Facebook,
        SmsInviter,
        Ratings
    }

    private string _gameObjectName;

    /// <summary>
    /// Created in initializeTrackers and null until then, so event registration and addTrackers
    /// must run after it.
    /// </summary>
    protected CurrencyTracker currencyTracker;
    protected AmplitudePlugin amplitude;
    protected AppLovinWrapper applovin;
    protected AdjustTracking adjustTracking;
    protected FacebookTracker facebookTracker;
    protected SingularPlugin singularTracker;
    private string moreGamesSourceGame = string.Empty;

    public TrackingComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
    {
        _gameObjectName = gameObjectName;
        componentName = "TrackingComponent";
    }

	/// <summary>
	/// Session start time shared by all instances, set when the type is initialized.
	/// TrackSession(false) and TrackLogin reset it, and End Session measures its duration from
	/// here.
	/// </summary>
	private static DateTime started = DateTime.UtcNow;
	private static AppPauseIntent currentIntent = AppPauseIntent.None;

    public override bool RunInMainThread
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Passed to the currency tracker when it is created. It defaults to the client version, and
    /// subclasses may override it.
    /// </summary>
    protected virtual string EconomyVersion
    {
        get
        {
            return DeviceIdPlugin.GetClientVersion();
        }
    }

    /// <summary>
    /// Returns a new list on each read; the default assignDebugIds reads it.
    /// </summary>
    protected List<string> DebugIds
    {
        get
        {
            return new List<string>()
            {
                "ip-F8B2ED63-F623-49DF-B431-D30B13E4CB9E",
                "ip-C0DD8C09-1A5F-4B69-A52E-4DC6D4996931",
                "ip-630C6EEB-12E7-4313-B323-8D5665BD64E0",
                "ip-89885AC8-A7B8-4ED6-9997-FED09A7126BA",
				"ip-145A1BE6-36F4-4C65-A65D-ABEB77F00F20",
				"ip-45E4680D-2F71-46FC-A7D9-30B36760ADA5"
            };
        }
    }

    /// <summary>
    /// Hook that runs after the trackers are attached to App.Tracker and before the device ID is
    /// sent; empty here.
    /// </summary>
    protected virtual void postTrackerLogic()
    {
    }

    /// <summary>
    /// Default of 10; titles override it with their own value.
    /// </summary>
    protected virtual int GamesToShowAds
    {
        get
        {
            return 10;
        }
    }
    /// <summary>
    /// The default allows ads with no extra check; overrides add title-specific conditions.
    /// </summary>
    protected virtual bool GameSpecificAdLogic()
    {
        return true;
    }
    public AdjustTracking Adjust
    {
        get { return adjustTracking; }
    }
    public AmplitudePlugin Amplitude
    {
        get { return amplitude; }
    }
    public AppLovinWrapper AppLovin
    {
        get { return applovin; }
    }
    public SingularPlugin Singular
    {
        get { return singularTracker; }
    }

    /// <summary>
    /// Virtual so a title can swap in its own device list; it runs first in initializeOnMainThread.
    /// </summary>
    protected virtual void assignDebugIds()
    {
        AllowedDevices.Init(DebugIds);
    }

    /// <summary>
    /// Order matters. Trackers must exist before events are registered on them, and events are
    /// registered before the trackers join App.Tracker. The launch, session and property calls that
    /// follow go through App.Tracker with every tracker attached.
    /// </summary>
    public override void initializeOnMainThread()
    {

        assignDebugIds();
        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches this thread to the Java VM so the JNI-backed plugin calls that follow can
            // run on Android.
            AndroidJNI.AttachCurrentThread();
        }

        initializeTrackers();
        initializeGeneralEvents();
        initializeSpecificEvents();
        addTrackers();
        postTrackerLogic();

        // Sends the device ID as the identity ahead of the launch event.
        App.Tracker.identify(DeviceIdPlugin.GetDeviceId());

        Dictionary<string, object> appLaunchedProperties = new Dictionary<string, object>();
        // The count is a string here, while TrackLogin's notification and promo counts are the
        // integer 1.
        appLaunchedProperties.Add("Count", "1");
        App.Tracker.track(Events.APP_LAUNCHED, appLaunchedProperties);

	    // TrackSession(false) only resets the start time. TrackLogin then tracks the Start Session
	    // event and resets the start time again.
	    TrackSession(false);
        TrackLogin(false);

        string applicationVersion = "Free";
        App.Tracker.superProperty(Events.APPLICATION_VERSION, applicationVersion);
        App.Tracker.peopleProperty(Events.APPLICATION_VERSION, applicationVersion);

        // Each device or player value is set both as a super property and as a people property,
        // with numbers converted to strings.
        App.Tracker.superProperty(Events.BUCKET, App.Player.playerBucket);
        App.Tracker.peopleProperty(Events.BUCKET, App.Player.playerBucket);

        App.Tracker.superProperty(Events.PROCESSOR_TYPE, SystemInfo.processorType);
        App.Tracker.peopleProperty(Events.PROCESSOR_TYPE, SystemInfo.processorType);

        App.Tracker.superProperty(Events.PROCESSOR_COUNT, SystemInfo.processorCount.ToString());
        App.Tracker.peopleProperty(Events.PROCESSOR_COUNT, SystemInfo.processorCount.ToString());

        App.Tracker.superProperty(Events.SYSTEM_MEMORY_SIZE, SystemInfo.systemMemorySize.ToString());
        App.Tracker.peopleProperty(Events.SYSTEM_MEMORY_SIZE, SystemInfo.systemMemorySize.ToString());

        App.Tracker.superProperty(Events.GRAPHICS_MEMORY_SIZE, SystemInfo.graphicsMemorySize.ToString());
        App.Tracker.peopleProperty(Events.GRAPHICS_MEMORY_SIZE, SystemInfo.graphicsMemorySize.ToString());

        App.Tracker.superProperty(Events.GRAPHICS_DEVICE_NAME, SystemInfo.graphicsDeviceName);
        App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_NAME, SystemInfo.graphicsDeviceName);

        App.Tracker.superProperty(Events.GRAPHICS_DEVICE_VENDOR, SystemInfo.graphicsDeviceVendor);
        App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_VENDOR, SystemInfo.graphicsDeviceVendor);

        // Helpshift gets its key, domain and app ID from app config and calls back into
        // getPlayerVirtualCurrencies. Subclasses override that method; the base returns an empty
        // string.
        HelpshiftPlugin.Instance.Init
        (
            GAME_OBJECT_NAME,
            App.Configuration.appConfig.Key("helpshiftApiKey"),
            App.Configuration.appConfig.Key("helpshiftDomainName"),
            App.Configuration.appConfig.Key("helpshiftAppId"),
            new HelpshiftPlugin.CurrencyDelegate(getPlayerVirtualCurrencies)
        );
    }

    public virtual string getPlayerVirtualCurrencies()
    {
        return string.Empty;
    }

    /// <summary>
    /// Creates each tracker and seeds the currency tracker with EconomyVersion. AppLovin receives
    /// the game object name saved by the constructor, and Amplitude and Adjust read their keys from
    /// app config.
    /// </summary>
    private void initializeTrackers()
    {
        currencyTracker = new CurrencyTracker();
        applovin = new AppLovinWrapper(_gameObjectName);
        amplitude = new AmplitudePlugin(App.Configuration.appConfig.amplitudeApiKey, DeviceIdPlugin.GetDeviceId());
        adjustTracking = new AdjustTracking(App.Configuration.appConfig.Key("adjustAppToken"));
        facebookTracker = new FacebookTracker();
        currencyTracker.initEconomyVersion(EconomyVersion);
    }

    /// <summary>
    /// Attaches the trackers to App.Tracker in this fixed order, after their events have been
    /// registered.
    /// </summary>
    private void addTrackers()
    {
        App.Tracker.addTracker(currencyTracker);
        App.Tracker.addTracker(amplitude);
        App.Tracker.addTracker(applovin);
        App.Tracker.addTracker(adjustTracking);
        App.Tracker.addTracker(facebookTracker);
    }

    /// <summary>
    /// Tells each tracker which event names it handles. The currency tracker also gets the property
    /// to read: Amount, Quantity or Count.
    /// </summary>
    private void initializeGeneralEvents()
    {
        currencyTracker.AddEvent(Events.PLAY_PORTRAIT, "Amount");
        currencyTracker.AddEvent(Events.PLAY_LANDSCAPE, "Amount");
        // Each pattern entry is the event name followed by ' *', which allows zero spaces, and it
        // has no anchors. As long as the name holds no regex metacharacters, any event name
        // containing it matches.
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_PURCHASE_COUNT) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_PURCHASE_CASH_SPENT) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.BOGO) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.BONUS) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.DISCOUNT) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.FIRST_TIME_BUYER) + " *"), "Amount");
        currencyTracker.AddEvent(Events.LEVELUP_CREDITS, "Amount");
        currencyTracker.AddEvent(Events.PERIODIC_CREDITS, "Amount");
        currencyTracker.AddEvent(Events.PURCHASE_CREDITS, "Quantity");
        currencyTracker.AddEvent(Events.MEGABONUS_CREDITS, "Amount");
        currencyTracker.AddEvent(Events.ALT_PAY_CREDITS, "Amount");
        currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_OPENED_EVENT, "Count");
        currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_SMS_SENT_EVENT, "Count");
        currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_EMAIL_SENT_EVENT, "Count");
        currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_RECEIVE_REWARD_EVENT, "Amount");
        currencyTracker.AddEvent(Events.HOURLY_LEADERBOARD_REWARD, "Amount");
        currencyTracker.AddEvent(Events.DAILY_LEADERBOARD_REWARD, "Amount");
        currencyTracker.AddEvent(Events.WEEKLY_LEADERBOARD_REWARD, "Amount");
        currencyTracker.AddEvent(Events.TOURNAMENT_SPEND, "Amount");
        currencyTracker.AddEvent(Events.TOURNAMENT_WIN, "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.TOURNAMENT_SPEND) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.TOURNAMENT_WIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.SPIN_SPEND) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.SPIN_WIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.FREE_SPIN_WIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.MINIGAME_WIN) + " *"), "Amount");
        // The literal already ends with a space, so with ' *' at least one space must follow. This
        // pairs with the 'Notification Opened ' and 'Promo Opened ' events that TrackLogin builds
        // from the trigger value or promo.
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(("Notification Opened ") + " *"), "Count");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(("Promo Opened ") + " *"), "Count");

        adjustTracking.AddEvent(Events.PURCHASE_INTENT);
        adjustTracking.AddEvent(Events.BUY_BUTTON);
        adjustTracking.AddEvent(Events.REPEAT_PURCHASER);

        // Payered Event Revenue Thresholds
        adjustTracking.AddEvent(Events.PURCHASE_199);
        adjustTracking.AddEvent(Events.PURCHASE_299);
        adjustTracking.AddEvent(Events.PURCHASE_499);
        adjustTracking.AddEvent(Events.PURCHASE_599);
        adjustTracking.AddEvent(Events.PURCHASE_999);
        adjustTracking.AddEvent(Events.PURCHASE_1499);
        adjustTracking.AddEvent(Events.PURCHASE_1999);
        adjustTracking.AddEvent(Events.PURCHASE_2499);
        adjustTracking.AddEvent(Events.PURCHASE_2999);
        adjustTracking.AddEvent(Events.PURCHASE_3499);
        adjustTracking.AddEvent(Events.PURCHASE_4999);
        adjustTracking.AddEvent(Events.PURCHASE_6999);
        adjustTracking.AddEvent(Events.PURCHASE_9999);
        adjustTracking.AddEvent(Events.PURCHASE_14999);
        adjustTracking.AddEvent(Events.PURCHASE_19999);
        adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_50);
        adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_100);
        adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_500);
        adjustTracking.AddEvent(Events.TOTAL_PURCHASE_THRESHOLD_1000);

        adjustTracking.AddEvent(Events.RETENTION_D1);
        adjustTracking.AddEvent(Events.RETENTION_D2);
        adjustTracking.AddEvent(Events.RETENTION_D3);
        adjustTracking.AddEvent(Events.RETENTION_D7);
        adjustTracking.AddEvent("user_retargetted");

        App.Configuration.adjustConfig.LinkTokens(adjustTracking);

        applovin.AddEvent(Events.LOGIN);
        applovin.AddEvent(Events.LEVEL_UP);
        applovin.AddEvent("Spin Complete");
        applovin.AddEvent(Events.TRANSACTION);

        amplitude.AddEvent(Events.LOGIN);
        amplitude.AddEvent(Events.PURCHASE_SUCCESSFUL_FTUX);
        amplitude.AddEvent(Events.COUPONS_RECEIVE_COUPONS);
        amplitude.AddEvent(Events.LEVEL_GIFT);
        amplitude.AddEvent("Start Session");
        amplitude.AddEvent("End Session");
        amplitude.AddEvent(Events.TRANSACTION);
        amplitude.AddEvent("Free Credits");
        amplitude.AddEvent("Spin Complete");
        amplitude.AddEvent(Events.OUT_OF_CREDITS);
        amplitude.AddEvent(Events.LEVEL_UP);
        amplitude.AddEvent("Big Win Star");
        amplitude.AddEvent(Events.MAX_BET);
        amplitude.AddEvent("Tournament Ended");
        amplitude.AddEvent(Events.MAX_BET_HIT);
        amplitude.AddEvent(Events.CLUB_ROLLOVER);
        amplitude.AddEvent(Events.PROFILE_WALLPOST);
        amplitude.AddEvent(Events.PROFILE_DONATION);
        amplitude.AddEvent(Events.FAST_FORTUNE_OPP);
        amplitude.AddEvent(Events.FAST_FORTUNE_START);
        amplitude.AddEvent(Events.FAST_FORTUNE_END);
        amplitude.AddEvent(Events.DOUBLE_UP_RESULT);
        amplitude.AddEvent("DailyGoalsTurnover");
        amplitude.AddEvent("Tournament Jackpot");
        amplitude.AddEvent("Slot Game Session Complete");
        amplitude.AddEvent("Machine Manually Downloaded");
        amplitude.AddEvent("Deeplink Parsed");
        amplitude.AddEvent("Average Club Rank");
        amplitude.AddEvent("Average MVP Rank");
        amplitude.AddEvent("Vip Points Collected");

        facebookTracker.AddEvent(Events.LOGIN);
        facebookTracker.AddEvent(Events.PURCHASE_SUCCESSFUL_FTUX);
        facebookTracker.AddEvent(Events.COUPONS_RECEIVE_COUPONS);
        facebookTracker.AddEvent(Events.LEVEL_GIFT);
        facebookTracker.AddEvent(Events.CURRENT_LEVEL, "Level");
        // The launch event gets an 'FB' prefix here, so the plain APP_LAUNCHED tracked at start-up
        // is a different name for this tracker.
        facebookTracker.AddEvent("FB" + Events.APP_LAUNCHED);
        facebookTracker.AddEvent(Events.PURCHASE_INTENT);
        facebookTracker.AddEvent(Events.BUY_BUTTON);
        facebookTracker.AddEvent(Events.GAME_INITIATED_FTUX);
		facebookTracker.AddEvent(Events.TRANSACTION);
		facebookTracker.AddEvent("Free Credits");
		facebookTracker.AddEvent("Spin Complete");
		facebookTracker.AddEvent(Events.OUT_OF_CREDITS);
		facebookTracker.AddEvent(Events.LEVEL_UP);
		facebookTracker.AddEvent("Big Win Star");
    }


    /// <summary>
    /// Hook for title-specific registrations. It is called after the general events, when all
    /// trackers exist but before they join App.Tracker.
    /// </summary>
    protected virtual void initializeSpecificEvents()
    {
    }

    /// <summary>
    /// Runs with the first server data. A new player gets a SIGNUP event with Count '1', their
    /// level as a string property and an immediate flush. A returning player has the tracker cache
    /// cleared instead.
    /// </summary>
    public override void onInitialServerUpdate()
    {

        // Runs before the new-player branch, for new and returning players alike.
        AdsWrapper.Update();

        if (App.Player.isNew)
        {
            Dictionary<string, object> eventProperties = new Dictionary<string, object>();
            eventProperties.Add("Auth Method", "Unity");
            Dictionary<string, object> account = new Dictionary<string, object>();
            account.Add("Count", "1");

            App.Tracker.track (Events.SIGNUP, account);

            App.Tracker.superProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());
            App.Tracker.peopleProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());

            App.Tracker.flush();
        }
        else {
            App.Tracker.clearCache();
        }
    }

    public override void onServerUpdate()
    {
        // Every later server update flushes the queued events.
        App.Tracker.flush();
    }

    /// <summary>
    /// Resume logs a login and flushes; pause ends the session as minimized. The two branches never
    /// both run in one call.
    /// </summary>
    public override void onApplicationPause(bool pauseStatus)
    {
        base.onApplicationPause(pauseStatus);

        if(!pauseStatus)
        {
            TrackLogin(true);
            App.Tracker.flush();
        }

        if (pauseStatus)
        {
            TrackSession(pauseStatus);
        }
    }

    /// <summary>
    /// Static, sharing the start time and intent with every instance. Ending a session tracks End
    /// Session with how it ended, its length, the intent and the DoubleUp counts, then clears the
    /// intent. Starting a session only resets the start time and tracks nothing.
    /// </summary>
    public static void TrackSession(bool sessionEnded, bool forceShutdown = false)
	{
		var sessionEventName = sessionEnded ? "End Session" : "Start Session";
		Dictionary<string, object> sessionProperties = new Dictionary<string, object>();

		if (sessionEventName == "End Session")
		{
			if (forceShutdown)
				sessionProperties.Add("Quit Button", true);
			else
				sessionProperties.Add("Minimize App", true);

			// Whole seconds with the current culture's thousands separator, rounded: 1234.6
			// seconds gives '1,235' and 0.4 gives '0'.
			sessionProperties.Add("Session Duration", (DateTime.UtcNow - started).TotalSeconds.ToString("##,##0"));
			sessionProperties.Add("Intent", currentIntent.ToString());
			// Counts since the last TrackLogin, which zeroes them.
			sessionProperties.Add("DoubleUp Shown", DoubleUpManager.timesOfferedDoubleUp);
			sessionProperties.Add("DoubleUp Opted In", DoubleUpManager.timesOptedForDoubleUp);

			App.Tracker.track(sessionEventName, sessionProperties);

			// Clear Intent
			currentIntent = AppPauseIntent.None;
		}
		else
		{
			// Begin New Session
			started = DateTime.UtcNow;
		}
    }

    /// <summary>
    /// Tracks Start Session with the local time, the launch trigger and its value, the previous
    /// start time and any referral. For notification or promo opens it also tracks a count event.
    /// It then starts a new session and zeroes the DoubleUp counters.
    /// </summary>
    protected void TrackLogin(bool fromPause = false)
    {
		Dictionary<string, object> trackedProperties = new Dictionary<string, object>();
		trackedProperties.Add("local_time", DateTime.Now.ToString());

        // Must run before ChooseTriggerValue, which for MoreGames and GameOfTheWeek reads the
        // source that this call stores.
        var trigger = ChooseTrigger();

        trackedProperties.Add("login_trigger", trigger.ToString());
        trackedProperties.Add("login_trigger_value", ChooseTriggerValue(trigger));
        // Still the previous start time, since the reset happens only after the event is tracked.
        trackedProperties.Add("Time Started", started.ToString());
        trackedProperties.Add("login_referal", ChooseReferal());

		App.Tracker.track("Start Session", trackedProperties);

        Dictionary<string, object> countProperties;
        if (trigger == AppLaunchTriggers.Push_Notification)
        {
            countProperties = new Dictionary<string, object>();
            countProperties.Add("Count", 1);
            // The event name ends with the notification type; type 'daily', for example, gives
            // 'Notification Opened daily', which the currency tracker's pattern counts.
            App.Tracker.track("Notification Opened " + this.ChooseTriggerValue(trigger), countProperties);
        }

        if (trigger == AppLaunchTriggers.Deeplink)
        {
            countProperties = new Dictionary<string, object>();
            countProperties.Add("Count", 1);
            // string.Format turns a null promo into empty text, giving just 'Promo Opened '.
            App.Tracker.track(string.Format("{0}{1}", "Promo Opened ", DeeplinkComponent.Instance.Promo), countProperties);
        }

        // Runs after every deeplink read for this login.
        DeeplinkComponent.Instance.Flush();
     
        // Begin New Session
		started = DateTime.UtcNow;

        // Clear Double Up data
        DoubleUpManager.timesOfferedDoubleUp = 0;
        DoubleUpManager.timesOptedForDoubleUp = 0;
    }

    /// <summary>
    /// Precedence is push notification, then a reward or scene deeplink, then a more-games
    /// referral, else Organic. Referral checks are case-sensitive, and networkbonus wins when both
    /// markers appear.
    /// </summary>
    protected AppLaunchTriggers ChooseTrigger()
    {
        if (DeeplinkComponent.Instance.HasNotificationType)
            return AppLaunchTriggers.Push_Notification;

        if (DeeplinkComponent.Instance.HasCurrentReward || DeeplinkComponent.Instance.HasScene)
            return AppLaunchTriggers.Deeplink;

        string moreGamesReferal = DeeplinkPlugin.GetMoreGamesReferal();
        if(!string.IsNullOrEmpty(moreGamesReferal))
        {
			if(moreGamesReferal.Contains("networkbonus"))
			{
				// Keeps the text after the first marker: 'xnetworkbonusabc' stores 'abc'.
				DeeplinkComponent.MoreGamesSourceTrigger = moreGamesReferal.Substring(moreGamesReferal.IndexOf("networkbonus") + "networkbonus".Length);
				return AppLaunchTriggers.MoreGames;
			}
			else if(moreGamesReferal.Contains("gameoftheweek"))
			{
				// Uses the last marker instead: 'gameoftheweekAgameoftheweekB' stores 'B'.
				DeeplinkComponent.MoreGamesSourceTrigger = moreGamesReferal.Substring(moreGamesReferal.LastIndexOf("gameoftheweek") + "gameoftheweek".Length);
				return AppLaunchTriggers.GameOfTheWeek;
			}
        }

        return AppLaunchTriggers.Organic;
    }

    /// <summary>
    /// For a deeplink, a promo beats a scene, and 'Currency_Reward' covers a reward-only link.
    /// MoreGames and GameOfTheWeek return what ChooseTrigger stored, and Organic returns an empty
    /// string.
    /// </summary>
    protected string ChooseTriggerValue(AppLaunchTriggers trigger)
    {
        switch (trigger)
        {
            case AppLaunchTriggers.Deeplink:
                if (DeeplinkComponent.Instance.HasPromo)
                    return DeeplinkComponent.Instance.Promo.ToString();
                else if (DeeplinkComponent.Instance.HasScene)
                    return DeeplinkComponent.Instance.Scene;
                return "Currency_Reward";
            case AppLaunchTriggers.Push_Notification:
                return DeeplinkComponent.Instance.NotificationType;
            case AppLaunchTriggers.MoreGames:
            case AppLaunchTriggers.GameOfTheWeek:
				return DeeplinkComponent.MoreGamesSourceTrigger;
            default:
                return string.Empty;
        }
    }

    protected string ChooseReferal()
    {
        // Empty string when the deeplink has no referral.
        return DeeplinkComponent.Instance.HasReferal
                ? DeeplinkComponent.Instance.Referal
                : string.Empty;
    }

    /// <summary>
    /// Static, so any code can record why the app is being left. The value is reported with the
    /// next End Session and then reset to None.
    /// </summary>
    public static AppPauseIntent CurrentIntent
    {
        get { return currentIntent; }
        set { currentIntent = value; }
    }
}
