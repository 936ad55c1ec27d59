// Stand-in for the device-id phone plugin: ids kept in files beside the PlayerPrefs, the machine's network address, the local time zone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

public static class DeviceIdPlugin
{
	public static readonly List<string> calls = new List<string>();

	static string Stored(string name)
	{
		string path = Path.Combine(UnityEngine.Application.persistentDataPath, name);
		if (!File.Exists(path))
			File.WriteAllText(path, Guid.NewGuid().ToString());
		return File.ReadAllText(path);
	}

	public static string GetDeviceId()
	{
		calls.Add("GetDeviceId");
		return Stored("device_id");
	}

	public static string GetGoogleAdId()
	{
		calls.Add("GetGoogleAdId");
		return Stored("google_ad_id");
	}

	public static string GetMacAddress()
	{
		calls.Add("GetMacAddress");
		byte[] mac = NetworkInterface.GetAllNetworkInterfaces()
			.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			.Select(n => n.GetPhysicalAddress().GetAddressBytes())
			.FirstOrDefault(b => b.Length == 6) ?? new byte[] { 2, 0, 0, 0, 0, 0 };
		return string.Join(":", mac.Select(b => b.ToString("X2")));
	}

	public static string GetCountry()
	{
		calls.Add("GetCountry");
		return "US";
	}

	public static string GetEmail()
	{
		calls.Add("GetEmail");
		return string.Empty;
	}

	public static string GetTimeZone()
	{
		calls.Add("GetTimeZone");
		return TimeZoneInfo.Local.Id;
	}

	public static string GetClientVersion()
	{
		calls.Add("GetClientVersion");
		return typeof(DeviceIdPlugin).Assembly.GetName().Version.ToString(3);
	}
}
