/*
 * Checks the rules behind Casino Deluxe: line and bonus payouts, bet stepping, jackpot and
 * level-up rewards, a spin interrupted by quitting, and the SlotsRNGGod values for early-session
 * desire, engagement, precognition and the first-time experience. Game-flow tests enter the
 * machine through the host and fix the reels with Land before they stop. Rule tests set static
 * fields right after Play.Start and read the value derived from them. Theories pair each input
 * with its exact expected output.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SlotRulesTests
{
	/// <summary>
	/// Returns the machine the engine holds once the lobby has had three seconds and the machine's
	/// scene five.
	/// </summary>
	static SlotMachine EnterCasinoDeluxe(string prefsFolder = null)
	{
		Play.Start(prefsFolder);
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		return SlotsEngine.Instance.machine;
	}

	// Sets the spinning reels' result before they stop, as the engine's debug overrides do: a filler that lines
	// nothing up, and the given symbols.
	static SlotMachine Land(params (int reel, int row, string symbol)[] symbols)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Cell (reel, row) takes filler[(reel × 3 + row) % 8]: reel 0 gets 02, 03, 04, 05, reel 1
		// gets 05, 06, 07, 08 and reel 2 gets 08, 09, 02, 03.
		string[] filler = { "02", "03", "04", "05", "06", "07", "08", "09" };
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, filler[(reel * 3 + row) % filler.Length]);
		// The given symbols are written after the filler so that they overwrite those cells.
		foreach ((int reel, int row, string symbol) in symbols)
			machine.SetSymbol(reel, row, symbol);
		machine.Tally();
		return machine;
	}

	/// <summary>
	/// Enters the machine, starts a spin and lands the given symbols on it.
	/// </summary>
	static SlotMachine SpinWith(params (int reel, int row, string symbol)[] symbols)
	{
		EnterCasinoDeluxe();
		GameHost.Execute("click SpinButton");
		return Land(symbols);
	}

	// Waits for the machine to start a spin by itself; false if it does not within ten seconds.
	static bool SpinStarts()
	{
		// At most 100 steps of 0.1 seconds, leaving as soon as the engine stops being idle.
		for (int step = 0; step < 100 && SlotsEngine.Instance.IsIdle(); step++)
			World.RunFor(0.1f);
		return !SlotsEngine.Instance.IsIdle();
	}

	[Fact]
	public void AJackpotHitPaysTheMachinesJackpotIntoTheCreditsAndShowsItsWindow()
	{
		EnterCasinoDeluxe();
		// Set before the spin so that this spin hits the jackpot; the jackpot total is read before
		// the spin takes anything.
		SlotMachine.EasyJackpotHack = true;
		decimal jackpot = Game.currentJackpot.TotalValue;

		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Waits up to 20 seconds for the jackpot window's coin label, formatted with thousands
		// separators as "n0" gives.
		string shown = Play.ScreenWhen("coinLabel: " + jackpot.ToString("n0"), 20f);
		// Ten more seconds lets the window close, which the last screen check relies on.
		World.RunFor(10f);

		Assert.True(machine.jackpotHit);
		Assert.Equal(jackpot, machine.jackpotCreditValue);
		Assert.Equal(jackpot, Game.currentJackpot.ClaimedTotalValue);
		Assert.Contains("title: JACKPOT!", shown);
		Assert.Contains("coinLabel: " + jackpot.ToString("n0"), shown);
		// Credits are the start less the 50 bet plus whatever finalCreditPayout recorded for this
		// spin.
		Assert.Equal(10000m - 50m + machine.finalCreditPayout, App.Player.credits);
		Assert.Equal(1, App.Player.Properties.JackpotWins);
		Assert.DoesNotContain("JACKPOT!", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ASpinThatFillsTheExperienceBarLevelsUpAndPaysTheLevelUpReward()
	{
		EnterCasinoDeluxe();
		// One point short of the next level, so the experience from a single spin completes the
		// bar.
		App.Player.experience = Economy.xpNeeded - 1;

		GameHost.Execute("click SpinButton");
		// Lands only filler, so no line pays and credits change only by the bet and the reward.
		Land();
		string levelledUp = Play.ScreenWhen("Level 2!", 20f);
		World.RunFor(5f);

		Assert.Equal(2, App.Player.level);
		Assert.Contains("levelLabel: Level 2!", levelledUp);
		Assert.Contains("rewardLabel: +1,000", levelledUp);
		Assert.Contains("levelLabel: 2", levelledUp);
		Assert.Contains("expUntilNextLevelLabel: 2,000", levelledUp);
		// 10,000 − 50 + 1,000 = 10,950: the bet taken and the level-up reward paid.
		Assert.Equal(10000m - 50m + 1000m, App.Player.credits);
		Assert.DoesNotContain("Level 2!", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void QuittingMidSpinKeepsCreditsAndLevelAndTheMachinePlaysThePendingSpinFreeOnReturn()
	{
		// The returned prefs folder is passed to the second Play.Start so that the restart sees
		// the same saved state.
		string prefs = Play.Start();
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		App.Player.experience = Economy.xpNeeded - 1;
		GameHost.Execute("click SpinButton");
		// This first spin takes the player to level 2 before the interrupted spin is played.
		Land();
		World.RunFor(10f);
		// Raises the bet to 100, then quits only 0.1 seconds into the spin, while it is still
		// running.
		GameHost.Execute("click betUpButton");
		GameHost.Execute("click SpinButton");
		World.RunFor(0.1f);
		// Read after the 100 bet is taken; the restored spin must leave this amount unchanged.
		decimal credits = App.Player.credits;
		GameHost.Execute("quit");

		Play.Start(prefs);
		World.RunFor(3f);
		string lobby = GameHost.Screen();
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(1f);
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Taken before the spin starts, showing that a NORMAL spin is pending on entry.
		SlotMachine.SpinType pending = machine.NextToken();
		bool played = SpinStarts();
		Land();
		World.RunFor(10f);

		Assert.Contains("CreditsLabel: " + credits.ToString("n0"), lobby);
		Assert.Contains("Level: 2", lobby);
		Assert.Equal(SlotMachine.SpinType.NORMAL, pending);
		Assert.True(played);
		// Once that spin is played, no token is left.
		Assert.Equal(SlotMachine.SpinType.NONE, machine.NextToken());
		Assert.Contains("betLabel: 100", GameHost.Screen());
		Assert.Equal(credits, App.Player.credits);
		// The stored bet level is cleared to an empty string once the pending spin has been
		// restored.
		Assert.Equal("", PlayerPrefs.GetString("CasinoDeluxe_betLevel"));
		Assert.Empty(World.Errors);
	}

	// Runs along the top line (every reel's top row) of the given symbol, from the left, at the lowest bet.
	[Theory]
	[InlineData("10", 2, 0)]
	[InlineData("10", 3, 13)]
	[InlineData("10", 4, 25)]
	[InlineData("10", 5, 120)]
	[InlineData("07", 3, 8)]
	[InlineData("02", 5, 20)]
	public void ALinePaysItsSymbolsRunFromTheLeft(string symbol, int run, int pays)
	{
		// Puts the symbol on the top row of the first run reels; run 3 gives (0, 0, sym), (1, 0,
		// sym) and (2, 0, sym).
		SlotMachine machine = SpinWith(Enumerable.Range(0, run).Select(reel => (reel, 0, symbol)).ToArray());
		// The top line is the one whose lineStrings entry is row 0 on every reel; its index is
		// looked up rather than assumed.
		int topLine = Enumerable.Range(0, machine.lineCreditValues.Length).First(l => machine.lineStrings[l].All(row => row == 0));

		Assert.Equal(pays, machine.lineCreditValues[topLine]);
	}

	// Casino Deluxe's bonus symbols: two or more give eight free spins.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 0)]
	[InlineData(2, 8)]
	[InlineData(3, 8)]
	public void BonusSymbolsGiveFreeSpins(int bonusSymbols, int freeSpins)
	{
		(int, int, string)[] places = { (0, 1, "bo"), (4, 2, "bo"), (2, 3, "bo") };
		// Take uses the first n of the three places, each on a different reel.
		SlotMachine machine = SpinWith(places.Take(bonusSymbols).ToArray());

		Assert.Equal(bonusSymbols, machine.numFreespinSymbols);
		Assert.Equal(freeSpins, machine.freespinsGained);
		Assert.Equal(freeSpins > 0, machine.freespinFeatureTriggered);
	}

	// Level 1 bets 1, 2, 5 and 10 a line; level 6 adds 20.
	[Theory]
	[InlineData(1, false, 2, true, 5)]
	[InlineData(1, false, 3, true, 5)]
	[InlineData(1, false, 3, false, 2)]
	[InlineData(1, false, 10, true, 10)]
	[InlineData(1, true, 10, true, 1)]
	[InlineData(1, false, 1, false, 1)]
	[InlineData(1, true, 1, false, 10)]
	[InlineData(6, false, 10, true, 20)]
	[InlineData(6, true, 1, false, 20)]
	public void BetsStepThroughTheLevelsBetsAndWrapOnlyWhenTheMachineWraps(int level, bool wrapping, int bet, bool up, int next)
	{
		EnterCasinoDeluxe();
		// Sets the player's level first, since the level decides which bets the steps may reach.
		Economy.setLevel(level);
		SlotsEngine engine = SlotsEngine.Instance;
		engine.betWrapping = wrapping;
		// A starting value off the list moves to the nearest step in the click's direction: 3 goes
		// up to 5 and down to 2.
		engine.SetBetLevel(bet);

		if (up)
			engine.IncrementBet();
		else
			engine.DecrementBet();

		// At 10 going up with wrapping the bet returns to 1, and at 1 going down it goes to 10;
		// without wrapping both ends stay put, and level 6 lets 10 go up to 20.
		Assert.Equal(next, SlotsEngine.betLevelSelection);
	}

	// A normal spin in the early session boosts with a chance that falls as the session's desire spins run out.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 15)]
	[InlineData(25, 15)]
	[InlineData(26, 35)]
	[InlineData(45, 35)]
	[InlineData(46, 60)]
	[InlineData(65, 60)]
	[InlineData(66, 20)]
	public void EarlySessionDesireChanceFallsWithTheSpinsLeft(int spinsLeft, int chance)
	{
		Play.Start();
		// From the cases: 0 spins gives 0, 1 to 25 give 15, 26 to 45 give 35, 46 to 65 give 60,
		// and 66 gives 20.
		SlotsRNGGod.earlySessionDesireSpins = spinsLeft;

		Assert.Equal(chance, SlotsRNGGod.earlySessionDesireChance);
	}

	[Theory]
	[InlineData(SlotMachine.SpinType.NORMAL, 10, 9)]
	[InlineData(SlotMachine.SpinType.FREESPIN, 10, 10)]
	[InlineData(SlotMachine.SpinType.NORMAL, 0, 0)]
	public void OnlyANormalSpinUsesAnEarlySessionDesireSpin(SlotMachine.SpinType spinType, int spinsLeft, int after)
	{
		Play.Start();
		SlotsRNGGod.earlySessionDesireSpins = spinsLeft;

		// A NORMAL spin with spins left uses one, 10 → 9; a FREESPIN and a count of 0 leave it
		// unchanged.
		SlotsRNGGod.SpinStart(spinType);

		Assert.Equal(after, SlotsRNGGod.earlySessionDesireSpins);
		// The count is saved under the prefs key only when it changes; otherwise the key stays
		// unset and the default −1 is read.
		Assert.Equal(spinsLeft == after ? -1 : after, PlayerPrefs.GetInt("early_session_desire_spins", -1));
	}

	// An odd single step below 120 that lands on an even rating jumps to 120; at 120 the player counts as engaged.
	[Theory]
	[InlineData(0, 2, 2)]
	[InlineData(1, 1, 120)]
	[InlineData(2, 1, 3)]
	[InlineData(119, 1, 120)]
	[InlineData(118, 2, 120)]
	[InlineData(130, 1, 131)]
	public void EngagementRisesByItsStepsAndMarksTheEngagedDay(int rating, int step, int after)
	{
		Play.Start();
		SlotsRNGGod.engagementRating = rating;

		// Worked cases: 1 + 1 = 2, odd step landing even, so 120; 2 + 1 = 3 stays; 0 + 2 = 2 stays
		// because the step is even; 130 + 1 = 131 is above the range.
		SlotsRNGGod.incrementEngagement(step);

		Assert.Equal(after, SlotsRNGGod.engagementRating);
		// The engaged-day key is written exactly when the rating reaches 120 or more.
		Assert.Equal(after >= 120, PlayerPrefs.HasKey("player_last_engaged"));
	}

	// Precognition may start every 25 spins, only past the first-time levels with no early-session or boosted spins.
	[Theory]
	[InlineData(6, 0, 0, false)]
	[InlineData(7, 1, 0, false)]
	[InlineData(7, 0, 1, false)]
	[InlineData(7, 0, 0, true)]
	public void PrecogStartsOnlyForSettledPlayers(int level, int earlySessionSpins, int boostedSpins, bool starts)
	{
		Play.Start();
		App.Player.level = level;
		SlotsRNGGod.earlySessionSpins = earlySessionSpins;
		SlotsRNGGod.boostedSpins = boostedSpins;
		// Reset after the fields are set so that the countdown starts from these values.
		SlotsRNGGod.resetPrecog();

		// Up to 1,500 advances, sixty windows of 25 spins, stopping at the first activation; level
		// 6, or any early-session or boosted spin, keeps it off throughout.
		for (int spin = 0; spin < 25 * 60 && !SlotsRNGGod.precogActive; spin++)
			SlotsRNGGod.advancePrecog();

		Assert.Equal(starts, SlotsRNGGod.precogActive);
	}

	[Theory]
	[InlineData(6, 0, true)]
	[InlineData(7, 0, false)]
	[InlineData(7, 1, true)]
	public void TheFirstTimeExperienceLastsToLevelSixOrWhileExtraSpinsRemain(int level, int extraSpins, bool inFTUX)
	{
		Play.Start();
		App.Player.level = level;
		// At level 6 the player is in the first-time experience; at 7 only while extra spins
		// remain.
		SlotsRNGGod.extraFTUXSpins = extraSpins;

		Assert.Equal(inFTUX, SlotsRNGGod.isInFTUX);
	}

	// A spin paid before the app closed is stored as its bet and line levels; the machine restores it as a token at
	// that bet and plays it without taking the bet again.
	[Theory]
	[InlineData("2", "50", "100", true)]
	[InlineData("", "50", "50", false)]
	[InlineData("2", "", "50", false)]
	public void TheMachineRestoresAStoredSpinTokenOnlyWhenBothLevelsAreStored(string betLevel, string lineLevel, string bet, bool played)
	{
		string prefs = Play.Start();
		// The levels are written and then saved by quitting, so that the next start reads them as
		// a stored spin.
		PlayerPrefs.SetString("CasinoDeluxe_betLevel", betLevel);
		PlayerPrefs.SetString("CasinoDeluxe_lineLevel", lineLevel);
		GameHost.Execute("quit");

		Play.Start(prefs);
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(1f);
		// The restored token must start a spin within ten seconds; with either level empty no spin
		// starts.
		bool spun = SpinStarts();
		Land();
		World.RunFor(10f);

		Assert.Equal(played, spun);
		// With both levels stored the machine comes back at a 100 bet; otherwise at the default
		// 50.
		Assert.Contains("betLabel: " + bet, GameHost.Screen());
		// Credits stay at the starting 10,000 in every case: the restored spin takes no bet, and
		// otherwise nothing is spun.
		Assert.Equal(10000m, App.Player.credits);
		Assert.Equal(SlotMachine.SpinType.NONE, SlotsEngine.Instance.machine.NextToken());
		Assert.Empty(World.Errors);
	}
}
