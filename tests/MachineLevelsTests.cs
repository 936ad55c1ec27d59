/*
 * Checks reel-level features of several machines, such as growing and locked wild reels, nudges,
 * streak wilds, reel offsets and mystery flips. It forces results on the engine singleton, waits
 * on screen text or engine state, and reads the symbols that the reels manager actually draws. The
 * Engine, Shown and RespinsOver helpers read shared singletons. Each test therefore starts with
 * MachineScreensBTests.Open, which starts play and sets the fixed results that later steps turn
 * off. Arrays such as reelsLocked are snapshotted with Clone, because the machine goes on changing
 * them as play continues.
 */
using System;
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class MachineLevelsTests
{
	static SlotsEngine Engine
	{
		get { return SlotsEngine.Instance; }
	}

	/// <summary>
	/// Returns the sprite names drawn on one reel, row by row from row 0, so tests check what is on
	/// screen rather than the result grid.
	/// </summary>
	static string[] Shown(int reel)
	{
		return Enumerable.Range(0, Engine.machine.numberOfRows).Select(row => MonoSingleton<ReelsManager>.Instance.GetSymbolObject(reel, row).sprite.spriteName).ToArray();
	}

	/// <summary>
	/// Needs both conditions: the engine must be idle and the next queued token must not be a
	/// respin, so a wait cannot end while a respin is still queued.
	/// </summary>
	static bool RespinsOver()
	{
		return Engine.IsIdle() && Engine.machine.NextToken() != SlotMachine.SpinType.RESPIN;
	}

	[Fact]
	public void AStarburstWildGrowsOverItsMiddleReelWhichHoldsThroughRespinsUntilOneBringsNoNewWild()
	{
		// Reel 0 stops freely and reel 1 is forced to a wild.
		SlotMachine machine = MachineScreensBTests.Open("Starburst", null, "wi");
		Play.Tap("SpinButton", 0f);
		string grown = Play.ScreenWhen("symbol: sprite wiEx", 60f);
		// Cloned at the moment the wild grows, because the machine unlocks the reels once the
		// respins end.
		bool[] locked = (bool[])machine.reelsLocked.Clone();
		SlotMachine.SpinType next = machine.NextToken();
		// With the results freed, a later respin can land without a new wild, which ends the
		// chain.
		Engine.debugForceFixed = false;
		Play.ScreenWhen(s => RespinsOver(), 120f);
		World.RunFor(2f);

		Assert.Equal(new[] { "wi", "wi", "wi" }, Shown(1));
		Assert.Contains("background: sprite expanding_energy", grown);
		Assert.Equal(SlotMachine.SpinType.RESPIN, next);
		Assert.Equal(new[] { false, true, false, false, false }, locked);
		// spinType still names the last spin played, so RESPIN shows that at least one respin ran.
		Assert.Equal(SlotMachine.SpinType.RESPIN, machine.spinType);
		Assert.DoesNotContain(true, machine.reelsLocked);
		Assert.DoesNotContain("expanding_energy", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AWildStackCutBySuperWomansReelEdgeNudgesIntoFullViewOnARespin()
	{
		SlotMachine machine = MachineScreensBTests.Open("SuperWoman", "wi");
		Play.Tap("SpinButton", 0f);
		string nudge = Play.ScreenWhen("Nudge: sprite nudge_arrows", 60f);
		// Read while the nudge arrows show; a nonzero step count means reel 0's wild stack is
		// partly out of view.
		int steps = machine.reelNudgeSteps[0];
		Engine.debugForceFixed = false;
		Play.ScreenWhen(s => RespinsOver(), 60f);

		Assert.NotEqual(0, steps);
		Assert.Equal(new[] { "wi", "wi", "wi" }, Shown(0));
		Assert.Equal(SlotMachine.SpinType.RESPIN, machine.spinType);
		Assert.DoesNotContain(true, machine.reelsLocked);
		// Every reel's nudge count must be back to zero after the respin.
		Assert.All(machine.reelNudgeSteps, s => Assert.Equal(0, s));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AWildOnWomanDeluxesSecondReelInFreeSpinsTurnsTheReelWildUntilTheFreeSpinsEnd()
	{
		SlotMachine machine = MachineScreensBTests.Open("WomanDeluxe");
		// Forcing is on only for this tap, so just one spin triggers free spins.
		Engine.debugForceFreespin = true;
		Play.Tap("SpinButton", 1f);
		Engine.debugForceFreespin = false;
		Play.ScreenWhen("freeSpinCountLabel", 60f);
		Engine.debugForceFixed = true;
		// Only reel 1 gets a forced symbol, a wild, for the free spins.
		Engine.debugFixedResults = new[] { null, "wi" };
		string spinning = Play.ScreenWhen(s => machine.spinType == SlotMachine.SpinType.FREESPIN && !Engine.IsIdle() && s.Contains("wiEx"), 120f);
		bool[] expanding = (bool[])machine.reelsExpanding.Clone();
		int left = machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
		Engine.debugForceFixed = false;
		// Waits until a later free spin is under way (fewer tokens left, engine busy), so the reel
		// is seen still wild and locked without any forced results.
		string held = Play.ScreenWhen(s => machine.GetTokenCount(SlotMachine.SpinType.FREESPIN) < left && !Engine.IsIdle(), 60f);
		bool heldLocked = machine.reelsLocked[1];
		// Waits for the results after the last free spin, then for them to close, then spins once
		// more so the final checks see base play.
		Play.ScreenWhen(s => machine.NextToken() != SlotMachine.SpinType.FREESPIN && s.Contains("resultsTotalLabel"), 240f);
		Play.ScreenWhen(s => !s.Contains("resultsTotalLabel") && Engine.IsIdle(), 60f);
		Play.Tap("SpinButton", 0.5f);

		Assert.Contains("symbol: sprite wiEx", spinning);
		Assert.Equal(new[] { false, true, false, false, false }, expanding);
		Assert.Contains("symbol: sprite wiEx", held);
		Assert.True(heldLocked);
		Assert.DoesNotContain(true, machine.reelsLocked);
		Assert.DoesNotContain("wiEx", GameHost.Screen());
		Assert.DoesNotContain("expanding_energy", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ALosingDoubleDiamondSpinMayNudgeOneReelWhoseArrowsShow()
	{
		SlotMachine machine = MachineScreensBTests.Open("DoubleDiamond");
		// With losses forced, up to 40 spins give the random nudge its chances; the loop stops as
		// soon as nudging starts.
		Engine.debugForceLoss = true;
		for (int spin = 0; spin < 40 && !machine.nudging; spin++)
		{
			Play.Tap("SpinButton", 0.25f);
			Play.ScreenWhen(s => Engine.IsIdle() || machine.nudging, 30f);
		}
		// Gives -1 if no reel nudged, which the range check below then rejects.
		int reel = Array.FindIndex(machine.reelNudgeSteps, s => s != 0);
		string nudge = Play.ScreenWhen("sprite nudge_arrows", 30f);
		Play.ScreenWhen(s => RespinsOver(), 30f);

		Assert.Equal(3, machine.numberOfReels);
		Assert.InRange(reel, 0, 2);
		Assert.Single(nudge.Split('\n'), line => line.Contains("nudge_arrows"));
		// Reel 0's arrows node is named Nudge, and later reels add their index, as in Nudge1 or
		// Nudge2.
		Assert.Contains("Nudge" + (reel == 0 ? "" : reel.ToString()) + ": sprite nudge_arrows", nudge);
		Assert.False(machine.nudging);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void CasinosWildLastReelStartsAStreakWhoseWinsTurnTheNextReelWild()
	{
		CasinoSlotMachine machine = (CasinoSlotMachine)MachineScreensBTests.Open("Casino");
		// The forced minigame starts the streak at 1; after that, forced 10s on the first three
		// reels keep winning until reel 3 locks.
		Engine.debugForceMinigame = true;
		Play.Tap("SpinButton", 0f);
		Play.ScreenWhen(s => machine.winningStreak == 1, 60f);
		Engine.debugForceMinigame = false;
		Engine.debugForceFixed = true;
		Engine.debugFixedResults = new[] { "10", "10", "10" };
		Play.ScreenWhen(s => machine.reelsLocked[3], 60f);
		string[] streakReel = Shown(3);
		Engine.debugForceFixed = false;
		// With the results freed, the streak ends on a spin that loses, and it must leave no reel
		// locked.
		Play.ScreenWhen(s => machine.winningStreak == 0 && Engine.IsIdle(), 120f);

		Assert.Equal(3, machine.numberOfRows);
		Assert.Equal(new[] { "wi", "wi", "wi" }, streakReel);
		Assert.DoesNotContain(true, machine.reelsLocked);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SharknadosReelsStepDownFromTheMiddleAndItsWinBoxesFollowThem()
	{
		MachineScreensBTests.Open("Sharknado");
		World.RunFor(2f);
		Reel[] reels = MonoSingleton<ReelsManager>.Instance.reels;
		// Height of each reel below middle reel 2; the expected 96-unit steps put the outer reels
		// 192 lower.
		float[] drops = reels.Select(r => reels[2].transform.localPosition.y - r.transform.localPosition.y).ToArray();

		Assert.Equal(new[] { 192f, 96f, 0f, 96f, 192f }, drops);
		// Each reel's top win box must sit exactly on that reel's top symbol.
		for (int reel = 0; reel < reels.Length; reel++)
			Assert.Equal(reels[reel].GetSymbolObject(0).transform.position, MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(reel, 0).transform.position);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void MysteryStacks2LandsOnItsMysterySymbolsAndFlipsThemAllIntoOneSymbol()
	{
		// Forces sp onto reels 0 to 2; the machine flips these mystery symbols into one shared
		// symbol.
		MysteryStacks2SlotMachine machine = (MysteryStacks2SlotMachine)MachineScreensBTests.Open("MysteryStacks2", "sp", "sp", "sp");
		Play.Tap("SpinButton", 0f);
		string flipping = Play.ScreenWhen("topSymbol: sprite sp", 60f);
		Engine.debugForceFixed = false;
		Play.ScreenWhen(s => Engine.IsIdle(), 60f);
		// Reel 0, row 1 gives the symbol the flip chose, which rows 1 of reels 0 to 2 must all
		// show.
		string mystery = machine.GetSymbol(0, 1);

		// The number of topSymbol sp lines must equal the number of true cells in flippingSymbols.
		Assert.Equal(machine.flippingSymbols.Cast<bool>().Count(flip => flip), flipping.Split('\n').Count(line => line.Contains("topSymbol: sprite sp")));
		Assert.NotEqual("sp", mystery);
		Assert.Equal(new[] { mystery, mystery, mystery }, Enumerable.Range(0, 3).Select(reel => Shown(reel)[1]));
		Assert.Empty(World.Errors);
	}
}
