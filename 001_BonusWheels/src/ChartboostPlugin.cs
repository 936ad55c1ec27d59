using System.Collections.Generic;

// Chartboost: the ad network that shows interstitials, started with the app's id and signature. The SDK's part
// records what it is asked in requests.
public class ChartboostPlugin
{
	public static readonly List<string> requests = new List<string>();

	public static bool Started { get; private set; }

	public ChartboostPlugin(string appId, string appSignature)
	{
		requests.Add("start " + appId + " " + appSignature);
		Started = true;
	}

	public static void ShowInterstitial(string location)
	{
		requests.Add("showInterstitial " + location);
	}
}
