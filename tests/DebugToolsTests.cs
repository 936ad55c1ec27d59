using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DebugToolsTests
{
	// A device on the company's list of test devices (its id is the first of AllowedDevices' list).
	static void StartOnATestDevice()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "bonuswheels-test-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(prefs);
		File.WriteAllText(Path.Combine(prefs, "device_id"), "an-dc8bf509fef6164f");
		Play.Start(prefs);
		World.RunFor(3f);
	}

	// Knight is locked until level 5; Atlantis is not released yet and has its own level name and symbols atlas.
	[Theory]
	[InlineData("001", "Knight", typeof(KnightSlotMachine))]
	[InlineData("002", "Atlantis", typeof(AtlantisSlotMachine))]
	public void TheLevelSelectOpensAMachineThatIsStillLocked(string button, string level, Type machine)
	{
		StartOnATestDevice();
		Play.Tap("DebugButton");
		Assert.Contains("levelNameLabel: " + level, GameHost.Screen());

		Play.Tap("DebugLevelSelectButton(Clone)" + button, 6f);

		Assert.Equal("BonusWheels_Game", Application.loadedLevelName);
		Assert.IsType(machine, SlotsEngine.Instance.machine);
		Assert.Contains("SpinButton: sprite button_spin", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AutoPlaySpinsByItself()
	{
		StartOnATestDevice();
		Play.Tap("CasinoDeluxe", 5f);

		Play.Tap("AutoPlayButton", 15f);

		Assert.NotEqual(10000m, App.Player.credits);
		Assert.InRange(AutoPlaySelf.spinsPlayed, 3, 14);
		Assert.Contains("infoLabel: Total Spins: " + AutoPlaySelf.spinsPlayed, GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheDebugPanelIsHiddenOnOtherDevices()
	{
		Play.Start();
		World.RunFor(3f);

		Assert.DoesNotContain("DebugButton", GameHost.Screen());
	}
}
