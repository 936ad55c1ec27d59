/*
 * Checks feature screens reached through Enter, which MachineFeatureTests also uses: heat-up and
 * hot-streak respins, wild lock-in respins on Plato, Knight's two-stage chest arena, and the
 * colours of Thunder Buffalo's symbols. Enter raises the player to level 5 and rechecks the
 * lobby's machine buttons before it taps the machine. The tests then turn the engine's debug
 * switches on around a single tap or phase and off again, so later spins play freely.
 */
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MachineScreensDTests
{
	internal static SlotsEngine Enter(string machine)
	{
		Play.Start();
		World.RunFor(3f);
		// The level is raised first, so the button states are rechecked at level 5 before the
		// machine is tapped.
		App.Player.level = 5;
		MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		Play.Tap(machine, 5f);
		return SlotsEngine.Instance;
	}

	/// <summary>
	/// Both levels must load a WerewolfSlotMachine, or the cast further down throws.
	/// </summary>
	[Theory]
	[InlineData("Werewolf")]
	[InlineData("WildWest")]
	public void ThreeWerewolfBonusSymbolsLockTheBetToWarmUpAndWinningRespinsKeepTheHotStreakAndItsWinningsUntilOneLoses(string level)
	{
		SlotsEngine engine = Enter(level);
		// The minigame is forced only until HEATING UP shows.
		engine.debugForceMinigame = true;
		Play.Tap("SpinButton", 0f);
		string warming = Play.ScreenWhen("HEATING UP", 120f);
		engine.debugForceMinigame = false;
		engine.debugForceFixed = true;
		// Every reel lands 10, so the respins keep winning until the streak turns hot and pays.
		engine.debugFixedResults = new[] { "10", "10", "10", "10", "10" };
		string hot = Play.ScreenWhen("HOT STREAK", 120f);
		Play.ScreenWhen("winnings: ", 120f);
		World.RunFor(1.5f);
		string streak = GameHost.Screen();
		WerewolfSlotMachine machine = (WerewolfSlotMachine)engine.machine;
		decimal streakTotal = machine.totalFreespinPayout;
		// With the results freed, a respin can lose, which ends the streak and opens the results.
		engine.debugForceFixed = false;
		string results = Play.ScreenWhen("resultsTotalLabel", 120f);

		Assert.Contains("warmingRoot: HEATING UP", warming);
		Assert.DoesNotContain("HOT STREAK", warming);
		Assert.DoesNotContain("HEATING UP", hot);
		Assert.Contains("hotStreakRoot: HOT STREAK", streak);
		Assert.Contains("FlamingReelBorder: sprite flaming_reel_border", streak);
		Assert.Contains("winnings: " + streakTotal.ToString("n0"), streak);
		Assert.True(streakTotal > 0);
		Assert.Contains("resultsTotalLabel: " + machine.totalFreespinPayout.ToString("n0"), results);
		Assert.DoesNotContain("HOT STREAK", results);
		Assert.DoesNotContain("flaming_reel_border", results);
		Assert.False(machine.hotStreak);
		Assert.False(engine.betSelectionLocked);
		// Searches inactive children too; the special animation on reel 0, row 0 must be turned
		// off again.
		Assert.False(MonoSingleton<ReelsManager>.Instance.GetSymbolObject(0, 0).GetComponentInChildren<SpecialSymbolAnimation>(true).gameObject.activeSelf);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SevenWildsAndTopSymbolsOnPlatoLockForThreeRespinsThatTheIndicatorCountsDown()
	{
		SlotsEngine engine = Enter("Plato");
		// Eight wilds are forced; the count is set back to 0 once LOCKED IN shows.
		engine.debugForceWildCount = 8;
		Play.Tap("SpinButton", 0f);
		string locked = Play.ScreenWhen("LOCKED IN", 120f);
		engine.debugForceWildCount = 0;
		PlatoSlotMachine machine = (PlatoSlotMachine)engine.machine;
		// Read at lock-in, where it must be 3; by the end it must have counted down to 0.
		int respins = machine.respinFeatureSpins;
		string respin = Play.ScreenWhen("respins: 2", 120f);
		Play.ScreenWhen("respins: 0", 120f);
		Play.ScreenWhen(s => engine.IsIdle(), 120f);

		Assert.Equal(3, respins);
		Assert.Contains("unlockedWild: sprite new_wild", locked);
		Assert.Contains("respinsCounterGroup: RESPINS", locked);
		Assert.Contains("respins: 3", locked);
		Assert.Contains("lockedIn: LOCKED IN", respin);
		Assert.DoesNotContain("LOCKED IN", GameHost.Screen());
		Assert.DoesNotContain("RESPINS", GameHost.Screen());
		Assert.Equal(0, machine.respinFeatureSpins);
		Assert.True(engine.IsIdle());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void KnightsFreeSpinsOpenTheArenaWhoseChestsRevealTheMachinesPrizeAndMultiplier()
	{
		SlotsEngine engine = Enter("Knight");
		engine.debugForceFreespin = true;
		// The 8-second tap delay gives the free spins time to open the arena.
		Play.Tap("SpinButton", 8f);
		engine.debugForceFreespin = false;
		string prizes = GameHost.Screen();
		Play.Tap("chest(Clone)");
		string prize = GameHost.Screen();
		World.RunFor(1f);
		// A second later the arena must have moved on to the multiplier pick.
		string odds = GameHost.Screen();
		Play.Tap("multiplier(Clone)");
		string multiplier = GameHost.Screen();
		World.RunFor(2f);
		KnightSlotMachine machine = (KnightSlotMachine)engine.machine;

		Assert.Contains("titleText: PICK YOUR BONUS PRIZE", prizes);
		Assert.Equal(5, Regex.Matches(prizes, "chestSprite: sprite arena_chest").Count);
		// The chest shows the prize formatted n0, and the won label shows it abbreviated.
		Assert.Contains("numberLabel: " + machine.freegamePrize.ToString("n0"), prize);
		Assert.Contains("bonusWonLabel: " + MetricSystem.Abbreviate(machine.freegamePrize), prize);
		Assert.Contains("titleText: PICK MULTIPLIER", odds);
		Assert.Equal(5, Regex.Matches(odds, "chestSprite: sprite arena_multiplier").Count);
		Assert.Contains("numberLabel: x" + machine.colosseumMult, multiplier);
		Assert.Contains("multiplierWonLabel: " + machine.colosseumMult, multiplier);
		Assert.DoesNotContain("PICK", GameHost.Screen());
		Assert.Contains("freeSpinCountLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ThunderBuffalosSpecialSymbolsGlowInTheirColourAndItsFreeSpinsOpenNoArena()
	{
		SlotsEngine engine = Enter("ThunderBuffalo");
		engine.debugForceFreespin = true;
		Play.Tap("SpinButton", 8f);
		SlotMachine machine = engine.machine;
		int bonusSymbols = 0;
		Color bonusGlow = Color.white;
		// Checks each cell's drawn sprite, text overlay and particle colour against the machine's
		// symbol.
		for (int reel = 0; reel < machine.numberOfReels; reel++)
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				string symbol = machine.GetSymbol(reel, row);
				ReelSymbol shown = MonoSingleton<ReelsManager>.Instance.GetSymbolObject(reel, row);
				SpecialSymbolAnimation fx = shown.GetComponentInChildren<SpecialSymbolAnimation>(true);
				Assert.Equal(symbol, shown.sprite.spriteName);
				// The text overlay must be active only for symbols that are neither line symbols
				// nor wilds.
				Assert.Equal(!machine.IsLineSymbol(symbol) && !machine.IsWild(symbol), fx.textRoot.gameObject.activeSelf);
				Color particles = shown.GetComponentInChildren<ParticleSystem>(true).startColor;
				Assert.Equal(fx.GetSymbolColor(symbol), particles);
				if (symbol == SlotMachine.SYMBOL_FREESPIN)
				{
					bonusSymbols++;
					bonusGlow = particles;
				}
			}

		Assert.True(bonusSymbols >= 3);
		// Compares only the RGB of the bonus symbols' glow, not its alpha.
		Assert.Equal((1f, 0.1f, 0.1f), (bonusGlow.r, bonusGlow.g, bonusGlow.b));
		Assert.Contains("freeSpinWindow", GameHost.Screen());
		Assert.DoesNotContain("PICK", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
