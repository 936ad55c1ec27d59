/*
 * Forces the reel results in Casino Deluxe to check two payout paths. Two bonus symbols start
 * eight free spins, and the results window pays their total into the credits. A screen of a single
 * symbol makes a big win, whose window counts up to the payout before crediting it.
 */
using System;
using System.Text.RegularExpressions;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class FreeSpinBigWinTests
{
	// Enters Casino Deluxe, spins and sets the spinning reels' result before they stop, as the engine's debug
	// overrides do.
	static SlotMachine SpinAndLand(Func<int, int, string> symbol)
	{
		Play.Start();
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, symbol(reel, row));
		machine.Tally();
		return machine;
	}

	[Fact]
	public void TwoBonusSymbolsPlayEightFreeSpinsAndTheResultsWindowPaysTheirTotal()
	{
		string[] filler = { "02", "03", "04", "05", "06", "07", "08", "09" };
		// Bonus symbols 'bo' land at reel 0 row 1 and reel 4 row 2. The other cells cycle through
		// the filler by reel * 3 + row, so reel 1 row 0 gets filler[3] = 05.
		SlotMachine machine = SpinAndLand((reel, row) => (reel, row) == (0, 1) || (reel, row) == (4, 2) ? "bo" : filler[(reel * 3 + row) % filler.Length]);
		string window = Play.ScreenWhen("freeSpinCountLabel");
		// The balance is read once the free-spin window is up, so the last check sees only what
		// the results window pays.
		decimal before = App.Player.credits;
		string results = Play.ScreenWhen("resultsTotalLabel");
		World.RunFor(15f);

		Assert.Contains("freeSpinCountLabel: 8", window);
		Assert.Contains("spinsRemainingLabel: 8", window);
		Assert.Contains("spinsRemainingLabel: 0", results);
		Assert.True(machine.totalFreespinPayout > 0);
		// The total is matched as formatted with n0, that is with group separators such as 12,345.
		Assert.Contains("resultsTotalLabel: " + machine.totalFreespinPayout.ToString("n0"), results);
		Assert.Equal(before + machine.totalFreespinPayout, App.Player.credits);
		Assert.DoesNotContain("resultsTotalLabel", GameHost.Screen());
		Assert.True(SlotsEngine.Instance.IsIdle());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ABigWinCountsUpInItsWindowToTheWinAndPaysItIntoTheCredits()
	{
		// Every cell gets symbol 10, which lands the big win the asserts expect.
		SlotMachine machine = SpinAndLand((reel, row) => "10");
		string counting = Play.ScreenWhen("coinLabel");
		string counted = Play.ScreenWhen("coinLabel: " + machine.finalCreditPayout.ToString("n0"));
		World.RunFor(20f);

		Assert.True(machine.bigWin);
		Assert.Contains("BIG WIN", counting);
		// The first value caught lies strictly between 1 and the payout minus 1, showing that the
		// label climbs and does not jump straight to the win.
		Assert.InRange(decimal.Parse(Regex.Match(counting, @"coinLabel: ([\d,]+)").Groups[1].Value.Replace(",", "")), 1m, machine.finalCreditPayout - 1m);
		Assert.Contains("coinLabel: " + machine.finalCreditPayout.ToString("n0"), counted);
		// 10,000 starting credits, minus the 50 bet, plus the payout.
		Assert.Equal(10000m - 50m + machine.finalCreditPayout, App.Player.credits);
		Assert.Contains("CreditsLabel: " + App.Player.credits.ToString("n0"), GameHost.Screen());
		Assert.DoesNotContain("BIG WIN", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
