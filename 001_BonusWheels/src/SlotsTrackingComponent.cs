/*
 * Slot-title tracking component that plugs per-title settings into the shared tracking start-up.
 * It publishes the game name to SlotsGeneralSettings so the per-title device list and the 60-game
 * ad threshold apply. It also adds currency patterns for spin, bonus-spin, free-spin and minigame
 * events, and gates ads on the ADS feature being unlocked.
 */
using pririto.plugins;

public class SlotsTrackingComponent : TrackingComponent
{


    public SlotsTrackingComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
    {
        componentName = "SlotsTrackingComponent";
    }

    protected override void assignDebugIds()
    {
        // Must come before the DebugIds read, which looks the title up by this static name.
        SlotsGeneralSettings.GameName = gameName;
        AllowedDevices.Init(SlotsGeneralSettings.DebugIds);
    }

    protected override void initializeSpecificEvents()
    {
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_SPIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_BONUS_SPIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_FREE_SPIN) + " *"), "Amount");
        currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex((Events.LOCATION_MINIGAME) + " *"), "Amount");
    }

    protected override int GamesToShowAds {
        get
        {
            return SlotsGeneralSettings.GamesToShowAds;
        }
    }

    protected override bool GameSpecificAdLogic()
    {
        return FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.ADS, 1, true);
    }

}
