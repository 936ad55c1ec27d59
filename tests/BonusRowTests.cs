using System;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BonusRowTests
{
	static void EnterCasinoDeluxe(TimeSpan clock = default(TimeSpan))
	{
		Play.Start();
		DateTimeCheat.offset = clock;
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("helpCloseButton", 1f);
	}

	// Each day's wheel bonus collected in the lobby checks off one more item of the game HUD's row; the fourth is the
	// Mega-Bonus, which starts the row anew.
	[Fact]
	public void EachBonusCollectedChecksOffTheMegaBonusRow()
	{
		Play.Start();
		World.RunFor(3f);
		string[] rows = new string[5];
		for (int day = 1; day <= 4; day++)
		{
			if (day > 1)
			{
				DateTimeCheat.offset = TimeSpan.FromSeconds((24 * 3600 + 30) * (day - 1));
				Play.Tap("BackButton", 5f);
			}
			Play.CollectTheLoginWheel();
			Play.Tap("CasinoDeluxe", 5f);
			rows[day] = GameHost.Screen();
		}

		Assert.Contains("bonusCreditsLabel: 2 more until Mega-Bonus!", rows[1]);
		Assert.Contains("bonusCreditsLabel: 1 more until Mega-Bonus!", rows[2]);
		Assert.Contains("bonusCreditsLabel: Mega Bonus Ready!", rows[3]);
		Assert.Contains("bonusCreditsLabel: 3 more until Mega-Bonus!", rows[4]);
		Assert.Equal(0, PlayerPrefs.GetInt("BonusCollect_CurrentBonusLevel") % 4);
		Assert.Empty(World.Errors);
	}

	// A day whose first tier asks for spins on any machine and a total bet: three spins at 50 count before the popup
	// is first opened.
	[Fact]
	public void DailyGoalsCountThePlayBeforeThePopupIsFirstOpened()
	{
		EnterCasinoDeluxe(new DateTime(2030, 1, 2, 12, 0, 0) - DateTime.UtcNow);
		for (int i = 0; i < 3; i++)
			Play.Tap("SpinButton", 8f);
		Play.Tap("DailyGoalsButton", 1f);

		Assert.Contains("label: Spin 25 Times (3/25)", GameHost.Screen());
		Assert.Contains("label: Bet 2,500 Credits (150/2,500)", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// Autospin's first spin lands two bonus symbols: after the eight free spins the results window shows their total
	// before autospin's next paid spin.
	[Fact]
	public void UnderAutospinTheFreeSpinsResultsShowTheirTotal()
	{
		EnterCasinoDeluxe();
		GameHost.Execute("click autoSpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		string[] filler = { "02", "03", "04", "05", "06", "07", "08", "09" };
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, (reel, row) == (0, 1) || (reel, row) == (4, 2) ? "bo" : filler[(reel * 3 + row) % filler.Length]);
		machine.Tally();
		string results = Play.ScreenWhen("resultsTotalLabel");
		string total = Regex.Match(results, @"totalWonLabel: ([\d,]+)").Groups[1].Value;
		string resumed = Play.ScreenWhen("autoSpinsLeftLabel: 23");

		Assert.NotEqual("0", total);
		Assert.Contains("resultsTotalLabel: " + total + "\n", results);
		Assert.Contains("autoSpinsLeftLabel: 24\n", results);
		Assert.DoesNotContain("resultsTotalLabel", resumed);
		Assert.Empty(World.Errors);
	}
}
