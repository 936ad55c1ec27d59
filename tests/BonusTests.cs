/*
 * Checks the lobby's bonus wheel: the daily free spin and its collect window, the 24-hour wait
 * before the next bonus, how the twenty wedges are valued from the periodic bonus, and that spins
 * land evenly. The flow tests start the game, tap named buttons across the wheel's animation and
 * read the screen as text. The others call Economy and BonusWheelManager directly, with
 * DateTimeCheat.offset moving the game's clock forward to test the interval.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BonusTests
{
	[Fact]
	public void TheFreeSpinWinsAWedgeThatCollectingPaysAndTheWheelThenWaitsForTheNextFreeSpin()
	{
		Play.Start();
		World.RunFor(3f);
		Assert.Contains("numSpinsLabel: 1", GameHost.Screen());

		// Seventeen seconds let the wheel's spin finish, and the prize is then read from Economy
		// rather than fixed in the test.
		Play.Tap("spinButton", 17f);
		decimal prize = Economy.bonusWheelResult;
		Play.Tap("continueButton", 1f);
		string collect = GameHost.Screen();
		Play.Tap("collectButton", 3f);
		string lobby = GameHost.Screen();
		Play.Tap("WheelButton", 1f);
		string wheel = GameHost.Screen();

		Assert.Contains("amountLabel: " + prize.ToString("#,##0"), collect);
		// The lobby shows a new player's 10000 credits plus the prize; a prize of 2500, for
		// example, shows as 12,500.
		Assert.Contains("CreditsLabel: " + (10000m + prize).ToString("#,##0"), lobby);
		Assert.Contains("countLabel: 0", lobby);
		Assert.Contains("numSpinsLabel: 0", wheel);
		Assert.Contains("timeLabel: NEXT FREE SPIN IN 23:59:", wheel);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AnUncollectedPrizeWaitsInTheCollectWindowThatTheWheelButtonOpens()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("spinButton", 17f);
		decimal prize = Economy.bonusWheelResult;
		Play.Tap("continueButton", 1f);
		// Closing the window leaves the prize uncollected, so the wheel button must reopen the
		// collect window instead of offering a spin.
		Play.Tap("closeButton", 1f);

		Play.Tap("WheelButton", 1f);
		string shown = GameHost.Screen();
		Play.Tap("collectButton", 3f);

		Assert.DoesNotContain("spinButton", shown);
		Assert.Contains("amountLabel: " + prize.ToString("#,##0"), shown);
		Assert.Equal(10000m + prize, App.Player.credits);
		Assert.Equal("0", PlayerPrefs.GetString("BonusWheelPrizeCache"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AfterTheBonusIsCollectedTheGameShowsTheTimeToTheNextOne()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("spinButton", 17f);
		Play.Tap("continueButton", 1f);
		Play.Tap("collectButton", 1f);

		Play.Tap("CasinoDeluxe", 5f);
		string hud = GameHost.Screen();

		Assert.Contains("nextBonusLabel: NEXT BONUS IN", hud);
		Assert.Contains("countdownLabel: 23:59:5", hud);
		Assert.DoesNotContain("collectBonusButton", hud);
	}

	// The free spin and the periodic bonus come back once the interval (24 hours) has passed since the wheel's reset.
	[Theory]
	[InlineData(0, false)]
	[InlineData(23 * 3600 + 3599, false)]
	[InlineData(24 * 3600 + 30, true)]
	[InlineData(72 * 3600 + 30, true)]
	public void TheBonusWaitsForItsInterval(int secondsLater, bool available)
	{
		Play.Start();
		World.RunFor(1f);
		// The free spin is used up first, so NumberOfSpins returning to 1 shows that the interval
		// has reset; one second short of 24 hours still waits.
		BonusWheelManager.Instance.RemoveSpins(1);

		DateTimeCheat.offset = TimeSpan.FromSeconds(secondsLater);

		Assert.Equal(86400, Economy.getPeriodicIntervalSeconds());
		Assert.Equal(available, BonusWheelManager.Instance.BonusAvailable());
		Assert.Equal(available, BonusCollect.CanCollect());
		World.RunFor(0.5f);
		// Half a second of frames lets the wheel grant the spin after the clock has moved.
		Assert.Equal(available ? 1 : 0, BonusWheelManager.Instance.NumberOfSpins);
	}

	// Twenty wedges of the periodic bonus times 25 (the jackpot), 5, 3, 2 or 1; a bought jackpot wedge makes two.
	[Theory]
	[InlineData(1, false, 1, new[] { 12500, 2500, 1500, 1000, 500 })]
	[InlineData(6, false, 1, new[] { 25000, 5000, 3000, 2000, 1000 })]
	[InlineData(1, true, 2, new[] { 12500, 2500, 1500, 1000, 500 })]
	public void TheWheelsWedgesAndGradesFollowThePeriodicBonus(int level, bool boughtJackpot, int jackpots, int[] grades)
	{
		Play.Start();
		World.RunFor(1f);
		// Level 1 wedges are half of level 6's, 12500 against 25000 for the jackpot, which is
		// always the grade at index 0.
		Economy.setLevel(level);
		if (boughtJackpot)
		{
			BonusWheelManager.Instance.JackpotWedgePurchased();
		}
		else
		{
			BonusWheelManager.Instance.InitializeWheelGrades();
		}

		Assert.Equal(20, Economy.bonusWheel.Count);
		// Only the jackpot grade is counted here; buying the jackpot wedge makes a second wedge of
		// that value among the twenty.
		Assert.Equal(jackpots, Economy.bonusWheel.Count(v => v == grades[0]));
		Assert.Equal(grades, BonusWheelManager.Instance.wedgeGrades.Select(g => (int)g.value));
		Assert.Equal(0, BonusWheelManager.Instance.GetGradeIndexFromValue(grades[0]));
	}

	// Every wedge is as likely as any other: 2000 spins land about 100 times on each.
	[Fact]
	public void EveryWedgeIsAsLikelyAndPaysItsValue()
	{
		Play.Start();
		Economy.constructBonusWheel();
		int[] won = new int[Economy.bonusWheel.Count];
		for (int i = 0; i < 2000; i++)
		{
			Economy.spinBonusWheel();
			won[Economy.bonusWheelResultIndex]++;
			Assert.Equal(Economy.bonusWheel[Economy.bonusWheelResultIndex], Economy.bonusWheelResult);
		}
		// The band of 60 to 140 around the expected count leaves room for chance while still
		// catching a wedge that is skipped or strongly favoured.
		Assert.All(won, n => Assert.InRange(n, 60, 140));
	}
}
