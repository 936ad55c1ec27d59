using System.Collections.Generic;

// AppLovin: the ad network that shows interstitials and rewarded videos, and the tracker that sends it the events
// registered with AddEvent. The SDK's part records what it is asked in requests and sent.
public class AppLovinWrapper : Tracker
{
	public static readonly List<string> requests = new List<string>();

	public readonly List<string> events = new List<string>();
	public readonly List<KeyValuePair<string, Dictionary<string, object>>> sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public static bool Initialized { get; private set; }
	public static bool VideoReady { get; private set; }

	public AppLovinWrapper(string gameObjectName)
	{
	}

	public static void Init(string gameObjectName)
	{
		requests.Add("init " + gameObjectName);
		Initialized = true;
		LoadNextVideo();
	}

	public static void LoadNextVideo()
	{
		if (Initialized && !VideoReady)
		{
			requests.Add("loadRewardedVideo");
			VideoReady = true;
		}
	}

	public static void ShowInterstitial(string placement)
	{
		requests.Add("showInterstitial " + placement);
	}

	// The loaded video plays to the end, and the network reports it watched through AdsWrapper's callback.
	public static void ShowRewardedVideo()
	{
		requests.Add("showRewardedVideo");
		VideoReady = false;
		if (AdsWrapper.RewardedVideosCallback != null)
		{
			AdsWrapper.RewardedVideosCallback();
		}
	}

	public void AddEvent(string eventName)
	{
		events.Add(eventName);
	}

	public override void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		if (!events.Contains(eventName))
		{
			return;
		}
		sent.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, new Dictionary<string, object>(properties)));
		base.track(eventName, properties, flushNow);
	}
}
