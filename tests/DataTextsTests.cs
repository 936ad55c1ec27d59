/*
 * Checks texts and values that come from the game's data: the pages of a machine's help book, the
 * lobby bonus wheel's values after a level change, and the random tips and a localized notice that
 * must name the game's currency.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The data the jobs need: each machine's help pages, the bonus wheel at higher levels, texts.
public class DataTextsTests
{
	[Fact]
	public void AFactoryMachinesHelpBookShowsItsPaysItsFeaturesAndItsLines()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("IceDiamonds", 5f);
		Play.Tap("HelpButton", 0.5f);

		// The book opens on page_0; one arrowRight gives the page_1 screen, and two more taps
		// reach the page whose header gives the line count.
		string first = GameHost.Screen();
		Play.Tap("arrowRight", 0.5f);
		string second = GameHost.Screen();
		Play.Tap("arrowRight", 0.5f);
		Play.Tap("arrowRight", 0.5f);

		Assert.Contains("page_0: PAYS FOR 3 IN A LINE: WILD = 70 | 10 = 55", first);
		Assert.Contains("page_1: FREE SPINS: 3 BONUS SYMBOLS = 10 FREE SPINS", second);
		Assert.Contains("headerLabel: 20 LINES", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BackInTheLobbyAtAHigherLevelTheBonusWheelShowsThatLevelsValues()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("GoldenDragon", 5f);
		App.Player.level = 8;
		// Both the player's level and the economy's level are set to 8, and the value is only
		// checked after BackButton has brought the lobby back.
		Economy.setLevel(8);

		Play.Tap("BackButton", 6f);

		Assert.Contains("valueLabel: 25,000", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TipsAndRemindersNameTheGamesCurrency()
	{
		Play.Start();
		// 300 draws are taken so that the notifications tip almost surely comes up at least once;
		// none of the drawn tips may still contain a '#'.
		string[] tips = Enumerable.Range(0, 300).Select(i => RandomMessageSetting.GetRandomLocalizedMessage()).ToArray();

		Assert.Contains("Turn on Notifications and never miss Free Credits.", tips);
		Assert.DoesNotContain(tips, tip => tip.Contains("#"));
		Assert.Equal("Your VIP Friday Gift is here! Come and collect your free Credits.", Localization.Localize("NM_DAILY_4"));
	}
}
