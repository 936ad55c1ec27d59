/*
 * Device facts read fresh on each access: model and OS come from .NET Environment, platform and UI
 * language from Unity and the system culture, and the ad id and MAC address from the device id
 * plugin.
 */
using System;
using System.Globalization;
using UnityEngine;

// What the game reports about the device, from the phone plugins and the system.
public static class DeviceProperties
{
	public static string notificationToken = string.Empty;
	public static bool timeTraveler;

	public static string DeviceModel
	{
		get { return Environment.MachineName; }
	}

	public static string Platform
	{
		get { return Application.platform.ToString(); }
	}

	public static string Idfa
	{
		get { return DeviceIdPlugin.GetGoogleAdId(); }
	}

	public static string LanguageCode
	{
		// A two-letter ISO code, such as "en".
		get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
	}

	public static string MacAddress
	{
		get { return DeviceIdPlugin.GetMacAddress(); }
	}

	public static string OSVersion
	{
		get { return Environment.OSVersion.VersionString; }
	}
}
