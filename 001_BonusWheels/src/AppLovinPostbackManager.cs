using UnityEngine;
using JsonMapper = JsonMapperOld;

public static class AppLovinPostbackManager
{
	private static string PACKAGE_NAME;      // package_name
	private static string DEVICE_BRAND;      // Device's manufacturing brand
	private static string DEVICE_MODEL;      // Device's model
	private static string DEVICE_IP;         // Device's IP address
	private static string ANDROID_ID;        // Android ID
	private static string GOOGLE_AID;        // Google AID

	private static pririto.net.JsonApiRequester NetworkManager;

	public static void Init()
	{
		string TestIP = "http://rt.applovin.com";
		NetworkManager = new pririto.net.JsonApiRequester(TestIP, true);

		PACKAGE_NAME = App.Configuration.appConfig.Key("packageName");

		DEVICE_BRAND = DeviceProperties.DeviceModel.Split (' ').Length > 0 ? DeviceProperties.DeviceModel.Split (' ')[0] : "mobile" ;
		DEVICE_MODEL = DeviceProperties.DeviceModel;
		DEVICE_IP = string.Empty; // We don't need to send this, Applovin populates it server side
		ANDROID_ID = SystemInfo.deviceUniqueIdentifier;
		GOOGLE_AID = string.Empty;

	}

	private static void OnRequestResponse()
	{

	}

	// This is hit when the user installs and opens the game (AND hits the continue button inside the game)
	public static void Startup()
	{
		if(!NetworkManager.Reachable())
		{
			return;
		}

		string url = "/2.0/pix?event=landing&package_name=" + PACKAGE_NAME
			+ "&sdk_key=YOUR_APPLOVIN_SDK_KEY"
			+ "&android_id=" + ANDROID_ID
			+ "&gaid=" + GOOGLE_AID
			+ "&platform=android"
			+ "&brand=" + DEVICE_BRAND
			+ "&model=" + DEVICE_MODEL
			+ "&device_ip=" + DEVICE_IP;
	}

	// This is hit when the user spends a credit (aka spins) in the game for the FIRST time
	public static void FirstSpin()
	{
	}

	// This is hit when the user decides to make a purchase (before they actually make it?)
	public static void BeginPurchase()
	{
	}

	// This is hit when the user successfully makes a purchase
	public static void CompletePurchase(string revenue)
	{
	}
}
