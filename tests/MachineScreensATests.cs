/*
 * Checks the feature screens of four machines against their machine state: free-spin star counts
 * and their bonus, a choice that sets free spins and wild multipliers, a star bar that fills until
 * free spins start, and meteor wilds. Open starts play, enters the machine from the lobby and
 * passes fixed results to the engine through Force. SpinToIdle plays one spin and returns the
 * settled screen, and Count counts the screen lines that contain a text.
 */
using System;
using System.Linq;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class MachineScreensATests
{
	/// <summary>
	/// T must match the machine class that the level loads, or the cast throws
	/// InvalidCastException.
	/// </summary>
	static T Open<T>(string level, params string[] forced) where T : SlotMachine
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap(level, 5f);
		Force(forced);
		return (T)SlotsEngine.Instance.machine;
	}

	// The engine's own debug switch: each reel lands on its symbol on the first line.
	static void Force(params string[] symbols)
	{
		// An empty list turns forcing off, so Force() with no arguments frees the reels.
		SlotsEngine.Instance.debugForceFixed = symbols.Length > 0;
		SlotsEngine.Instance.debugFixedResults = symbols;
	}

	static string SpinToIdle()
	{
		Play.Tap("SpinButton", 0.5f);
		// After the engine goes idle it waits half a second more before reading the screen.
		Play.ScreenWhen(s => SlotsEngine.Instance.IsIdle());
		World.RunFor(0.5f);
		return GameHost.Screen();
	}

	static int Count(string screen, string text)
	{
		// Counts lines, not matches, so two hits on one line count as one.
		return screen.Split('\n').Count(line => line.Contains(text));
	}

	[Fact]
	public void AtlantisCountsTheStarsOfItsFreeSpinsAndAddsThemToTheResults()
	{
		AtlantisSlotMachine machine = Open<AtlantisSlotMachine>("AtlantisCity", "bo", "bo", "bo", "02", "03");
		Play.Tap("SpinButton");
		// Set after the trigger spin has started, so that spin keeps its bonus results and the
		// next spins land mg on reels 0 and 1.
		Force("mg", "mg", "02", "03", "04");
		Play.ScreenWhen(s => s.Contains("PICK YOUR BONUS PRIZE"));
		Play.Tap("chest(Clone)");
		// Waits until at least four stars are counted and the label shows that same total.
		string counting = Play.ScreenWhen(s => machine.totalFreespinBonusSymbols >= 4 && s.Contains("freeSpinBonusLabel: " + machine.totalFreespinBonusSymbols));
		int stars = machine.totalFreespinBonusSymbols, spinsLeft = machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
		string results = Play.ScreenWhen(s => s.Contains("resultsTotalLabel"));

		Assert.Contains("staticStarCountUI: " + stars, counting);
		Assert.Contains("spinsRemainingLabel: " + spinsLeft, counting);
		// The extra bonus is stars × bet level × base multiplier; for example, 4 stars at level 2
		// with base 10 gives 80.
		Assert.Equal(machine.totalFreespinBonusSymbols * machine.spinBetLevel * machine.betBaseMult, machine.finalFreespinExtraBonus);
		Assert.Contains("resultsTotalLabel: " + machine.totalFreespinPayout.ToString("n0"), results);
		Assert.DoesNotContain("freeSpinBonusLabel", results);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BirthdayPartysChoiceSetsItsFreeSpinsAndTheWildMultipliersTheyShow()
	{
		BirthdaySlotMachine machine = Open<BirthdaySlotMachine>("BirthdayParty", "bo", "bo", "bo", "02", "03");
		Play.Tap("SpinButton");
		Force();
		Play.ScreenWhen(s => s.Contains("infoLabel"));
		// Picks the five-game choice and checks the info label before confirming.
		Play.Tap("choice5", 0.2f);
		Assert.Contains("infoLabel: 5 free games", GameHost.Screen());
		Play.Tap("PartyChoice", 0.2f);
		string window = Play.ScreenWhen(s => s.Contains("freeSpinCountLabel"));
		string freeSpin = Play.ScreenWhen("resultsTotalLabel");

		Assert.Contains("freeSpinCountLabel: 5", window);
		// The selected set's multipliers must be 4, 6 and 10, shown in box0 to box2; the newline
		// stops 4 from matching a longer number.
		Assert.Equal(new[] { 4, 6, 10 }, machine.wildMultipliersValues[machine.selectedFeatureSet]);
		Assert.Contains("box0: 4\n", window);
		Assert.Contains("box1: 6\n", window);
		Assert.Contains("box2: 10\n", window);
		Assert.Contains("multiplier: X" + machine.creditWinningsMult, freeSpin);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ReelsOnesStarBarLightsTheStarsTheMachineHoldsUntilTheyStartFreeSpins()
	{
		ReelsOneSlotMachine machine = Open<ReelsOneSlotMachine>("ReelsOne", "bo", "02", "03", "04", "05");
		// Stops when free spins trigger or after five spins; each settled screen must light as
		// many stars as the machine has gathered.
		for (int spin = 0; spin < 5 && !machine.freespinFeatureTriggered; spin++)
		{
			string screen = SpinToIdle();
			Assert.Contains("COLLECT 5 STARS", screen);
			Assert.Equal(machine.accumulatedFreespinSymbols, Count(screen, "sprite bonus_star"));
		}

		Assert.True(machine.freespinFeatureTriggered);
		Assert.Contains("freeSpinCountLabel: 3", GameHost.Screen());
		// Once free spins start, no star of the bar remains.
		Assert.Equal(0, Count(GameHost.Screen(), "sprite bonus_star"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BeesBlackholeSendsAMeteorOntoEachBeeWild()
	{
		BeesSlotMachine machine = Open<BeesSlotMachine>("Bees");
		// Up to 80 unforced spins, so the random bee-wild feature gets its chance.
		for (int spin = 0; spin < 80 && !machine.beeWildsTriggered; spin++)
			SpinToIdle();
		string screen = GameHost.Screen();
		// beeWilds is a two-dimensional grid; Cast flattens it so the true cells can be counted.
		int wilds = machine.beeWilds.Cast<bool>().Count(wild => wild);

		Assert.True(machine.beeWildsTriggered);
		Assert.Contains("blackhole: sprite blackhole", screen);
		Assert.Equal(wilds, Count(screen, "symbolSprite: sprite wi"));
		Assert.DoesNotContain("bonus_star", screen);
		Assert.DoesNotContain("STARS", screen);
		// A new spin must clear the blackhole at once.
		Play.Tap("SpinButton");
		Assert.DoesNotContain("blackhole", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
