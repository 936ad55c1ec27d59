// Stand-in for the small native phone plugins (loading dialog, its taps, intents, deep links, Helpshift): they record what they are asked.
using System.Collections.Generic;

public static class LoadingDialogPlugin
{
	public static readonly List<string> calls = new List<string>();
	public static bool showing;

	public static void ShowOnlyLoadAnim()
	{
		calls.Add("ShowOnlyLoadAnim");
		showing = true;
	}

	public static void HideView()
	{
		calls.Add("HideView");
		showing = false;
	}

	public static void RemoveView()
	{
		calls.Add("RemoveView");
		showing = false;
	}
}

public static class NativeCallbacks
{
	public static readonly List<string> calls = new List<string>();
	public static int taps;
	public static bool tapsCollected;

	public static void RequestLoadingDialogTaps()
	{
		calls.Add("RequestLoadingDialogTaps");
	}

	public static int getTaps()
	{
		calls.Add("getTaps");
		return taps;
	}
}

public static class IntentPlugin
{
	public static readonly List<string> scannedMedia = new List<string>();

	public static void mediaScanIntent(string path)
	{
		scannedMedia.Add(path);
	}
}

public static class DeeplinkPlugin
{
	public static readonly List<string> calls = new List<string>();
	public static string moreGamesReferal = string.Empty;

	public static string GetMoreGamesReferal()
	{
		calls.Add("GetMoreGamesReferal");
		return moreGamesReferal;
	}
}

public class HelpshiftPlugin
{
	public delegate string CurrencyDelegate();

	public static readonly HelpshiftPlugin Instance = new HelpshiftPlugin();
	public readonly List<string> calls = new List<string>();
	public CurrencyDelegate currencyDelegate;

	public void Init(string gameObjectName, string apiKey, string domainName, string appId, CurrencyDelegate currencyDelegate)
	{
		calls.Add(string.Join(" ", "Init", gameObjectName, apiKey, domainName, appId));
		this.currencyDelegate = currencyDelegate;
	}
}
