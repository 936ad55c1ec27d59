/*
 * Exercises the Casino Deluxe machine's bonus features through the running game: spins bought in
 * the lobby, the House Prize cycle with its target, spins and multiplier wheel, and the Fast
 * Fortune challenge with its one-minute timer. Each test starts the game, lets it settle with
 * World.RunFor, taps named buttons and reads the screen as text lines of the form "name: value".
 * Saved state is preset through PlayerPrefs keys before entering the machine. Reel outcomes are
 * forced by SpinLanding, which overwrites every symbol of the chosen cells after the spin starts
 * and before the reels stop.
 */
using System;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BonusMoreTests
{
	/// <summary>
	/// The player's level is set before the three settling seconds, so the machine opens with that
	/// level already in place.
	/// </summary>
	static void EnterCasinoDeluxe(int level = 1)
	{
		Play.Start();
		App.Player.level = level;
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
	}

	// A spin whose reels land as given before they stop.
	static void SpinLanding(string symbol, int reels, int rows, Action whileSpinning = null)
	{
		// The spin is started by a host command rather than a timed tap, so the test regains
		// control while the reels still turn; whileSpinning runs at that moment, before any symbol
		// is set.
		GameHost.Execute("click SpinButton");
		whileSpinning?.Invoke();
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < reels; reel++)
			for (int row = 0; row < rows; row++)
				machine.SetSymbol(reel, row, symbol);
		// Tally comes only after every cell is overwritten, and the 30 seconds that follow let the
		// reels stop and any popup from the win appear.
		machine.Tally();
		World.RunFor(30f);
	}

	[Fact]
	public void FiveBonusSpinsGoToTheMachineChosenInTheLobby()
	{
		EnterCasinoDeluxe(5);
		Play.Tap("Button5BonusSpins", 1f);
		// The chooser screen is captured before the lobby tap replaces it.
		string chooser = GameHost.Screen();
		Play.Tap("lobbyButton", 5f);
		Play.Tap("Knight", 5f);
		string knight = GameHost.Screen();
		// After one spin on the Knight machine, the count read from the final screen falls from 5
		// to 4.
		Play.Tap("SpinButton", 8f);

		Assert.Contains("chooseAMachine: CHOOSE A MACHINE FOR 5 BONUS SPINS\n", chooser);
		Assert.Equal(SlotMachine.MachineType.Knight, SlotsEngine.Instance.machine.type);
		Assert.Contains("Label_BonusSpinsLeft: 5\n", knight);
		Assert.DoesNotContain("Button5BonusSpins", knight);
		Assert.Contains("Label_BonusSpinsLeft: 4\n", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheHousePrizeFillsOverItsSpinsAndPaysItsRewardTheWheelMultiplied()
	{
		Play.Start();
		App.Player.level = 5;
		World.RunFor(3f);
		// Saved winnings of 9990 sit just under the $10K target with one spin left, so a single
		// winning spin both fills the target and ends the cycle.
		PlayerPrefs.SetString("QF_winnings", "9990");
		PlayerPrefs.SetInt("QF_spins_left", 1);
		PlayerPrefs.SetInt("QF_economy_version", 1);
		Play.Tap("CasinoDeluxe", 5f);
		string before = GameHost.Screen();
		Play.Tap("helpCloseButton", 1f);
		// Three 10s on one row are expected to carry the winnings past the target, moving the
		// House Prize from level 1 to level 2.
		SpinLanding("10", 3, 1);
		string reward = GameHost.Screen();
		decimal credits = App.Player.credits, prize = QueensFavorManager.rewardsThisSession;
		Play.Tap("increaseButton", 2f);
		Play.Tap("spinButton", 3f);
		Play.Tap("collectButton", 3f);
		string multiplied = GameHost.Screen();
		Play.Tap("collectButton", 2f);
		// The expected payout is the prize times the multiplier the wheel landed on; for example,
		// a prize of 80 on a 3x wedge pays 240.
		decimal paid = prize * MultiplierWheelManager.LastMultiplierValue;

		Assert.Contains("helpLabel: WIN THE TARGET", before);
		Assert.Contains("winningsLabel: $10K\n", before);
		Assert.Contains("spinsLeftLabel: 1\n", before);
		Assert.InRange(prize, 50, 100);
		Assert.Contains("popupInitialLevelLabel: 1\n", reward);
		Assert.Contains("popupCurrentLevelLabel: 2\n", reward);
		Assert.Contains("totalRewardsLabel: REWARD: " + prize.ToString("#,##0"), reward);
		Assert.Contains("totalRewardsLabel: REWARD: " + paid.ToString("#,##0"), multiplied);
		Assert.Contains("multiplierLabel: Includes " + MultiplierWheelManager.LastMultiplierValue + "x House Prize winnings", multiplied);
		Assert.Equal(credits + paid, App.Player.credits);
		// Once collected, the cycle starts again with the level-2 target of $20K and 50 spins.
		Assert.Contains("winningsLabel: $20K\n", GameHost.Screen());
		Assert.Contains("spinsLeftLabel: 50\n", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// The machine's small wins add up to the trigger (half the $1.99 pack at this balance): the challenge is offered.
	static FastFortuneChallenge OfferFastFortune()
	{
		EnterCasinoDeluxe(6);
		Play.Tap("maxBetButton", 1f);
		Play.Tap("SpinButton", 8f);
		FastFortuneChallenge challenge = MonoSingleton<FastFortuneChallenge>.Instance;
		// The 10000 credited here supplies the rest of the trigger amount, and the second of
		// frames that follows lets the offer appear.
		challenge.IncrementCredits(10000m);
		World.RunFor(1f);
		return challenge;
	}

	[Fact]
	public void FastFortuneOffersItsMinuteAndABigEnoughWinInItPaysTheReward()
	{
		FastFortuneChallenge challenge = OfferFastFortune();
		string prompt = GameHost.Screen();
		Play.Tap("letsDoButton", 1f);
		string explained = GameHost.Screen();
		// All twenty cells of the 5x4 grid as 10s give a win large enough to reach the 20K goal
		// within the minute.
		SpinLanding("10", 5, 4);
		string success = GameHost.Screen();
		decimal credits = App.Player.credits;
		Play.Tap("collectButton", 1f);

		Assert.Contains("titleLabel: FAST FORTUNE CHALLENGE!", prompt);
		Assert.Contains("timerLabel: 01:00\n", explained);
		Assert.Contains("infoLabel: Earn 20K in winnings in 60 seconds to win\n", explained);
		Assert.Contains("infoRewardLabel: " + challenge.WinReward.ToString("#,##0"), explained);
		Assert.Contains("titleLabel: FAST FORTUNE WON!", success);
		Assert.Contains("amountLabel: " + challenge.WinReward.ToString("#,##0"), success);
		Assert.DoesNotContain("timerLabel", success);
		Assert.Equal(credits + challenge.WinReward, App.Player.credits);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void FastFortunesTimerRunsFromTheTipsCloseAndItsEndShowsOutOfTime()
	{
		FastFortuneChallenge challenge = OfferFastFortune();
		Play.Tap("letsDoButton", 1f);
		Play.Tap("toolTipCloseButton", 2f);
		string running = GameHost.Screen();
		// SetTimer(0) ends the minute at once, and one second of frames brings up the out-of-time
		// screen.
		challenge.SetTimer(0);
		World.RunFor(1f);
		string outOfTime = GameHost.Screen();
		Play.Tap("ootCloseButton", 1f);

		Assert.Contains("timerLabel: 00:59\n", running);
		Assert.DoesNotContain("infoLabel", running);
		Assert.Contains("titleLabel: OUT OF TIME!", outOfTime);
		Assert.Contains("amountLabel: " + challenge.WinReward.ToString("#,##0"), outOfTime);
		Assert.True(challenge.isGameOver);
		Assert.DoesNotContain("timerLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// The minute ending during a spin is decided when the spin ends: a win reaching the goal still pays.
	[Theory]
	[InlineData(5, "FAST FORTUNE WON!")]
	[InlineData(1, "OUT OF TIME!")]
	public void TheMinuteEndingInASpinWaitsForItsWin(int reelsOfTens, string shown)
	{
		FastFortuneChallenge challenge = OfferFastFortune();
		Play.Tap("letsDoButton", 1f);
		Play.Tap("toolTipCloseButton", 2f);
		// The minute is ended after the spin starts and before the symbols are set; five reels of
		// 10s reach the goal and win, while one reel falls short and the challenge is lost.
		SpinLanding("10", reelsOfTens, 4, () => challenge.SetTimer(0));

		Assert.Contains("titleLabel: " + shown, GameHost.Screen());
	}

	// Level 1 needs half the $1.99 pack, level 2 twice that, then 10% more, then 5%...; after three failed cycles the
	// target falls 5% each two more.
	[Theory]
	[InlineData(1, 0, "$10K")]
	[InlineData(2, 0, "$20K")]
	[InlineData(3, 0, "$22K")]
	[InlineData(4, 0, "$23.1K")]
	[InlineData(1, 4, "$10K")]
	[InlineData(1, 5, "$9.5K")]
	[InlineData(2, 7, "$18K")]
	public void TheHousePrizeTargetFollowsItsLevelAndFailedCycles(int level, int failed, string target)
	{
		Play.Start();
		World.RunFor(3f);
		// The level and the failure count under QF_coninuous_fail are stored before entering, so
		// the target shown is computed from them; for example, level 2 with 7 failures shows $18K
		// instead of $20K.
		App.Player.Properties.queensFavorLevel = level;
		PlayerPrefs.SetInt("QF_coninuous_fail", failed);
		PlayerPrefs.SetInt("QF_economy_version", 1);
		Play.Tap("CasinoDeluxe", 5f);

		Assert.Contains("winningsLabel: " + target + "\n", GameHost.Screen());
	}

	[Fact]
	public void SpinsRunningOutBelowTheTargetRestartTheCycleWithoutAReward()
	{
		Play.Start();
		World.RunFor(3f);
		PlayerPrefs.SetInt("QF_spins_left", 1);
		PlayerPrefs.SetInt("QF_economy_version", 1);
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("helpCloseButton", 1f);
		// With one spin left and no winnings preset, three 10s on one row stay below the $10K
		// target, so the cycle ends as a failure.
		SpinLanding("10", 3, 1);

		Assert.Contains("spinsLeftLabel: 50", GameHost.Screen());
		Assert.DoesNotContain("totalRewardsLabel", GameHost.Screen());
		// The failure counter goes from 0 to 1, and the session records no reward.
		Assert.Equal(1, PlayerPrefs.GetInt("QF_coninuous_fail"));
		Assert.Equal(0m, QueensFavorManager.rewardsThisSession);
	}
}
