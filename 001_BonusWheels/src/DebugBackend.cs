/*
 * Draws an immediate-mode debug window while activate is true. It holds a scrollable dump of app
 * configuration, ad settings, the last reported error, player fields, purchase totals and
 * serialized player statistics. Every value is read fresh from App, AdsWrapper, AllowedDevices and
 * ErrorReporter on each GUI pass, so the window shows live state. The styles are static and shared
 * by all instances, and Awake gives the background a texture sized from the screen.
 */
using UnityEngine;
using System.Collections;

public class DebugBackend : MonoBehaviour {
	
	/// <summary>
	/// These are static, so all instances share them and each Awake overwrites their settings.
	/// </summary>
	private static GUIStyle labelStyle = new GUIStyle();
	private static GUIStyle backgroundStyle = new GUIStyle();
	
	public static string LatestError = "None";
	public static string LatestStackTrace = "No Stack Trace";
	
	public Vector2 scrollPosition;
	public bool activate;
	public GUISkin guiSkin;
	
	/// <summary>
	/// Read from Screen on every drawing pass, like the window's position.
	/// </summary>
	private Vector2 windowSize;
	
	void Awake() {
		labelStyle.normal.textColor = Color.green;
		// The texture is half the screen wide and 80% of its height; for example, a 1000x800
		// screen gives 500x640.
		Texture2D tex = new Texture2D((int)(Screen.width *.5), (int)(Screen.height * .8));
		tex.name = "DebugBackend_BG";
		backgroundStyle.normal.background = tex;
	}
	
	public void OnGUI() {
		// The skin is assigned before the activate check, so it is set even on passes that draw
		// nothing.
		GUI.skin = guiSkin;
		if(!activate)
			return;
		
		windowSize = new Vector2(Screen.width, Screen.height);
		GUI.color = Color.black;
		// The window covers the middle 60% horizontally and 80% vertically; for example, on a
		// 1000x800 screen it starts at (200, 80) and measures 600x640.
		GUILayout.BeginArea(new Rect(Screen.width *.2f, Screen.height *.1f, windowSize.x *.6f, windowSize.y *.8f));
			GUILayout.BeginHorizontal(backgroundStyle);
				GUI.color = Color.green;
				// Clicking X clears activate, so the next pass returns before drawing anything.
				if(GUILayout.Button("X", GUILayout.Width(44), GUILayout.Height(33)))
					activate = false;
			
				// The returned position is stored so that scrolling persists across GUI passes.
				scrollPosition = GUILayout.BeginScrollView(scrollPosition);
				
				GUILayout.Label(".: CURRENT GAME CONFIGURATION :.\n");
				GUILayout.Label("- Current GameName: " + App.Configuration.appConfig.gameName);
				GUILayout.Label("- Current Server: " + App.Configuration.appConfig.GetServerURL());
				GUILayout.Label("- Current DataPath: " + Application.dataPath + "/Resources/data/" + App.Configuration.appConfig.ResourcesDataPath);
				GUILayout.Label ("- Purchases Key: " + App.Configuration.appConfig.Key("googlePlayKey"));
				GUILayout.Label ("- No Ads Upgrade Key: " + App.Configuration.appConfig.Key("noAdsUpgrade"));
				GUILayout.Label ("- Tapjoy Key: " + App.Configuration.appConfig.Key("tapjoyKey"));
				GUILayout.Label ("- Tapjoy Secret: " + App.Configuration.appConfig.Key("tapjoySecret"));
				GUILayout.Label ("- Burstly App Id: " + App.Configuration.appConfig.Key("burstlyAppId"));
				GUILayout.Label ("- Burstly Offerwall Zone Id: " + App.Configuration.appConfig.Key("burstlyOfferwallZoneId"));
				GUILayout.Label ("- Burstly Video Zone Id: " + App.Configuration.appConfig.Key("burstlyVideoZoneId"));
				GUILayout.Label ("- Market URL: " + App.Configuration.appConfig.Key("marketUrl"));
				GUILayout.Label ("- Burstly Currency: " + App.Configuration.appConfig.Key("burstlyCurrency"));
				GUILayout.Label ("- Chartboost App Id: " + App.Configuration.appConfig.Key("chartboostAppId"));
				GUILayout.Label ("- Chartboost App Signature: " + App.Configuration.appConfig.Key("chartboostAppSignature") + "\n");
				
				GUILayout.Label("- AllowedDevices: " + AllowedDevices.AllowedId);
				// InterstitialAdsEnabled is called on every pass to fill this label.
				GUILayout.Label("- Ads Enabled? : " + AdsWrapper.InterstitialAdsEnabled() + "\n");
				if(GUILayout.Button("Call AdsEnabled", GUILayout.Width(150), GUILayout.Height(60)))
				{
					AdsWrapper.InterstitialAdsEnabled();
				}
				
				GUILayout.Label("- ERRORS:");
				GUILayout.Label("-- Last Error: " + ErrorReporter.LastError);
				GUILayout.Label("-- Last Stacktrace: " + ErrorReporter.LastStackTrace);
				

				GUILayout.Label("- PLAYER:");
				GUILayout.Label("-- Level: " + App.Player.level);
				GUILayout.Label("-- Experience: " + App.Player.experience);
				GUILayout.Label("-- Credits: " + App.Player.credits);
				GUILayout.Label("-- Keys: " + App.Player.Properties.keys);
				GUILayout.Label("-- Coins: " + App.Player.Properties.coins);
				GUILayout.Label("-- Powerups: " + App.Player.Properties.powerups.Count);
				GUILayout.Label("-- Eggs: " + App.Player.Properties.Eggs.Count);
				GUILayout.Label("-- Player Id: " + App.Player.id);
				GUILayout.Label("-- Support id: " + App.Player.support);
				GUILayout.Label("-- Ads Package?: " + App.Player.no_ads);
				GUILayout.Label("-- Unique Device Id: " + App.Player.uuid + "\n");
				
				GUILayout.Label("- PURCHASES :");
				GUILayout.Label("-- Max Item Purchased was: " + App.Player.MaxItemPurchased);
				GUILayout.Label("-- Last purchase was: " + App.Player.last_purchase.ToString());
				GUILayout.Label("-- Number of purchases: " + App.Player.NumPurchase);
				GUILayout.Label("-- Total Purchase: " + App.Player.TotalPurchase);
				GUILayout.Label("-- Bonuses Collected: " + App.Player.bonuses_collected);
				GUILayout.Label("-- Last bonus collected was: " + App.Player.last_daily_credits);
				
				GUILayout.Label("-- STATISTICS:");
				// MiniJSON turns the stats object into one JSON string for display on a single
				// label.
				GUILayout.Label("-- Player Stats: " + MiniJSON.Json.Serialize(App.Player.PLAYER_STATS));
				
				GUILayout.EndScrollView();
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
