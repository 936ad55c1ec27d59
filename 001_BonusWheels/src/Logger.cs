/*
 * Wraps Unity's Debug logging behind one static on/off switch, and forwards a second set of
 * short-named calls to the Google Play Games logger. Exception, Warn and Log do nothing after
 * Setup(false), and each catches its own failure and reports it through Debug.LogException. The w,
 * d, e, describe and DebugLogEnabled members ignore that switch and follow only the Google Play
 * Games logger's own setting.
 */
using System;
using UnityEngine;

public class Logger
{
    /// <summary>
    /// Shared by all callers, and true until Setup(false) is called.
    /// </summary>
    private static bool Enabled = true;

    /// <summary>
    /// Enables or disables the Debug.Log method calls.
    /// </summary>
    public static void Setup(bool val)
    {
        Enabled = val;
    }

    public static void Exception(Exception ex)
    {
        if (!Enabled)
            return;
        try
        {
            Debug.LogException(ex);
        }
        catch (Exception xE)
        {
            Debug.LogException(xE);
        }
    }

    public static void Warn(object message)
    {
        if (!Enabled)
            return;
        try
        {
            // A null message makes ToString throw; the catch logs that exception instead of
            // passing it to the caller.
            Debug.LogWarning(message.ToString());
        }
        catch (Exception xE)
        {
            Debug.LogException(xE);
        }
    }

    public static void Log(object message)
    {
        if (!Enabled)            
            return;

        try
        {
            Debug.Log(message.ToString());
        }
        catch (Exception xE)
        {
            Debug.LogException(xE);
        }
    }

    public static void w(string msg) {
        GooglePlayGames.OurUtils.Logger.w(msg);
    }
    
    public static void d(string msg) {
        GooglePlayGames.OurUtils.Logger.d(msg);
    }
    
    public static void e(string msg) {
        GooglePlayGames.OurUtils.Logger.e(msg);
    }
    
    /// <summary>
    /// Independent of Enabled: changing one never changes the other.
    /// </summary>
    public static bool DebugLogEnabled {
        get {           
            return GooglePlayGames.OurUtils.Logger.DebugLogEnabled;
        }
        set {
            GooglePlayGames.OurUtils.Logger.DebugLogEnabled = value;
        }
    }
    
    public static string describe(byte[] b) {
        return GooglePlayGames.OurUtils.Logger.describe(b);        
    }
}
