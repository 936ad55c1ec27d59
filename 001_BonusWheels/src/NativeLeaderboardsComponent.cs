/*
 * Gates leaderboard start-up on a virtual flag that subclasses may override. The base flag returns
 * true, and onStartApp returns early when the flag is false; otherwise it calls the base onStartApp.
 */
using UnityEngine;

using pririto.storage;
using pririto.data;

public class NativeLeaderboardsComponent : AppComponent {
    public NativeLeaderboardsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
        componentName = "NativeLeaderboardsComponent";
    }

    public virtual bool ShouldInitializeLeaderboards {
        get {
            return true;
        }
    }

    public override void onStartApp() {
        if (!ShouldInitializeLeaderboards) {
            return;
        }
        base.onStartApp();
    }

}
