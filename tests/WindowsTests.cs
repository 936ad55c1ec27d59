using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WindowsTests
{
	// A spin whose top line shows five "02" (a small win, not a big one), then the screen once the celebration shows.
	static string FiveOfAKindSpin()
	{
		// The spin is tapped without waiting, so the symbols can be set before it is scored.
		Play.Tap("SpinButton", 0f);
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 3; row++)
				machine.SetSymbol(reel, row, row == 0 ? "02" : "0" + (2 + (reel * 3 + row) % 8));
		// Tally scores the symbols as they were just set.
		machine.Tally();
		return Play.ScreenWhen("FIVE OF A KIND!", 10f);
	}

	[Fact]
	public void FiveOfAKindCelebratesALineWonAcrossAllReelsThenEndsByItselfEachTime()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);

		string first = FiveOfAKindSpin();
		// The celebration must close by itself within ten seconds, with no tap.
		string after = Play.ScreenWhen(s => !s.Contains("FIVE OF A KIND!"), 10f);
		string second = FiveOfAKindSpin();
		string ended = Play.ScreenWhen(s => !s.Contains("FIVE OF A KIND!"), 10f);

		Assert.Contains("titleLabel: FIVE OF A KIND!", first);
		Assert.DoesNotContain("FIVE OF A KIND!", after);
		Assert.Contains("titleLabel: FIVE OF A KIND!", second);
		Assert.DoesNotContain("FIVE OF A KIND!", ended);
		// No window is left open after the two celebrations.
		Assert.Equal(0, OtherWindowsManager.Instance.DebugGetActiveWindowsCount());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SpinningTheWheelWithNoSpinsLeftOpensItsSpinPacks()
	{
		Play.Start();
		World.RunFor(3f);
		// Collecting the login wheel first leaves the wheel with no spins.
		Play.CollectTheLoginWheel();
		Play.Tap("WheelButton", 1f);
		string wheel = GameHost.Screen();

		// Spinning with no spins left opens the packs instead.
		Play.Tap("spinButton", 1f);
		string packs = GameHost.Screen();
		// Buying pack 1 adds its 3 spins to the wheel.
		Play.PaidTap("pack1", 2f);

		Assert.Contains("numSpinsLabel: 0", wheel);
		Assert.DoesNotContain("spinsLabel: 3 spins", wheel);
		Assert.Contains("spinsLabel: 3 spins", packs);
		Assert.Contains("priceLabel: $0.99", packs);
		Assert.Contains("numSpinsLabel: 3", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheBigWinCollectionInfoFromTheBigWinBoxClosesWithItsCloseButton()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);

		Play.Tap("bigWinBox", 1f);
		string shown = GameHost.Screen();
		Play.Tap("closeButton", 1f);

		Assert.Contains("machineNameLabel: Casino Deluxe", shown);
		Assert.Contains("closeButton: sprite button_close", shown);
		Assert.DoesNotContain("machineNameLabel", GameHost.Screen());
		Assert.Equal(0, OtherWindowsManager.Instance.DebugGetActiveWindowsCount());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ClubsUnlockedAtLevelTwelveClosesWithItsCloseButton()
	{
		string prefs = Play.Start();
		World.RunFor(3f);
		// Level 11 with experience 10999, saved and reloaded on restart, lets one spin reach level
		// twelve.
		PlayerPrefs.SetInt("player_level", 11);
		PlayerPrefs.SetString("player_experience", "10999");
		PlayerPrefs.Save();
		Play.Start(prefs);
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("SpinButton", 10f);
		Play.Tap("BackButton", 5f);
		string shown = GameHost.Screen();

		Play.Tap("closeButton", 1f);

		Assert.Contains("CLUBS UNLOCKED!", shown);
		Assert.Contains("closeButton: sprite button_close", shown);
		Assert.DoesNotContain("CLUBS UNLOCKED!", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheNoConnectionPopupShowsItsRetryAndCancelButtonsAndCancelClosesIt()
	{
		Play.Start();
		// With the bundle server stopped, the game shows the no connection popup.
		BundleServer.Server.Stop();
		World.RunFor(3f);
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);
		string shown = GameHost.Screen();

		Play.Tap("cancelButton", 1f);

		Assert.Contains("retryButton: sprite button_retry\n        label: RETRY", shown);
		Assert.Contains("cancelButton: sprite button_cancel\n        label: CANCEL", shown);
		Assert.Contains("No Internet Connection", shown);
		Assert.DoesNotContain("No Internet Connection", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheCreditsMoreButtonShowsInTheLobbyAndTheGameAndOpensTheStore()
	{
		Play.Start();
		World.RunFor(3f);
		string lobby = GameHost.Screen();
		Play.Tap("CasinoDeluxe", 5f);
		string game = GameHost.Screen();

		Play.Tap("MoreButton", 2f);

		Assert.Contains("MoreButton: sprite button_more_credits", lobby);
		Assert.Contains("MoreButton: sprite button_more_credits", game);
		Assert.Contains("titleLabel: STORE", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
