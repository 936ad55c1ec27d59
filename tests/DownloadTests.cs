/*
 * Checks Casino Deluxe, a machine marked download-only, against the local bundle server. With the
 * server running, its bundle loads at start, its meta info names bundle 1 for DLC 2 and its atlas
 * can be read. With the server stopped, the no-connection popup appears and its retry succeeds
 * once the server is back. A bundle kept from an earlier run is reused only while the stored DLC
 * version is not behind.
 */
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DownloadTests
{
	const string Machine = "CasinoDeluxe";

	[Fact]
	public void ADownloadOnlyMachineIsPlayableAfterItsBundleDownloadsFromTheStandIn()
	{
		Play.Start();
		World.RunFor(3f);
		// The atlas loader is built by hand so that LoadAtlases can be called straight on the
		// machine's level definition.
		LevelAtlasLoader atlasLoader = World.Build<LevelAtlasLoader>("LevelAtlasLoader");

		Assert.True(LevelManager.getLevelDefinition(Machine).downloadOnly);
		Assert.Contains("nameLabel: Casino Deluxe", GameHost.Screen());
		Assert.DoesNotContain("DOWNLOAD", GameHost.Screen());
		Assert.True(LevelManager.IsMachineTrulyAvailable(Machine));
		Assert.Equal("CasinoDeluxe bundle 1 for DLC 2", LoadRemoteAsset.Instance.GetMetaInfo(Machine));
		Assert.True(atlasLoader.LoadAtlases(LevelManager.getLevelDefinition(Machine)));
		// The 'wi' sprite is read from the loaded reference atlas, and its outer width of 200
		// shows that the atlas was actually filled.
		Assert.Equal(200, atlasLoader.levelReferenceAtlas.GetSprite("wi").outer.width);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AFailedDownloadShowsTheNoConnectionPopupWhoseRetryDownloadsOnceTheStandInIsBack()
	{
		Play.Start();
		// The server is stopped before any frame runs, so the start-up download fails and records
		// dlc_error as 'CasinoDeluxe: ' followed by the reason.
		BundleServer.Server.Stop();
		World.RunFor(3f);
		// The login bonus wheel is hidden so that the popup waiting behind it comes up.
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);

		Assert.Contains("No Internet Connection", GameHost.Screen());
		Assert.StartsWith(Machine + ": ", PlayerPrefs.GetString("dlc_error"));
		Assert.False(LevelManager.IsMachineTrulyAvailable(Machine));

		// The server restarts on the port taken from the configured CDN URL, serving the same
		// bundles folder, before retry is clicked.
		BundleServer.Server.Start(new System.Uri(App.Configuration.appConfig.GetCdnURL()).Port, Resources.Root + "/bundles");
		Assert.Equal("", GameHost.Execute("click retryButton"));
		World.RunFor(1f);

		Assert.DoesNotContain("No Internet Connection", GameHost.Screen());
		Assert.True(LevelManager.IsMachineTrulyAvailable(Machine));
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(1, false)]
	public void ACachedBundleVersionIsNotDownloadedAgainUnlessTheDlcVersionWentUp(int lastDlcVersion, bool cached)
	{
		string prefs = Play.Start();
		World.RunFor(3f);
		// If 2 is stored, the bundle from the first run is kept: the machine is available and
		// there is no dlc_error. If 1 is stored, the version has gone up, so a new download is
		// tried against the stopped server and fails.
		PlayerPrefs.SetInt("dlc_current_version", lastDlcVersion);
		PlayerPrefs.Save();

		Play.Start(prefs);
		BundleServer.Server.Stop();
		World.RunFor(3f);

		Assert.Equal(cached, LevelManager.IsMachineTrulyAvailable(Machine));
		Assert.Equal(!cached, PlayerPrefs.HasKey("dlc_error"));
	}
}
