/*
 * Static helpers for the periodic credit bonus. The time since the player's last collection
 * decides whether collecting is allowed and sets the shared state string. The bonus amount
 * combines the economy's base value with any machine leveling bonus and a double-bonus special.
 * Local notifications are scheduled for the next two intervals.
 */
using System;
using System.Collections.Generic;
using pririto.plugins;
using pririto.storage;
using UnityEngine;

public class BonusCollect : MonoBehaviour
{
    protected const string TIMER_STATE = "timer_state";
    protected const string COLLECT_STATE = "collect_state";
    public GameObject CollectGroup;
    public GameObject TimeGroup;
    public CountdownTimerLabel countdownTimerLabel;
    [HideInInspector] public GameObject bonusSpinUI;
    public GeneralCoinStack[] coinStacks;
    private int editorClicks = 0;
    public static string state = string.Empty;
    /// <summary>
    /// Recomputed on every read.
    /// </summary>
    public static int getBonus { get { return CalculateBonus(); } }

    public static bool CanCollect()
    {
		double x = CalculateTime();
		return x > 0;
	}

	public static void HardReset()
	{
        App.Player.last_daily_credits = JsonDictionary.UnixTimeZero;
        ResetState();
	}

    protected void OnDataReady()
    {
        SetUpState();
    }

    /// <summary>
    /// Turns positive once the interval has passed: with an interval of 3600 seconds and a last
    /// collection 4000 seconds ago it returns 400.
    /// </summary>
    public static double CalculateTime()
    {
        DateTime lastTime = App.Player.last_daily_credits;
        TimeSpan tsCompareTime = (DateTimeCheat.UtcNow - lastTime);

        return tsCompareTime.TotalSeconds - Economy.getPeriodicIntervalSeconds();
    }

    /// <summary>
    /// Example: a base of 1000 plus a leveling bonus of 250, with double bonus active, gives 2500.
    /// With isAmplitude set, a base of zero or less returns 0 before leveling is added.
    /// </summary>
    public static int CalculateBonus(bool isAmplitude = false)
    {
        if (isAmplitude && Economy.periodicCreditBonus <= 0) return 0;

        int bonus = Economy.periodicCreditBonus;
        MachineLeveling levelingGameUnit = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
        if (levelingGameUnit != null)
        {
            bonus += levelingGameUnit.getTotalBonus();
        }

        int multiplier = 1;
        if (SpecialsManager.IsActive(SpecialsManager.double_bonus_collect))
        {
            multiplier = 2;
        }

        int retValue = (bonus * multiplier);
        return retValue;
    }

    private static void onMachineLeveling(Component comp)
    {
    }

    public static void ResetState()
    {
        // Backdates the last collection by 64 hours, so CalculateTime is positive for any interval
        // shorter than that.
        App.Player.last_daily_credits = DateTimeCheat.UtcNow.AddHours(-64);
        App.Player.SaveState();
        SetUpState();
    }

    public static void SetUpState()
    {
        BonusCollect.state = (CalculateTime() > 0) ? COLLECT_STATE : TIMER_STATE;
    }

    /// <summary>
    /// Replaces pending bonus notifications with two, at one and at two intervals from now plus
    /// five seconds each. Failures are logged and not rethrown.
    /// </summary>
    public static void SchedulePushNotifications()
    {
        try
        {
            LocalNotificationsPlugin.KillNotification(NotificationType.BONUS_CREDITS);
            int notificationTime1 = Economy.getPeriodicIntervalSeconds();
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("notification_type", "1");
            LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, System.DateTime.UtcNow.AddSeconds(notificationTime1+5), null, userInfo);
            LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, System.DateTime.UtcNow.AddSeconds((notificationTime1*2)+5), null, userInfo);
        }
        catch (Exception e)
        {
            Debug.LogError("BonusColletc.SchedulePushNotifications(): " + e.Message + ", " + e.StackTrace);
        }
    }

}// End class BonusCollect
