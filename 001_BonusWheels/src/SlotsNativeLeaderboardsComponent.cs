/*
 * Slot-title leaderboard component that keeps leaderboard start-up on by overriding the flag with
 * true, the same value as the base.
 */
using UnityEngine;

using pririto.storage;
using pririto.data;

public class SlotsNativeLeaderboardsComponent : NativeLeaderboardsComponent {
    public SlotsNativeLeaderboardsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
        componentName = "SlotsNativeLeaderboardsComponent";
    }

    public override bool ShouldInitializeLeaderboards {
        get {
            return true;
        }
    }
}
