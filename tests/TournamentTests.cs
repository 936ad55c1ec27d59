using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using pririto.storage;
using UnityEngine.StandIn;
using Xunit;

public class TournamentTests
{
	// A day-long tournament from midnight on two machines that starts with no bots and takes no new ones.
	static readonly List<object> dayTournament = new List<object> { "Deluxe Tournament", 86400, 0, new List<object> { "CasinoDeluxe", "Knight" }, 5000, 0, 0, 5, 1, 200000, 1, 1, 1 };

	/// <summary>
	/// Returns the rest of the first screen line that starts with the name and a colon, or an empty
	/// string when none matches; the match stops at the line's end.
	/// </summary>
	static string Label(string name)
	{
		return Regex.Match(GameHost.Screen(), name + @": (.*)").Groups[1].Value;
	}

	/// <summary>
	/// Starts a game, serves the day-long tournament, runs five seconds so the game can fetch it
	/// and returns what the manager holds for CasinoDeluxe.
	/// </summary>
	static BYOCTournament StartWithServerTournament()
	{
		Play.Start();
		GameServer.Server.Put("/api/byoc_tournaments", new Dictionary<string, object> { { "tournaments", new List<object> { dayTournament } } });
		World.RunFor(5f);
		return BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe");
	}

	[Fact]
	public void TheServersTournamentRunsOnItsMachineASpinsWinMovesThePlayerPastABotAndTheEndPaysByPlace()
	{
		BYOCTournament tournament = StartWithServerTournament();
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		BYOCTournament onKnight = BYOCTournamentManager.Instance.getTournamentForMachine("Knight");
		tournament.botList.AddRange(new[] { new BYOCBot(100, 0), new BYOCBot(10, 0) });
		// The two added bots make three players, so the player starts 3rd of 3 and the winning
		// spin passes one of them.
		tournament.totalPlayers = 3;
		World.RunFor(1f);
		string before = Label("nameLabel") + " " + Label("placeLabel");

		SlotMachine machine = Play.WinningSpin();
		string after = Label("placeLabel") + " " + Label("prizeLabel");
		decimal credits = App.Player.credits;
		// An end one second ago makes the next update finish and pay the tournament.
		tournament.timeEnd = DateTime.Now.AddSeconds(-1);
		World.RunFor(2f);

		Assert.Same(tournament, onKnight);
		Assert.Equal("Deluxe Tournament 3rd / 3", before);
		Assert.Equal(machine.finalCreditPayout, tournament.playerScore);
		// This is 5,000 plus a tenth of a percent of the spin's bets, so 0.05 means 50 in bets.
		Assert.Equal(5000.05m, tournament.prize);
		// Under 100 players, 2nd place takes 20% of the pool, 1,000.01 here, shown and paid as
		// 1,000.
		Assert.Equal("2nd / 3 1,000", after);
		Assert.Equal(credits + 1000, App.Player.credits);
		Assert.Equal("You finished 2nd and won 1,000!", Label("resultLabel"));
		Assert.Contains("CreditsLabel: " + (credits + 1000).ToString(Game.numberFormatInt), Play.ScreenWhen("CreditsLabel: " + (credits + 1000).ToString(Game.numberFormatInt), 5f));
		Assert.NotSame(tournament, BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void FromTheStartTheServersDataFileRunsTheGamesTournamentsOnTheirMachines()
	{
		// Here the tournaments come from the server's data file rather than from a list the test
		// puts.
		Play.Start(serverData: true);
		World.RunFor(5f);
		GameHost.Execute("click GoldenDragon");
		World.RunFor(5f);

		Assert.Equal(new[] { "Bronze Tournament", "Silver Tournament", "Gold Tournament" }, BYOCTournamentManager.Instance.getTournamentList().Select(t => t.name));
		Assert.Equal("Bronze Tournament", Label("nameLabel"));
		Assert.Matches(@"^\d+(st|nd|rd|th) / \d+$", Label("placeLabel"));
		Assert.Empty(World.Errors);
	}

	// Away from its machine the end pays in the lobby with a toast, once; one that ended while the game was closed is
	// paid at the next start.
	[Fact]
	public void ATournamentThatEndsAwayFromItsMachineIsPaidOnceInTheLobbyAndAfterARestart()
	{
		BYOCTournament tournament = StartWithServerTournament();
		// The prefs value is kept so that the later Play.Start can restart with the same saved
		// state.
		string prefs = Environment.GetEnvironmentVariable("BONUSWHEELS_PREFS");
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		Play.WinningSpin();
		Play.Tap("BackButton", 5f);
		decimal credits = App.Player.credits;
		decimal prize = tournament.getPlayerPayout();
		// Ending it while the player is in the lobby makes it pay there with a message instead of
		// the result label.
		tournament.timeEnd = DateTime.Now.AddSeconds(-1);
		string lobby = Play.ScreenWhen("messageLabel", 5f);
		BYOCTournament next = BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe");
		decimal paid = App.Player.credits - credits;
		// The replacement tournament is joined and won in, so the restart has a score to restore.
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		Play.WinningSpin();
		credits = App.Player.credits;
		GameHost.Execute("quit");

		Play.Start(prefs);
		World.RunFor(0.5f);
		BYOCTournament restored = BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe");
		// Ending the restored tournament right after the restart makes it pay with the lobby
		// message.
		restored.timeEnd = DateTime.Now.AddSeconds(-1);
		string restarted = Play.ScreenWhen("messageLabel", 10f);

		Assert.True(prize > 0);
		Assert.Equal(prize, paid);
		Assert.Contains("messageLabel: You finished 1st and won " + prize.ToString(Game.numberFormatInt) + "!", lobby);
		Assert.Contains("messageLabel: You finished 1st and won", restarted);
		Assert.Equal(next.playerScore, restored.playerScore);
		Assert.Equal(credits + restored.getPlayerPayout(), App.Player.credits);
		Assert.Empty(BYOCTournamentManager.Instance.getFinishedTourneys());
		Assert.Empty(World.Errors);
	}

	// One that ended more than a catch-up step (60000 s) after its last update runs its bots up to its end before it pays.
	[Fact]
	public void ATournamentThatEndedLongAgoCatchesUpToItsEndBeforeItPays()
	{
		BYOCTournament tournament = StartWithServerTournament();
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		Play.WinningSpin();
		// A last update two days back and an end one day back leave 86,400 s to cover, more than
		// one 60,000 s catch-up step.
		tournament.lastTimestamp = DateTime.Now.AddDays(-2);
		tournament.timeEnd = DateTime.Now.AddDays(-1);
		string result = Play.ScreenWhen("resultLabel: You finished", 5f);

		Assert.True(tournament.lastTimestamp >= tournament.timeEnd);
		Assert.Contains("resultLabel: You finished", result);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AJoinedTournamentAndItsScoreAreThereAfterARestart()
	{
		StartWithServerTournament();
		string prefs = Environment.GetEnvironmentVariable("BONUSWHEELS_PREFS");
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		decimal score = Play.WinningSpin().finalCreditPayout;
		BYOCTournamentManager.Instance.lastSaved = DateTime.MinValue;
		GameHost.Execute("quit");

		Play.Start(prefs);
		World.RunFor(5f);
		BYOCTournament tournament = BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe");

		Assert.True(score > 0);
		Assert.Equal("Deluxe Tournament", tournament.name);
		Assert.Equal(score, tournament.playerScore);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void WithoutTheServersAnswerTheGamesOwnTournamentsRun()
	{
		Play.Start();
		// No server list is put, so the tournaments come from the game set here.
		SlotsApp.game = GlobalGameNames.GameNames.ByocWill;
		World.RunFor(5f);

		Assert.Empty(World.Errors);
		List<BYOCTournament> tournaments = BYOCTournamentManager.Instance.getTournamentList();
		Assert.Equal(new[] { "The Queen's Grand Tournament", "The Three Witches' Tournament", "The Fairies' Jubilee Tournament" }, tournaments.Select(t => t.name));
		Assert.Equal("Othello", tournaments[1].machineList[1]);
		Assert.All(tournaments, t => Assert.True(t.getSecondsLeft() > 0 && t.totalPlayers > 1));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheClockGoingBackWipesTheActiveTournamentsAndFreshOnesStart()
	{
		BYOCTournament tournament = StartWithServerTournament();
		// A last update one minute ahead reads as the clock going back 60 s, past the 10 s
		// allowed, so the next update wipes the tournament.
		tournament.lastTimestamp = DateTime.Now.AddMinutes(1);
		World.RunFor(1f);
		BYOCTournament fresh = BYOCTournamentManager.Instance.getTournamentForMachine("CasinoDeluxe");

		Assert.DoesNotContain(tournament, BYOCTournamentManager.Instance.getTournamentList());
		Assert.NotNull(fresh);
		Assert.Equal(tournament.name, fresh.name);
	}

	// A baseline bot's plays at a bet of 1 on its 30 lines: ten or more waiting plays go as one play and a batch of
	// nine; a drop-out (percent chance per play) ends its plays after the one it is in.
	[Theory]
	[InlineData(3, 0, 3)]
	[InlineData(3, 100, 1)]
	[InlineData(12, 0, 12)]
	[InlineData(12, 100, 10)]
	public void ABotBetsItsWaitingPlaysUntilItDropsOut(int plays, int dropOutChance, int played)
	{
		BYOCBot bot = new BYOCBot(0, (int)BYOCBot.Behaviors.Baseline) { playsToMake = plays };

		decimal bets = bot.runBot(dropOutChance, 1, 0);

		// Each play bets 1 on 30 lines, which is 30. With a certain drop-out, 12 waiting plays
		// stop after one play plus a batch of nine, which makes 10.
		Assert.Equal(played * 30m, bets);
		Assert.InRange(bot.score, 0, bets * 50);
		Assert.Equal(dropOutChance == 0, bot.behavior == (int)BYOCBot.Behaviors.Baseline);
	}

	// Each bet adds a tenth of a percent to the prize pool; up to 100 players the top 25 share it, beyond that the top 50.
	[Theory]
	[InlineData(50, 0, 1, 350)]
	[InlineData(50, 100000, 1, 385)]
	[InlineData(50, 0, 2, 200)]
	[InlineData(50, 0, 3, 100)]
	[InlineData(50, 0, 5, 50)]
	[InlineData(50, 0, 10, 20)]
	[InlineData(50, 0, 25, 10)]
	[InlineData(50, 0, 26, 0)]
	[InlineData(150, 0, 1, 300)]
	[InlineData(150, 0, 2, 150)]
	[InlineData(150, 0, 3, 75)]
	[InlineData(150, 0, 50, 5)]
	[InlineData(150, 0, 51, 0)]
	public void ThePrizePoolGrowsWithTheBetsAndPaysByPlace(int players, int bets, int place, int payout)
	{
		// Worked: 100,000 in bets adds 100 to the 1,000 pool, and 1st of 50 players takes 35% of
		// it, 385. With 150 players, 1st takes 30% and 50th takes 0.5%, which is 5.
		BYOCTournament tournament = new BYOCTournament { prize = 1000, totalPlayers = players };

		tournament.incPrize(bets);

		Assert.Equal(payout, tournament.getPayoutAtPlace(place));
	}

	// Seconds by which the clock now reads earlier than at the last update.
	[Theory]
	[InlineData(-3600, false)]
	[InlineData(0, false)]
	[InlineData(9, false)]
	[InlineData(11, true)]
	[InlineData(3600, true)]
	public void AClockMoreThanTenSecondsBehindTheLastUpdateIsATimeCheat(int secondsBack, bool cheat)
	{
		// The last update is set secondsBack into the future. Eleven seconds counts as a cheat and
		// nine does not, and negative values never do.
		Assert.Equal(cheat, new BYOCTournament { lastTimestamp = DateTime.Now.AddSeconds(secondsBack) }.detectTimeCheat());
	}

	// Winnings tiers are reached in order (a later, lower target waits for the one before); big-wins tiers each count
	// their own kind of big win.
	[Theory]
	[InlineData("WinningsTarget", "Winnings", 250, "First")]
	[InlineData("WinningsTarget", "Winnings", 400, "First Second Third")]
	[InlineData("BigWins", "Big Wins Second", 300, "Second")]
	[InlineData("BigWins", "Big Wins First", 200, "First Third")]
	public void AnEventsRoundsReachItsRewardTargets(string type, string currency, int amount, string reached)
	{
		List<object> rewards = new List<object>
		{
			new Dictionary<string, object> { { "name", "First" }, { "target", 100L } },
			new Dictionary<string, object> { { "name", "Second" }, { "target", 300L } },
			new Dictionary<string, object> { { "name", "Third" }, { "target", 200L }, { "currency", type == "BigWins" ? "Big Wins First" : "Winnings" } },
		};
		// The targets are 100, 300 and 200. Only Third names its currency, Winnings or Big Wins
		// First depending on the type.
		GameEvent gameEvent = new GameEvent(new JsonDictionary(new Dictionary<string, object> { { "type", type }, { "rewards", rewards } }));

		gameEvent.playRound(new Dictionary<string, decimal> { { currency, amount } });

		// Worked: 250 in winnings reaches First, but Third's 200 waits for Second's 300, and 400
		// reaches all three. 200 Big Wins First completes First and Third, and 300 Big Wins Second
		// completes only Second.
		Assert.Equal(reached, string.Join(" ", gameEvent.rewards.Where(r => r.completion == GameEventReward.Completion.Completed).Select(r => r.name)));
	}
}
