/*
 * Drives the game host end to end through the Casino Deluxe machine. Each test starts play, clicks
 * into the machine, then issues clicks and advances simulated time before reading the rendered
 * screen text and the game state. A spin's result is fixed by writing symbols into the spinning
 * machine and calling Tally before the reels stop, so payouts are known in advance. Assertions
 * check screen labels, player credits and the engine's idle state, and each of the five tests ends
 * by requiring that the world logged no errors.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SlotPlayTests
{
	// Reel by reel, top row first: three 10s from the left on the top row pay two lines (all top, and top bending
	// down on the fourth reel), 13 each at the lowest bet; nothing else lines up.
	static readonly string[][] twoLineWin =
	{
		new[] { "10", "02", "03", "04" },
		new[] { "10", "05", "06", "07" },
		new[] { "10", "08", "09", "02" },
		new[] { "03", "04", "05", "06" },
		new[] { "07", "08", "09", "02" },
	};

	/// <summary>
	/// Starts a fresh session, gives the lobby three seconds, clicks the machine and waits five
	/// seconds for its scene, then returns the screen as first shown; later steps rely on these
	/// waits for the machine to exist.
	/// </summary>
	static string EnterCasinoDeluxe()
	{
		Play.Start();
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		return GameHost.Screen();
	}

	// Spins and sets the reels' result before they stop, as the engine's debug overrides do.
	static SlotMachine SpinTwoLineWin()
	{
		// The spin has to be started first so that the symbols written below replace the result of
		// reels that are already spinning.
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Fills 5 reels × 4 rows = 20 cells, indexed reel first and row second, matching
		// twoLineWin's layout.
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, twoLineWin[reel][row]);
		// Recomputes lines and payout from the symbols just written, so the win comes from
		// twoLineWin.
		machine.Tally();
		return machine;
	}

	static string[] Symbols(string screen)
	{
		// Collects each "rowN: sprite X" entry's sprite name in screen order, which is reel by
		// reel with the top row first, the same order as twoLineWin flattened.
		return Regex.Matches(screen, @"row\d: sprite (\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void TheMachineOpensItsReelsAndASpinTakesTheBetAndPaysItsLinesIntoTheCredits()
	{
		string entered = EnterCasinoDeluxe();

		SlotMachine machine = SpinTwoLineWin();
		// Read right after the click and before any time runs, so the 50 bet is already taken but
		// no win is paid yet.
		decimal afterBet = App.Player.credits;
		// Ten seconds lets the reels stop and the win reach the credits.
		World.RunFor(10f);
		string spun = GameHost.Screen();

		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.Equal(20, Symbols(entered).Length);
		Assert.Contains("CreditsLabel: 10,000", entered);
		Assert.Contains("betLabel: 50", entered);
		Assert.Equal(10000m - 50m, afterBet);
		Assert.Equal(twoLineWin.SelectMany(reel => reel), Symbols(spun));
		// Two lines of 13 each: 13 + 13 = 26.
		Assert.Equal(26m, machine.finalCreditPayout);
		Assert.Equal(10000m - 50m + 26m, App.Player.credits);
		Assert.Contains("label: 13", spun);
		Assert.Contains("WinLabel: 26", spun);
		// 10,000 − 50 + 26 = 9,976, shown with a thousands separator.
		Assert.Contains("CreditsLabel: 9,976", spun);
		Assert.Contains("tipLabel: TAP SPIN TO PLAY", spun);
		Assert.True(SlotsEngine.Instance.IsIdle());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BetButtonsStepThroughTheLevelsBetsStopAtTheEndsAndMaxBetTakesTheTop()
	{
		EnterCasinoDeluxe();
		// Starting at 50: down stays at 50 (the bottom), up gives 100, up 250, down 100, max 500,
		// and up stays at 500 (the top).
		string[] clicks = { "betDownButton", "betUpButton", "betUpButton", "betDownButton", "maxBetButton", "betUpButton" };
		string[] bets = clicks.Select(button =>
		{
			GameHost.Execute("click " + button);
			return Regex.Match(GameHost.Screen(), @"betLabel: ([\d,]+)").Groups[1].Value;
		}).ToArray();
		// This spin is taken at the top bet of 500, which the credits check confirms.
		GameHost.Execute("click SpinButton");

		Assert.Equal(new[] { "50", "100", "250", "100", "500", "500" }, bets);
		Assert.False(GameObject.Find("betUpButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal(10000m - 500m, App.Player.credits);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheBackButtonLeavesTheMachineForTheLobbyAndTheMachineOpensAgainAtTheBetPlayed()
	{
		EnterCasinoDeluxe();
		SpinTwoLineWin();
		World.RunFor(10f);

		// Read while still in the machine, to compare with the lobby, which plays no song.
		AudioClip machineMusic = SoundManager.GetCurrentSong();
		GameHost.Execute("click BackButton");
		World.RunFor(3f);
		string lobby = GameHost.Screen();
		AudioClip lobbyMusic = SoundManager.GetCurrentSong();
		GameHost.Execute("click CasinoDeluxe");
		// Half a second after the click the transition must be up; after 4.5 more seconds it must
		// be gone and the machine loaded again.
		World.RunFor(0.5f);
		bool loading = TransitionUI.Instance.IsActivated;
		World.RunFor(4.5f);

		Assert.Contains("nameLabel: Casino Deluxe", lobby);
		Assert.Contains("CreditsLabel: 9,976", lobby);
		Assert.Contains("CurrencySprite: sprite sprite_store_credits_1", lobby);
		Assert.DoesNotContain("SpinButton", lobby);
		Assert.Equal("machineMusic", machineMusic.name);
		Assert.Null(lobbyMusic);
		Assert.True(loading);
		Assert.False(TransitionUI.Instance.IsActivated);
		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.Equal(20, Symbols(GameHost.Screen()).Length);
		// The trailing newline makes the match exact, so a label such as 500 would not pass.
		Assert.Contains("betLabel: 50\n", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AutospinPlaysSpinsInARowUntilTheSpinButtonStopsIt()
	{
		EnterCasinoDeluxe();
		PlayerProperties props = App.Player.Properties;

		GameHost.Execute("click autoSpinButton");
		// Advances one second at a time, for at most a minute, and stops as soon as the third paid
		// spin is counted, so no extra spin slips in before the stop.
		for (int second = 0; second < 60 && props.PaidSpins < 3; second++)
			World.RunFor(1f);
		int played = props.PaidSpins;
		string running = GameHost.Screen();
		// Tapping spin during autospin ends it; the following 30 seconds check that no further
		// paid spin is counted.
		GameHost.Execute("click SpinButton");
		World.RunFor(30f);

		Assert.Equal(3, played);
		// The label shows the configured count less the three spins played.
		Assert.Contains("autoSpinsLeftLabel: " + (ButtonAutoSpin.Instance.autoSpinCount - played), running);
		Assert.Equal(played, props.PaidSpins);
		Assert.DoesNotContain("autoSpinsLeftLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ASpinThatTheCreditsCannotPayShowsTheOutOfCreditsMessage()
	{
		EnterCasinoDeluxe();
		// 30 credits are below the 50 bet, so the spin must be refused: credits unchanged, engine
		// idle and the message shown.
		PlayerScore.Instance.SetCredits(30m);

		GameHost.Execute("click SpinButton");
		World.RunFor(2f);

		Assert.Equal(30m, App.Player.credits);
		Assert.True(SlotsEngine.Instance.IsIdle());
		Assert.True(Object.FindObjectOfType<OutOfCreditsMessage>().gameObject.activeInHierarchy);
		Assert.Contains("OUT OF CREDITS", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
