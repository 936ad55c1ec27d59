/*
 * Buys through the store screens and checks what purchases bring: the store after running out of
 * credits, a timed sale, the vault mark, a Friday VIP gift, a recoup purchase and the seasonal
 * sale bonus. Buy opens the store from the credits bar and sets AppStore.paid only around the item
 * tap, so just that purchase is answered as paid or failed. It then dismisses the receipt or
 * failure message and closes the store.
 */
using System;
using System.Linq;
using Billing;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SalesTests
{
	static void Buy(string item, bool paid = true)
	{
		Play.Tap("Credits/MoreButton");
		// Cleared in finally, so a failing tap cannot leave purchases answered as paid for later
		// taps.
		AppStore.paid = paid;
		try
		{
			Play.Tap(item);
		}
		finally
		{
			AppStore.paid = false;
		}
		// A paid buy ends on a receipt and an unpaid one on a message, and each has its own
		// button.
		Play.Tap(paid ? "receiptButton" : "messageButton");
		Play.Tap("storeFront/closeButton");
	}

	[Fact]
	public void OutOfCreditsTheMessagesStoreButtonOpensTheStore()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe");
		World.RunFor(4f);
		// 30 credits is below the lowest bet of 50, so the spin tap brings the out-of-credits
		// message, whose store button is tapped next.
		PlayerScore.Instance.SetCredits(30m);

		Play.Tap("SpinButton");
		Play.Tap("storeButton");
		string store = GameHost.Screen();

		Assert.DoesNotContain("OUT OF CREDITS", store);
		Assert.Contains("regPriceLabel: $1.99", store);
		Assert.Equal(TrackerPurchasePoints.Auto_Store_Popup_OOC, PurchaseProxy.CurrentPurchasePoint);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSaleButtonOffersASaleWhoseWindowShowsItsPriceAndTheTimeLeft()
	{
		Play.Start();
		App.Player.level = 5;
		// Purchases of 99.99 are set before the lobby loads; the sale then offers that same $99.99
		// price.
		App.Player.TotalPurchase = 99.99f;
		App.Player.LastPurchasePrice = 99.99f;
		World.RunFor(3f);
		// The login wheel is spun and its prize window closed before the sale button is reached.
		Play.Tap("spinButton");
		World.RunFor(16f);
		Play.Tap("continueButton");
		Play.Tap("closeButton");

		Play.Tap("SaleButton");
		string offered = GameHost.Screen();
		// Moving the clock one minute takes the timer from 14:59 to 13:59. At 15 minutes the sale
		// has run out and its window is gone.
		DateTimeCheat.offset = TimeSpan.FromMinutes(1);
		World.RunFor(1f);
		string later = GameHost.Screen();
		DateTimeCheat.offset = TimeSpan.FromMinutes(15);
		World.RunFor(1f);

		Assert.Contains("salePriceLabel: $99.99", offered);
		Assert.Contains("saleTitleLabel: PERK BOOSTER SALE", offered);
		Assert.Contains("saleTimerLabel: 00:14:59", offered);
		Assert.Contains("saleTimerLabel: 00:13:59", later);
		Assert.DoesNotContain("salePriceLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheVaultButtonShowsItsMarkOnceAPurchaseFillsTheVault()
	{
		Play.Start();
		World.RunFor(3f);
		string empty = GameHost.Screen();

		Buy("store_item_credits_1");

		Assert.Contains("VaultButton: sprite button_vault", empty);
		Assert.DoesNotContain("icon_exclamation", empty);
		Assert.Contains("vaultExclamationIcon: sprite icon_exclamation", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APurchaseBeforeFridayGivesAVipGiftCollectedOnFriday()
	{
		// Noon on the first Friday after today; the purchase is made two days earlier.
		DateTime friday = VipFridayGift.GetNextWeekday(DateTime.Today.AddDays(1), DayOfWeek.Friday).AddHours(12);
		string prefs = Play.Start();
		DateTimeCheat.offset = friday.AddDays(-2) - DateTime.Now;
		World.RunFor(3f);
		Buy("store_item_credits_1");
		// After quitting, Start is given the same prefs folder, so the saved purchase carries into
		// a new session on Friday.
		GameHost.Execute("quit");

		Play.Start(prefs);
		DateTimeCheat.offset = friday - DateTime.Now;
		World.RunFor(3f);
		// The login wheel is collected first, then the gift window shows.
		Play.Tap("spinButton");
		World.RunFor(16f);
		Play.Tap("continueButton");
		Play.Tap("collectButton");
		World.RunFor(2f);
		string gift = GameHost.Screen();
		decimal before = App.Player.credits;
		Play.Tap("collectGiftButton");

		Assert.Contains("giftAmountLabel: 600", gift);
		// On collect, the gift of 600 gets the VIP extra, so credits rise by more than the label
		// shows.
		Assert.Equal(600m + VipHandler.Instance.GetAdditionalAmountByAmount(600m, false), App.Player.credits - before);
		Assert.DoesNotContain("giftAmountLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ARecoupPurchaseGivesBackTheSavedLossesWithoutVipBonus()
	{
		Play.Start();
		World.RunFor(3f);
		// The starting 10,000 plus 12,345 saved gives 22,345, with no VIP extra on top.
		RecoupYourLossesPurchaseHandler.SavedCredits = 12345m;
		AppStore.paid = true;
		try
		{
			PurchaseProxy.Purchase("slots_recoup1");
			World.RunFor(1f);
		}
		finally
		{
			AppStore.paid = false;
		}

		Assert.Equal(10000m + 12345m, App.Player.credits);
		// The last store request is the recoup product.
		Assert.Equal("slots_recoup1", AppStore.requests.Last());
		Assert.Empty(World.Errors);
	}

	// A seasonal sale's bonus share of the credits, paid only on the price point that the sale offered.
	[Theory]
	[InlineData("ThanksGivingSaleHandler", 19.99f, 19.99f, 30000)]
	[InlineData("ThanksGivingSaleHandler", 9.99f, 9.99f, 0)]
	[InlineData("ThanksGivingSaleHandler", 49.99f, 19.99f, 0)]
	[InlineData("BlackFridaySaleHandler", 4.99f, 4.99f, 40000)]
	[InlineData("BlackFridaySaleHandler", 9.99f, 4.99f, 0)]
	public void SeasonalSaleBonusOnItsPricePoint(string handler, float salePricePoint, float paid, int expected)
	{
		Play.Start();
		// The handler type is found by name in the game's assembly, so each case runs a different
		// seasonal handler.
		var seasonal = (SeasonalSaleHandler)Activator.CreateInstance(typeof(App).Assembly.GetType(handler));
		seasonal.Init(new SeasonalSaleDefinition(SaleType.SeasonalSale_1, handler, DateTime.MinValue, DateTime.MaxValue, "", false, Color.red));
		SalesHandler.Instance.seasonalHandler = seasonal;
		// The sale the player meant to buy carries the price point the bonus is tied to.
		SalesHandler.Instance.PurchaseIntentSale = new Sale { saleType = SaleType.SeasonalSale_1, pricePoint = salePricePoint };
		var purchase = new PurchaseModel { SalePrice = paid };
		purchase.AddReward("credits", 100000);
		purchase.AddInstruction(PurchaseCommands.Process_Sale);
		decimal before = App.Player.credits;

		SalesHandler.Instance.ProcessPurchase(ref purchase);

		// On 100,000 credits, the Thanksgiving sale at 19.99 adds 30,000 and Black Friday at 4.99
		// adds 40,000. Any other price paid adds nothing.
		Assert.Equal(expected, App.Player.credits - before);
		Assert.Equal(100000 + expected, purchase.Credits);
	}
}
