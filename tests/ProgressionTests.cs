/*
 * Drives level-ups in Casino Deluxe and checks what they bring: a free perk pick at a milestone,
 * the clubs unlock message, and the double-up after a win. It also reads the feature-lock and
 * perk-level rules straight from their managers. EnterCasinoDeluxeAtLevel enters the machine
 * first, then sets both the player's level and the economy's level so that they agree before any
 * spin.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ProgressionTests
{
	static void EnterCasinoDeluxeAtLevel(int level)
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
		App.Player.level = level;
		Economy.setLevel(level);
	}

	[Fact]
	public void ReachingAMilestoneLevelOffersTwoPerksAndThePickedOneIsGrantedFree()
	{
		EnterCasinoDeluxeAtLevel(14);
		// One experience point short of the next level, so a single spin takes the player from 14
		// to the milestone at 15.
		App.Player.experience = Economy.xpNeeded - 1;
		Play.Tap("SpinButton", 10f);
		Play.Tap("collectButton", 2f);
		string offer = GameHost.Screen();
		// Perk names are kept in screen order, so perks[1] is the one under perkB, which is
		// checked and activated below.
		string[] perks = Regex.Matches(offer, @"iconSprite: sprite perk_(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

		Play.Tap("perkB/checkBox", 0.5f);
		Play.Tap("activateButton", 1f);

		Assert.Contains("PICK A FREE PERK!", offer);
		// Sorted before comparing, because the check is on which perks are offered, not their
		// order.
		Assert.Equal(new[] { "Double_Up", "TimedSale1_RespinOrFreespin" }, perks.OrderBy(p => p));
		Assert.Contains("2nd Chance", offer);
		Assert.Contains("titleTopSmallLabel: Respin", offer);
		// Only the picked perk's timed sale turns on; the other stays off, so the pick is granted
		// and not both.
		Assert.False(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive((SaleType)Enum.Parse(typeof(SaleType), perks[0])));
		Assert.True(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive((SaleType)Enum.Parse(typeof(SaleType), perks[1])));
		Assert.DoesNotContain("PICK A FREE PERK!", GameHost.Screen());
		// Having reached 15, the next free perk comes at 25.
		Assert.Equal(25, BonusPerk.GetNextBonusPerkLevel());
		Assert.Contains("nextPerkLevelLabel: 25", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ClubsLockedBelowLevelTwelveAnnounceTheirUnlockInTheLobbyAfterTheLevelUp()
	{
		EnterCasinoDeluxeAtLevel(11);
		bool lockedBefore = FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS);
		// From 11 the level-up reaches 12, where clubs unlock. The message waits for the lobby and
		// does not show inside the machine.
		App.Player.experience = Economy.xpNeeded - 1;
		Play.Tap("SpinButton", 10f);
		string game = GameHost.Screen();
		Play.Tap("BackButton", 5f);
		string lobby = GameHost.Screen();

		Assert.False(lockedBefore);
		Assert.Equal(12, App.Player.level);
		Assert.DoesNotContain("CLUBS UNLOCKED!", game);
		Assert.Contains("CLUBS UNLOCKED!", lobby);
		Assert.True(FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AWinOffersTheDoubleUpWhereTheStakeIsWonOrLost()
	{
		EnterCasinoDeluxeAtLevel(1);
		// Forces the double-up offer after the win.
		SlotsEngine.Instance.debugForceDoubleUp = true;
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Only the top row of reels 0 to 2 is set to 10; the rest stays as the spin left it.
		for (int reel = 0; reel < 3; reel++)
			machine.SetSymbol(reel, 0, "10");
		machine.Tally();
		World.RunFor(10f);
		decimal won = Game.DubZilch.last_awarded_amount;
		decimal credits = App.Player.credits;
		Play.Tap("Button_DoubleUp", 1f);
		string offer = GameHost.Screen();
		Play.Tap("doubleButton", 1f);
		string result = GameHost.Screen();
		bool doubled = result.Contains("You Doubled Up!");

		Assert.True(won > 0);
		Assert.Contains("stakeLabel: " + won.ToString("#,##0"), offer);
		Assert.Contains("doubleButton", offer);
		// The double is won or lost at random, so the result screen decides which branch is
		// checked: the stake is added on a win and taken on a loss.
		Assert.Equal(credits + (doubled ? won : -won), App.Player.credits);
		Assert.Contains(doubled ? "stakeLabel: " + (2 * won).ToString("#,##0") : "Better luck next time!", result);
		Assert.Equal(doubled, result.Contains("doubleButton"));
		Assert.Empty(World.Errors);
	}

	// The app's settings lock features up to a level; a feature the settings do not name counts as locked, unless
	// its caller gives a level of its own; once unlocked, a feature stays unlocked.
	[Theory]
	[InlineData("CLUBS", 11, 0, false)]
	[InlineData("CLUBS", 12, 0, true)]
	[InlineData("FAST FORTUNE CHALLENGE", 5, 0, false)]
	[InlineData("FAST FORTUNE CHALLENGE", 6, 0, true)]
	[InlineData("DOUBLE_UP", 1, 0, true)]
	[InlineData("HIGH_ROLLER_BUTTON", 50, 0, false)]
	[InlineData("BONUS_BONUS", 4, 5, false)]
	[InlineData("BONUS_BONUS", 5, 5, true)]
	public void FeaturesUnlockAtTheirLevel(string feature, int level, int callersLevel, bool unlocked)
	{
		Play.Start();
		World.RunFor(1f);
		App.Player.level = level;
		FeatureLocker.Instance.SendMessage("OnDataReady");

		// A caller's level of 0 passes true as the last argument. BONUS_BONUS instead gives its
		// own level of 5 and unlocks from level 5.
		Assert.Equal(unlocked, FeatureLocker.IsFeatureUnlocked(feature, callersLevel, callersLevel == 0));
		// Back at level 1 the answer must not change, so a feature unlocked earlier stays
		// unlocked.
		App.Player.level = 1;
		FeatureLocker.Instance.SendMessage("OnDataReady");
		Assert.Equal(unlocked, FeatureLocker.IsFeatureUnlocked(feature, callersLevel, callersLevel == 0));
	}

	// A free perk at level 15, then every 10 levels.
	[Theory]
	[InlineData(1, 15)]
	[InlineData(14, 15)]
	[InlineData(15, 25)]
	[InlineData(24, 25)]
	[InlineData(35, 45)]
	public void APerkComesAtEachMilestoneLevel(int level, int nextPerkLevel)
	{
		Play.Start();
		App.Player.level = level;

		// Levels 1 and 14 give 15, levels 15 and 24 give 25, and level 35 gives 45.
		Assert.Equal(nextPerkLevel, BonusPerk.GetNextBonusPerkLevel());
	}
}
