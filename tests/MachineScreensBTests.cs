/*
 * Checks machine screens whose frames, locks and banners must come and go with their features:
 * catapult locks and cannon sets, factory respins with a frame and counter per mode, a rewind
 * respin followed by free spins, and an all-alike payout. Open is also used by MachineLevelsTests
 * and sets the engine's fixed results. Count counts the word-bounded matches of a text anywhere in
 * a screen dump.
 */
using System;
using System.Text.RegularExpressions;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class MachineScreensBTests
{
	static SlotsEngine Engine
	{
		get { return SlotsEngine.Instance; }
	}

	// Opens the machine from the lobby with the engine's fixed results (reel by reel, null for a free stop).
	internal static SlotMachine Open(string level, params string[] fixedResults)
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap(level, 5f);
		// An empty array turns forcing off.
		Engine.debugForceFixed = fixedResults.Length > 0;
		Engine.debugFixedResults = fixedResults;
		return Engine.machine;
	}

	static int Count(string screen, string text)
	{
		// The text is escaped and must end at a word boundary, so it does not count inside a
		// longer sprite name that goes on with letters, digits or underscores; several hits on one
		// line each count.
		return Regex.Matches(screen, Regex.Escape(text) + "\\b").Count;
	}

	[Fact]
	public void CatapultLocksItsLastReelsAndEachFreeSpinWithABonusFiresACannonSet()
	{
		// Forces bo onto reels 0 and 1.
		CatapultSlotMachine machine = (CatapultSlotMachine)Open("Catapult", "bo", "bo");
		string start = GameHost.Screen();
		int lines = machine.numberOfLines;
		Play.Tap("SpinButton", 1f);
		// Set after the trigger tap: during free spins only reel 0 is forced to bo, until the
		// machine counts three cannon sets.
		Engine.debugFixedResults = new[] { "bo" };
		Play.ScreenWhen(s => machine.cannonSets == 3);
		// Then results without bo let the cannon sets run down to zero.
		Engine.debugFixedResults = new[] { "02", "03", "04", "05", "06" };
		World.RunFor(4f);
		string open = GameHost.Screen();
		Play.ScreenWhen(s => machine.cannonSets == 0 && Engine.IsIdle());
		World.RunFor(8f);
		string end = GameHost.Screen();
		Play.Tap("HelpButton");

		Assert.Equal(2, Count(start, "sprite catapult_lock"));
		Assert.Equal(0, Count(start, "sprite catapult_check"));
		Assert.Equal(5, lines);
		Assert.Equal(0, Count(open, "sprite catapult_lock"));
		Assert.Equal(4, Count(open, "sprite catapult_check"));
		Assert.Equal(2, Count(end, "sprite catapult_lock"));
		// The help screen must show 20 line_block sprites.
		Assert.Equal(20, Count(GameHost.Screen(), "sprite line_block"));
		Assert.Empty(World.Errors);
	}

	/// <summary>
	/// Both levels load a BlazingFactorySlotMachine, or the cast throws; only BlazingFactory is
	/// expected to show a respin counter.
	/// </summary>
	[Theory]
	[InlineData("BlazingFactory", "respin_frame", true)]
	[InlineData("IceDiamonds", "ice_frame", false)]
	public void AFactorySpecialSymbolPlaysRespinsUnderItsModesScreen(string level, string frame, bool counter)
	{
		// Reel 0 is unforced and reel 1 lands the special symbol.
		BlazingFactorySlotMachine machine = (BlazingFactorySlotMachine)Open(level, null, "sp");
		Play.Tap("SpinButton", 1f);
		// Waits until a respin is queued and the mode's own frame is on screen.
		Play.ScreenWhen(s => machine.NextToken() == SlotMachine.SpinType.RESPIN && s.Contains(frame));
		Engine.debugForceFixed = false;
		World.RunFor(1f);
		string respins = GameHost.Screen();
		int left = machine.GetTokenCount(SlotMachine.SpinType.RESPIN);
		Play.ScreenWhen(s => machine.spinType == SlotMachine.SpinType.RESPIN && Engine.IsIdle() && machine.NextToken() != SlotMachine.SpinType.RESPIN);
		World.RunFor(3f);

		Assert.Equal(1, Count(respins, "sprite " + frame));
		// The three frame kinds together must count exactly 1, so the mode shows its own frame and
		// no other.
		Assert.Equal(0, Count(respins, "sprite respin_frame") + Count(respins, "sprite ice_frame") + Count(respins, "sprite lightning_frame") - 1);
		Assert.Equal(counter, respins.Contains("respinCountLabel: " + left));
		Assert.Equal(4m, machine.creditWinningsMult);
		Assert.DoesNotContain(frame, GameHost.Screen());
		Assert.DoesNotContain("respin_counter", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void LightningRewindShowsItsRespinAndTheFactoryFreeSpinsScreenStaysWhileTheyPlay()
	{
		BlazingFactorySlotMachine machine = (BlazingFactorySlotMachine)Open("LightningRewind");
		Engine.debugForceLoss = true;
		// Up to 40 forced losses until a rewind respin is queued.
		for (int spin = 0; spin < 40 && machine.NextToken() != SlotMachine.SpinType.RESPIN; spin++)
		{
			Play.Tap("SpinButton", 0.25f);
			// Stops waiting once the engine is idle or the rewind frame has appeared.
			Play.ScreenWhen(s => Engine.IsIdle() || s.Contains("lightning_frame"));
		}
		string rewind = GameHost.Screen();
		Play.ScreenWhen(s => Engine.IsIdle());
		string after = GameHost.Screen();
		// bo on three reels is forced for this one tap only, which starts free spins.
		Engine.debugForceFixed = true;
		Engine.debugFixedResults = new[] { "bo", "bo", "bo" };
		Play.Tap("SpinButton", 1f);
		Engine.debugForceFixed = false;
		Play.ScreenWhen(s => s.Contains("freeSpinCountLabel"));
		string window = GameHost.Screen();
		// Six seconds into the free spins, their screen must still be up.
		World.RunFor(6f);
		string playing = GameHost.Screen();
		Play.ScreenWhen(s => machine.NextToken() != SlotMachine.SpinType.FREESPIN && s.Contains("resultsTotalLabel"));
		Play.ScreenWhen(s => !s.Contains("resultsTotalLabel"));

		Assert.Contains("sprite lightning_frame", rewind);
		Assert.Contains("multiplierLabel: 1X", rewind);
		Assert.Contains("respinCountLabel: 1", rewind);
		Assert.DoesNotContain("lightning_frame", after);
		Assert.DoesNotContain("respin_counter", after);
		Assert.Contains("freeSpinCountLabel: " + machine.startingFreespinCount, window);
		Assert.Contains("sprite factory_free_spins", window);
		Assert.Contains("sprite factory_free_spins", playing);
		Assert.DoesNotContain("factory_free_spins", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheFruitShowsItsColumnsAndEveryReelAlikeShowsTheAllPayoutOverDarkenedReels()
	{
		TheFruitSlotMachine machine = (TheFruitSlotMachine)Open("TheFruit");
		string start = GameHost.Screen();
		// A raw click starts the spin; row 0 of all nine reels is then set to 05 and tallied, so
		// every reel shows the same symbol.
		GameHost.Execute("click SpinButton");
		for (int reel = 0; reel < 9; reel++)
			machine.SetSymbol(reel, 0, "05");
		machine.Tally();
		Play.ScreenWhen(s => s.Contains("ALL FRUITS PAY!"));
		string all = GameHost.Screen();
		World.RunFor(5f);

		Assert.Equal(9, Count(start, "sprite reel_column"));
		Assert.Equal(9, Count(start, "sprite reel_column_dark"));
		Assert.Equal("05", machine.GetSymbolSimilar());
		Assert.Contains("title: ALL FRUITS PAY!", all);
		Assert.DoesNotContain("ALL FRUITS PAY!", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
