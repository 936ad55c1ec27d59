using System;
using System.Linq;
using Billing;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StoreTests
{
	[Fact]
	public void TheLobbysMoreCreditsButtonOpensTheStoreWithItsPackagesAndItsCloseButtonClosesIt()
	{
		Play.Start();
		// Three simulated seconds let the lobby come up before its controls are tapped.
		World.RunFor(3f);

		Play.Tap("Credits/MoreButton");
		string open = GameHost.Screen();
		Play.Tap("storeFront/closeButton");

		Assert.Contains("VipBonusLabel: +20% ON FIRST PURCHASE", open);
		Assert.Contains("valueLabel: 24,000\n              regPriceLabel: $1.99", open);
		Assert.Contains("valueLabel: 1,800,000\n              regPriceLabel: $99.99", open);
		Assert.DoesNotContain("regPriceLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void InAMachineTheStoreOpensAndAnUnpaidPurchaseShowsItFailedAndAddsNoCredits()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe");
		World.RunFor(4f);

		Play.Tap("Credits/MoreButton");
		// Counting the requests made so far lets the later check look only at the two purchases
		// this test starts.
		int asked = AppStore.requests.Count;
		Play.Tap("store_item_credits_4");
		string failed = GameHost.Screen();
		Play.Tap("messageButton");
		Play.Tap("store_item_credits_4");
		Play.Tap("messageButton");

		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		// Each tap on store_item_credits_4 asks the store for the product slots_credits4.
		Assert.Equal(new[] { "slots_credits4", "slots_credits4" }, AppStore.requests.Skip(asked));
		Assert.Contains("messageLabel: Your purchase was not completed.", failed);
		Assert.Contains("CreditsLabel: 10,000", failed);
		Assert.Equal(10000m, App.Player.credits);
		Assert.DoesNotContain("messageLabel", GameHost.Screen());
		Assert.Contains("regPriceLabel: $19.99", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APaidPurchaseAddsThePackagesCreditsWithTheFirstPurchaseVipBonusAndShowsTheReceipt()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("Credits/MoreButton");
		// PaidTap completes the payment, where the plain Tap in the test above leaves the purchase
		// unpaid.
		Play.PaidTap("store_item_credits_1");
		string bought = GameHost.Screen();

		Assert.Contains("receiptLabel: +24,000 CREDITS (VIP +4,000)", bought);
		// From 10,000 starting credits, a 20,000 package plus its 20% first-purchase VIP bonus of
		// 4,000 adds 24,000, for 34,000 in all.
		Assert.Equal(34000m, App.Player.credits);
		Assert.Equal("slots_credits1", App.Player.LastItemPurchased);
		Assert.Contains("RebuyButton: sprite button_rebuy", bought);
		Assert.Empty(World.Errors);
	}

	// The package at or just above the price (else the nearest) among its neighbours by price, itself shown last.
	[Theory]
	[InlineData(19.99f, 3, "credits3 credits5 credits4")]
	[InlineData(10f, 3, "credits3 credits5 credits4")]
	[InlineData(9.99f, 3, "credits2 credits4 credits3")]
	[InlineData(0.5f, 3, "credits2 credits3 credits1")]
	[InlineData(500f, 3, "credits4 credits5 credits6")]
	[InlineData(19.99f, 1, "credits4")]
	[InlineData(5f, 6, "credits1 credits2 credits3 credits4 credits5 credits6")]
	public void PackagesNearestToAPrice(float price, int count, string expected)
	{
		var packages = StoreController.GetPackageList_NearestToPrice(Consumable.credits, price, count);

		Assert.Equal(expected, string.Join(" ", packages.Select(p => p.Id.Replace("slots_", ""))));
	}

	// A purchase within 25 hours of the last one gets a quarter of its credits (VIP bonus included) on top.
	[Theory]
	[InlineData(1, 0, 5000)]
	[InlineData(24.9, 4000, 6000)]
	[InlineData(25.1, 0, 0)]
	[InlineData(-1, 0, 0)]
	public void RebuyBonusWithin25HoursOfTheLastPurchase(double hoursSinceLast, int vipCredits, int expected)
	{
		Play.Start();
		// Puts the last purchase that many hours before DateTimeCheat.UtcNow; the -1 row puts it
		// an hour in the future, which earns no bonus.
		App.Player.last_purchase = DateTimeCheat.UtcNow.AddHours(-hoursSinceLast);
		var purchase = new PurchaseModel { VipAddedCredits = vipCredits };
		purchase.AddReward("credits", 20000);
		decimal before = App.Player.credits;

		// The handler takes the purchase by ref and marks it with Do_Rebuy_Bonus only when it adds
		// credits.
		DefaultHandler<RebuyBonusHandler>.Instance.ProcessPurchase(ref purchase);

		// Worked: 20,000 credits with no VIP bonus gives 5,000; with 4,000 VIP the base is 24,000,
		// and a quarter of that is 6,000.
		Assert.Equal(expected, App.Player.credits - before);
		Assert.Equal(expected > 0, purchase.ContainsInstruction(PurchaseCommands.Do_Rebuy_Bonus));
	}

	// Levels by VIP points (0, 100, 500, 1500, 5000, 15000) give 10, 20, 30, 50, 75, 100%; twice on a non-buyer's first purchase.
	[Theory]
	[InlineData(0, 0f, true, 20000, 4000)]
	[InlineData(0, 0f, false, 20000, 2000)]
	[InlineData(0, 1.99f, true, 20000, 2000)]
	[InlineData(100, 1.99f, true, 20000, 4000)]
	[InlineData(1499, 1.99f, true, 20000, 6000)]
	[InlineData(5000, 1.99f, true, 20000, 15000)]
	[InlineData(99999, 1.99f, true, 20000, 20000)]
	[InlineData(0, 1.99f, true, 15, 2)]
	public void VipBonusByLevel(int points, float spent, bool withFirstPurchaseBonus, int credits, int expected)
	{
		Play.Start();
		App.Player.VipPonts = points;
		App.Player.TotalPurchase = spent;

		// Worked: 1,499 points is the 500 level, and 30% of 20,000 is 6,000; 15 credits at 10% is
		// 1.5, expected as 2, so it is not truncated.
		Assert.Equal(expected, DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(credits, withFirstPurchaseBonus));
	}
}
