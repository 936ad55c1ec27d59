/*
 * Checks the minigame and free-spin screens of several machines by landing a chosen board while
 * the reels spin. SpinAndLand, also used by MachineFeatureTests, fills every cell with a filler
 * pattern, writes the placed symbols over it and calls Tally. Label reads one label's text from a
 * screen dump. The tests compare these texts with machine values such as multipliers, wheel
 * prizes, respin counts and free-spin totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class MachineScreensCTests
{
	// Opens the machine from the lobby, spins and sets the spinning reels' result before they stop, as the engine's
	// debug overrides do: the given symbols, else no two neighbouring reels share a symbol.
	internal static SlotMachine SpinAndLand(string level, params (int reel, int row, string symbol)[] placed)
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap(level, 5f);
		// A raw click, so the reels are spinning when the symbols are set.
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < machine.numberOfReels; reel++)
			for (int row = 0; row < machine.numberOfRows; row++)
				machine.SetSymbol(reel, row, ((reel * 3 + row) % 9 + 2).ToString("00"));
		// Placed symbols are written after the filler, so they replace it; if a cell is placed
		// twice, the last one stays.
		foreach (var p in placed)
			machine.SetSymbol(p.reel, p.row, p.symbol);
		machine.Tally();
		return machine;
	}

	static string Label(string screen, string name)
	{
		// Group 1 runs to the end of the line, since . stops at a newline, and is empty if the
		// label is missing; name is used as a regex pattern.
		return Regex.Match(screen, name + @": (.*)").Groups[1].Value;
	}

	[Fact]
	public void GoldenDragonShowsTheDragonsPrizeMultiplierAndEachFreeSpinsLineMultiplierOrb()
	{
		var machine = (GoldenDragonSlotMachine)SpinAndLand("GoldenDragon", (0, 1, "mg"), (4, 0, "mg"), (1, 0, "bo"), (2, 1, "bo"), (3, 2, "bo"));
		// Multiple of the total bet; for example, a 500 prize at bet level 5 with base 10 gives
		// 10, shown as 10X.
		decimal times = machine.minigameCreditValue / (machine.spinBetLevel * machine.betBaseMult);
		string prize = Play.ScreenWhen(s => Label(s, "multiplierText") == times.ToString("#") + "X", 150f);
		string focused = Play.ScreenWhen(s => machine.spinType == SlotMachine.SpinType.FREESPIN && Label(s, "multiplierLabel") == "x" + machine.freegameLineMult, 150f);

		Assert.Equal(times.ToString("#") + "X", Label(prize, "multiplierText"));
		Assert.Contains(times, new decimal[] { 2, 3, 5, 8, 10, 15, 20, 25, 50, 88 });
		// The orbs' labels, in screen order, must match freegameLineMultList.
		Assert.Equal(machine.freegameLineMultList.Select(m => "x" + m), Regex.Matches(prize, @"multiplierLabel: (x\d+)").Select(m => m.Groups[1].Value));
		Assert.Equal("x" + machine.freegameLineMult, Label(focused, "multiplierLabel"));
		// Exactly one of the six orb labels may carry the active multiplier.
		Assert.Single(Regex.Matches(focused, @"multiplierLabel: x" + machine.freegameLineMult + @"\b"));
		Assert.Equal(6, Regex.Matches(focused, "multiplierLabel").Count);
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData("FlamingPhoenix")]
	[InlineData("PhoenixDeluxe")]
	public void FlamingPhoenixCountsItsRespinsAndShowsEachRespinsMultiplier(string level)
	{
		SlotMachine machine = SpinAndLand(level, (0, 0, "mg"), (2, 1, "mg"), (4, 2, "mg"));
		string triggered = Play.ScreenWhen(s => s.Contains("phoenixRespinsLeft"), 150f);
		List<string> seen = new List<string>();
		// Samples the screen every quarter second while the respin counter shows and keeps each
		// new 'left multiplier' pair in order, up to nine of them.
		for (string screen = triggered; screen.Contains("phoenixRespinsLeft") && seen.Count < 9; screen = GameHost.Screen())
		{
			string shown = Label(screen, "phoenixRespinsLeft") + " " + Label(screen, "multiplierLabel");
			if (!seen.Contains(shown))
				seen.Add(shown);
			World.RunFor(0.25f);
		}
		World.RunFor(10f);

		Assert.Equal("4", Label(triggered, "phoenixRespinsLeft"));
		Assert.Equal(new[] { "4 1X", "3 2X", "2 3X", "1 5X", "0 8X" }, seen);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void FortunateWheelSpinsUntilItsStopIsTappedThenPaysItsPrize()
	{
		var machine = (FortunateWheelSlotMachine)SpinAndLand("FortunateWheel", (4, 1, "mg"));
		string spinning = Play.ScreenWhen(s => s.Contains("STOP"), 150f);
		World.RunFor(3f);
		string stillSpinning = GameHost.Screen();
		Play.Tap("stopButton");
		string won = Play.ScreenWhen(s => Label(s, "winAmountLabel") == machine.minigameHitCreditValue.ToString("n0"), 150f);
		World.RunFor(20f);

		// The prize divided by the wheel multiplier must be one of the wheel's values.
		Assert.Contains(machine.minigameHitCreditValue / machine.wheelValueMult, machine.wheelValues.Select(v => (decimal)v));
		Assert.Equal(machine.minigameHitCreditValue.ToString("n0"), Label(spinning, "w0"));
		// Twenty numbered wheel labels carry numbers, and w0 already shows the prize while the
		// wheel spins.
		Assert.Equal(20, Regex.Matches(spinning, @"w\d+: \d").Count);
		Assert.Contains("STOP", stillSpinning);
		Assert.DoesNotContain("winAmountLabel", stillSpinning);
		Assert.DoesNotContain("STOP", won);
		Assert.Equal(machine.minigameHitCreditValue.ToString("n0"), Label(won, "winAmountLabel"));
		Assert.Equal(10000m - 20m + machine.finalCreditPayout, App.Player.credits);
		Assert.DoesNotContain("FORTUNATE WHEEL", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ThunderBuffaloFreeSpinsShowTheirOwnCountAndTotal()
	{
		// bo lands diagonally on reels 0, 2 and 4.
		SlotMachine machine = SpinAndLand("ThunderBuffalo", (0, 0, "bo"), (2, 1, "bo"), (4, 2, "bo"));
		string window = Play.ScreenWhen(s => s.Contains("freeSpinCountLabel"), 150f);
		string lastSpin = "";
		// Keeps the last screen with a total-won label before the results appear, which is the
		// final free spin's screen.
		string results = Play.ScreenWhen(s =>
		{
			if (s.Contains("totalWonLabel"))
				lastSpin = s;
			return s.Contains("resultsTotalLabel");
		}, 150f);

		Assert.Equal("10", Label(window, "spinsRemainingLabel"));
		Assert.Equal("0", Label(lastSpin, "spinsRemainingLabel"));
		Assert.Equal(machine.totalFreespinPayout.ToString("n0"), Label(lastSpin, "totalWonLabel"));
		Assert.Equal(machine.totalFreespinPayout.ToString("n0"), Label(results, "resultsTotalLabel"));
		Assert.DoesNotContain("spinsRemainingLabel", results);
		Assert.Empty(World.Errors);
	}
}
