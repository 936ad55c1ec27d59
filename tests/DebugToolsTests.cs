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

	// The windows that open during play and wait for a tap (here the level-up teaser) are tapped by auto play, which
	// goes on spinning to the last minute and changes machines.
	[Fact]
	public void AutoPlayGoesOnThroughTheWindowsThatOpenDuringPlayAndChangesMachines()
	{
		StartOnATestDevice();
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("betUpButton", 0f);
		Play.Tap("AutoPlayButton", 0f);

		string teaser = Play.ScreenWhen("A Secret Gift awaits at Level 5!", 420f);
		World.RunFor(420f - Time.time);
		int spins = AutoPlaySelf.spinsPlayed;
		World.RunFor(60f);

		Assert.Contains("levelLabel: A Secret Gift awaits at Level 5!", teaser);
		Assert.True(AutoPlaySelf.spinsPlayed > spins);
		Assert.True(AutoPlaySelf.levelsPlayed > 1);
		Assert.DoesNotContain("A Secret Gift awaits", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// The free spins arena waits for picks: auto play taps a chest of each row, and the free spins play on.
	[Fact]
	public void AutoPlayPicksTheArenasChests()
	{
		StartOnATestDevice();
		App.Player.level = 5;
		MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		Play.Tap("Knight", 5f);
		SlotsEngine.Instance.debugForceFreespin = true;
		Play.Tap("AutoPlayButton", 0f);

		string arena = Play.ScreenWhen("PICK YOUR BONUS PRIZE", 60f);
		SlotsEngine.Instance.debugForceFreespin = false;
		string closed = Play.ScreenWhen(s => !s.Contains("PICK"), 30f);
		string playing = Play.ScreenWhen("spinsRemainingLabel", 30f);

		Assert.Contains("titleText: PICK YOUR BONUS PRIZE", arena);
		Assert.DoesNotContain("PICK", closed);
		Assert.Contains("spinsRemainingLabel", playing);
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
