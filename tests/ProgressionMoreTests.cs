/*
 * Plays Casino Deluxe and checks how progress is counted: big-win stars, high roller bets, the
 * daily goals tier reward and the profile's level task. It also reads task targets and star
 * thresholds straight from their managers. Most tests start a fresh world, wait three seconds for
 * the lobby and tap into the machine. WinAtTheTopBet fixes the reels after the spin click so that
 * a known win is tallied.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ProgressionMoreTests
{
	static void EnterCasinoDeluxe()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
	}

	// Three tens on the top row at the top bet, no other line winning: a win of 390.
	static void WinAtTheTopBet()
	{
		// The reels are set after the spin is clicked but before they stop, and Tally counts the
		// win from the symbols set here.
		Play.Tap("maxBetButton", 1f);
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// One string per reel, top row first; only the three 10s on the top row line up from the
		// left.
		string[] reels = { "10 02 03", "10 04 05", "10 06 07", "08 09 02", "03 04 05" };
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 3; row++)
				machine.SetSymbol(reel, row, reels[reel].Split(' ')[row]);
		machine.Tally();
		World.RunFor(10f);
	}

	[Fact]
	public void AWinAboveAThresholdEarnsAStarThatTheCollectionWindowShows()
	{
		EnterCasinoDeluxe();
		WinAtTheTopBet();
		// The win label may hold group commas, which NumberStyles.Any accepts when parsing.
		decimal won = decimal.Parse(Regex.Match(GameHost.Screen(), @"WinLabel: ([\d,]+)").Groups[1].Value, System.Globalization.NumberStyles.Any);
		string hud = GameHost.Screen();
		Play.Tap("bigWinBox", 1f);
		string shown = GameHost.Screen();

		// The thresholds are 100, 200, 600, 2,400, 12,000 and 24,000, so a win such as 390 reaches
		// levels 0 and 1. That gives two stars and two checks, with 600 shown as the next amount.
		Assert.InRange(won, 200, 599);
		Assert.Equal(2, Regex.Matches(hud, "star\\d: sprite bigwin_star").Count);
		Assert.Equal(2, Regex.Matches(shown, "check: sprite bigwin_check").Count);
		Assert.Contains("amountLabel: 600", shown);
		Assert.DoesNotContain("amountLabel: 200", shown);
		Assert.Equal(won, BigWinCollectionsManager.getLastSavedBigWin("CasinoDeluxe"));
		Assert.Contains("bestBigWinLabel: " + won.ToString("#,##0"), shown);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void HighRollerOnBetsAShareOfTheBalanceAndOffBringsTheLevelsBetsBack()
	{
		Play.Start();
		World.RunFor(3f);
		// Raises the starting 10,000 to 10,000,000. At that balance, 0.01% and 1% give bets of
		// 1,000 and 100,000 with no clamping.
		App.Player.AddCredits(10000000m - 10000m, Events.DO_NOT_TRACK);
		Play.Tap("HighRollerButton", 1f);
		Play.Tap("CasinoDeluxe", 5f);
		string lowest = GameHost.Screen();
		Play.Tap("maxBetButton", 1f);
		string top = GameHost.Screen();
		Play.Tap("BackButton", 5f);
		// A second tap turns the mode off, so the machine's own bets come back, with 500 at the
		// top.
		Play.Tap("HighRollerButton", 1f);
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("maxBetButton", 1f);

		Assert.Contains("betLabel: 1,000\n", lowest);
		Assert.Contains("betLabel: 100,000\n", top);
		Assert.False(HighRollerManager.isEnabled);
		Assert.Contains("betLabel: 500\n", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheThirdGoalOfATierDoneCollectsTheTiersReward()
	{
		EnterCasinoDeluxe();
		DailyGoalsManager goals = DailyGoalsManager.Instance;
		// Goals 0 and 1 are completed first so the screen can be read with the tier still open.
		// The third goal then pays the Bronze reward of 500, taking 10,000 to 10,500.
		for (int i = 0; i < 2; i++)
			ChallengeTracker.Instance.debugMakeComplete(goals.getCurrentGoalInfo(i).challengeId);
		World.RunFor(5f);
		string twoDone = GameHost.Screen();
		ChallengeTracker.Instance.debugMakeComplete(goals.getCurrentGoalInfo(2).challengeId);
		World.RunFor(5f);
		Play.Tap("DailyGoalsButton", 1f);
		string popup = GameHost.Screen();

		Assert.Equal(500m, DailyGoalTierManager.GetReward(DailyGoalTierManager.DailyGoalTier.Bronze));
		Assert.Contains("CreditsLabel: 10,000\n", twoDone);
		Assert.Contains("CreditsLabel: 10,500\n", GameHost.Screen());
		Assert.True(goals.getCurrentGoalInfo(2).completed);
		// Only goals 0 to 2 were completed, so goal 3 stays open.
		Assert.False(goals.getCurrentGoalInfo(3).completed);
		Assert.Single(Regex.Matches(popup, "completedTick"));
		Assert.Contains("rewardLabel: 1,000", popup);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AWinAboveTheTaskCompletesTheLevelAndTheProfileShowsTheNextOne()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("ProfileButton", 2f);
		string before = GameHost.Screen();
		Play.Tap("backButton", 2f);
		Play.Tap("CasinoDeluxe", 5f);
		// The 390 win meets the task, so the level key goes from 0 to 1 and the profile shows PRO
		// with progress back at 0/1.
		WinAtTheTopBet();
		Play.Tap("BackButton", 5f);
		Play.Tap("ProfileButton", 2f);
		string after = GameHost.Screen();

		Assert.Contains("levelNameLabel: ROOKIE", before);
		Assert.Contains("progressLabel: 1/2", before);
		Assert.Contains("levelNameLabel: PRO", after);
		Assert.Contains("progressLabel: 0/1", after);
		Assert.Equal(1, PlayerPrefs.GetInt("abl_curr_level_key"));
		Assert.Empty(World.Errors);
	}

	// A task's target: a biggest win or balance is a share of the $1.99 credit pack (20,000); a level is its number.
	[Theory]
	[InlineData(ChallengeType.RecordWinAmount, 0.01f, "", 200)]
	[InlineData(ChallengeType.RecordCreditBalance, 2.5f, "", 50000)]
	[InlineData(ChallengeType.RecordPlayerLevel, 0f, "10", 10)]
	[InlineData(ChallengeType.FacebookTask, 0f, "", 1)]
	public void AnAchievementTasksTargetFollowsItsType(ChallengeType type, float multiplier, string targetValue, int target)
	{
		// TaskType holds the enum's integer value, not its name.
		AchievementTask task = new AchievementTask(new System.Collections.Generic.Dictionary<string, object> { { "TaskType", (int)type }, { "targetValue", targetValue }, { "multiplier", multiplier }, { "completed", false } });

		// 0.01 × 20,000 gives 200 and 2.5 × 20,000 gives 50,000. The level task parses "10", and
		// the last type's target is 1 whatever its inputs.
		Assert.Equal(target, AchievementTask.TargetValue(task));
	}

	// High roller bets are 0.01% to 1% of the balance, held between 5 and 500,000,000 of the $1.99 credit pack (20,000).
	[Theory]
	[InlineData(10000, 50, 1000)]
	[InlineData(10000000, 1000, 100000)]
	[InlineData(100000000000000, 1000000000, 100000000000)]
	public void HighRollerBetsFollowTheBalance(long credits, long lowest, long top)
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
		// The difference is added so the balance becomes exactly the credits asked, whatever
		// entering the machine left.
		App.Player.AddCredits(credits - App.Player.credits, Events.DO_NOT_TRACK);
		// Turns high roller mode on directly; the first and last bet levels are then priced by the
		// machine. For example, 10,000,000 gives 1,000 and 100,000.
		FD.Execute<HighRollerManager>("toggleHighRollerMode");
		SlotMachine machine = SlotsEngine.Instance.machine;

		Assert.Equal(lowest, machine.PlayPriceForBetLevel(Economy.getBet(0)));
		Assert.Equal(top, machine.PlayPriceForBetLevel(Economy.getBet(Economy.getBetCount() - 1)));
	}

	// Casino Deluxe's stars and diamonds: the cheapest credit pack (20,000) times 0.005, then times 2, 3, 4, 5, 2.
	[Theory]
	[InlineData(99, -1)]
	[InlineData(100, 0)]
	[InlineData(599, 1)]
	[InlineData(600, 2)]
	[InlineData(12000, 4)]
	[InlineData(1000000, 5)]
	public void AWinEarnsTheStarsOfTheThresholdsItReaches(int amount, int level)
	{
		Play.Start();
		World.RunFor(1f);

		// With thresholds 100, 200, 600, 2,400, 12,000 and 24,000: 99 reaches none (-1), 599
		// reaches 200 (level 1), and 1,000,000 stops at the last level, 5.
		Assert.Equal(level, BigWinCollectionsManager.getClosestLevelFromAmount("CasinoDeluxe", amount));
	}
}
