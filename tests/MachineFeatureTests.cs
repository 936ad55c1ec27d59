/*
 * Drives whole slot machines through the game host and checks one feature of each: a grown wild
 * reel held for a respin, a boxed wild held into the next spin, a prize wheel that holds back the
 * next spin, a bonus-prize chest arena, and free-spin wins reaching the credits label. Each test
 * sets up its board through a helper of another screen test class. It then waits on screen text or
 * machine state with Play.ScreenWhen. Last, it checks the screen dump, machine fields and player
 * credits, and that World.Errors stayed empty.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class MachineFeatureTests
{
	[Fact]
	public void APitsSpecialSymbolGrowsIntoWildsOverItsReelThatHoldForOneFreeRespin()
	{
		// Puts the special symbol at reel 2, row 0, on top of the helper's filler board.
		SlotMachine machine = MachineScreensCTests.SpinAndLand("Pits", (2, 0, "sp"));
		string grown = Play.ScreenWhen("symbol: sprite wiEx", 30f);
		Play.ScreenWhen(s => machine.spinType == SlotMachine.SpinType.RESPIN, 30f);
		// Read only once the respin has begun, so the reel shows the grown wilds that are held for
		// it.
		string[] respinReel = Enumerable.Range(0, 3).Select(row => machine.GetSymbol(2, row)).ToArray();
		decimal credits = App.Player.credits;
		World.RunFor(15f);

		Assert.Contains("symbol: sprite wiEx", grown);
		Assert.Equal(new[] { "wi", "wi", "wi" }, respinReel);
		// Once the respin is over, reel 2 must be free again.
		Assert.False(machine.reelsLocked[2]);
		Assert.DoesNotContain("wiEx", GameHost.Screen());
		// The respin must not take credits from the amount read when it began.
		Assert.True(App.Player.credits >= credits);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AMeltyReelsWildHoldsBoxedForTheNextSpinThenMeltsAway()
	{
		SlotMachine machine = MachineScreensCTests.SpinAndLand("MeltyReels", (1, 1, "wi"));
		string melted = Play.ScreenWhen("topSymbol: sprite wi", 30f);
		World.RunFor(10f);
		// A zero-delay tap right after the melt; half a second later reel 1, row 1 must still hold
		// the boxed wild during that spin.
		Play.Tap("SpinButton", 0f);
		World.RunFor(0.5f);
		string held = machine.GetSymbol(1, 1);
		World.RunFor(10f);

		Assert.Contains("topSymbol: sprite wi", melted);
		Assert.Equal("wi", held);
		// After that spin the box must be released.
		Assert.False(machine.symbolsLocked[1, 1]);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheFortunateWheelHoldsTheNextSpinUntilItHasPaidAndClosed()
	{
		var machine = (FortunateWheelSlotMachine)MachineScreensCTests.SpinAndLand("FortunateWheel", (4, 1, "mg"));
		decimal prize = machine.minigameHitCreditValue;
		Play.ScreenWhen("STOP", 30f);
		World.RunFor(3f);
		Play.Tap("stopButton");
		// Spin is tapped straight after stop, before the prize is paid; the win label must still
		// show the prize and credits must show a single charged spin.
		Play.Tap("SpinButton");
		string won = Play.ScreenWhen("winAmountLabel: " + prize.ToString("n0"), 60f);
		World.RunFor(20f);

		Assert.Contains("winAmountLabel: " + prize.ToString("n0"), won);
		Assert.Equal(prize, machine.minigameHitCreditValue);
		Assert.DoesNotContain("FORTUNATE WHEEL", GameHost.Screen());
		// Credits must equal 10000 less 20 plus the machine's payout, so the early spin tap must
		// not have charged another spin.
		Assert.Equal(10000m - 20m + machine.finalCreditPayout, App.Player.credits);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ChickenFreeSpinsOpenTheArenaOnTheMachinesBonusPrize()
	{
		SlotsEngine engine = MachineScreensDTests.Enter("Chicken");
		// The force flag is on only around the tap, so just this spin is pushed into free spins.
		engine.debugForceFreespin = true;
		Play.Tap("SpinButton", 0f);
		engine.debugForceFreespin = false;
		var machine = (ChickenSlotMachine)engine.machine;
		string prizes = Play.ScreenWhen("PICK YOUR BONUS PRIZE", 30f);
		Play.Tap("chest(Clone)");
		string prize = GameHost.Screen();

		Assert.Equal(5, Regex.Matches(prizes, "chestSprite: sprite arena_chest").Count);
		Assert.True(machine.bonusPrize > 0);
		Assert.Contains("numberLabel: " + machine.bonusPrize.ToString("n0"), prize);
		Assert.Contains("bonusWonLabel: " + MetricSystem.Abbreviate(machine.bonusPrize), prize);
		Assert.Empty(World.Errors);
	}

	// Buffalos on the middle line start the free spins; then every free spin wins three "03" there, with the first
	// reel's buffalo, one step up, just above it.
	[Fact]
	public void EveryThunderBuffaloFreeSpinWinReachesTheCreditsLabel()
	{
		SlotsEngine engine = MachineScreensDTests.Enter("ThunderBuffalo");
		engine.debugForceFixed = true;
		engine.debugFixedResults = new[] { "bo", null, "bo", null, "bo" };
		Play.Tap("SpinButton", 0f);
		// Swapped after the first tap, so the triggering spin keeps the buffalos and the free
		// spins that follow land the 03s; null leaves a reel unforced.
		engine.debugFixedResults = new[] { "03", "03", "03", null, null };
		Play.ScreenWhen("resultsTotalLabel", 150f);
		engine.debugForceFixed = false;
		World.RunFor(10f);

		Assert.True(engine.machine.totalFreespinPayout > 0);
		// The trailing newline makes the label match the whole credit amount and not a prefix of
		// it.
		Assert.Contains("CreditsLabel: " + App.Player.credits.ToString("n0") + "\n", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
