/*
 * Static per-title settings keyed by the game name, which must be set before DebugIds or
 * GamesToShowAds are read. SlotsTrackingComponent sets it from its own game name just before
 * passing DebugIds to AllowedDevices.Init. Title lookups compare the name exactly, case included.
 */
using pririto.data;
using System.Collections.Generic;

public class SlotsGeneralSettings
{
    private static string gameName;
    private static Dictionary<string, int> oz;

    public static string GameName {
        get {return gameName; }
        set {gameName = value; }
    }

    public int VungleReward {
        get { return 30; }
    }
    public static string PlayerCurrencies()
    {
        return SlotsApp.Data.getPlayerVirtualCurrencies();
    }

    /// <summary>
    /// Builds a new list on every read. An unknown or unset name yields an empty list, as does the
    /// title with no entries; 'Slots Romance', for example, gives four IDs.
    /// </summary>
    public static List<string> DebugIds {
        get {
            if (gameName == "Slots Heaven")
                return new List<string> {"ip-F8B2ED63-F623-49DF-B431-D30B13E4CB9E", "ip-C0DD8C09-1A5F-4B69-A52E-4DC6D4996931", "ip-630C6EEB-12E7-4313-B323-8D5665BD64E0"};
            if (gameName == "Slots Romance")
                return new List<string> {"ip-7EEE2979-F965-45CB-B0A0-5E2E6E0DBC83", "ip-D995A075-7EB9-47C3-8CA4-3AD274EE3BA4", "ip-520E3384-BFFE-4280-B52D-27AB6E0EB6D9", "ip-7F0B5F91-5ECD-4801-8DDF-045248CF286F"};
            if (gameName == "Fairy Tale Slots")
                return new List<string> {};
            if (gameName == "Bible Slots")
                return new List<string> {"ip-D2D689EE-A1A8-4AF8-A8ED-4D6B3A89D6C9", "ip-E6AEE5E3-CEA3-4CFB-9127-1F7F94A158A6", "ip-AE4C8CA5-312F-46D2-B10E-AB650D3EA767"};
            return new List<string>();
        }
    }

    /// <summary>
    /// Every title and the default branch return 60. A null name also falls to default, since no
    /// case matches null.
    /// </summary>
    public static int GamesToShowAds
    {
        get
        {
            switch (gameName)
            {
                case "Bible Slots":
                    return 60;
                case "Slots Heaven":
                    return 60;
                case "Slots Romance":
                    return 60;
                case "Fairy Tale Slots":
                default :
                    return 60;
            }

        }
    }
}
