using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the Host does, in a fresh world with its own PlayerPrefs folder.
static class Play
{
	public static string Start(string prefsFolder = null)
	{
		prefsFolder = prefsFolder ?? Path.Combine(Path.GetTempPath(), "bonuswheels-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("BONUSWHEELS_PREFS", prefsFolder);
		Host.GameHost.Start();
		return prefsFolder;
	}
}
