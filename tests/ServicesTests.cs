/*
 * Checks the services around play: spin tracking, the sound setting, video and interstitial ads,
 * the no-ads offer and who gets ads. It also covers the review prompt, the server's update prompt
 * and the non-buyer score. Spin fixes a spin's result by setting all twenty symbols after the spin
 * click and tallying before the reels stop, then returns the machine's payout. The losing and
 * twoLineWin arrays are the only two results used.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ServicesTests
{
	// Reel by reel, top row first: no symbol of the first reel on the second, so nothing pays; three 10s from the
	// left pay two lines, 13 each at the lowest bet.
	static readonly string[] losing = { "02", "03", "04", "05", "06", "07", "08", "09", "02", "03", "04", "05", "06", "07", "08", "09", "02", "03", "04", "05" };
	/// <summary>
	/// Reel 0 is 10 02 03 04, reel 1 is 10 05 06 07 and reel 2 is 10 08 09 02, so the 10s stand on
	/// the top row of the first three reels.
	/// </summary>
	static readonly string[] twoLineWin = { "10", "02", "03", "04", "10", "05", "06", "07", "10", "08", "09", "02", "03", "04", "05", "06", "07", "08", "09", "02" };

	static void EnterCasinoDeluxe()
	{
		Play.Start();
		World.RunFor(3f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
	}

	// Spins and sets the reels' result before they stop, as the engine's debug overrides do.
	static decimal Spin(string[] symbols)
	{
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Index i maps to reel i / 4 and row i % 4; for example, i = 6 sets reel 1, row 2.
		for (int i = 0; i < 20; i++)
			machine.SetSymbol(i / 4, i % 4, symbols[i]);
		machine.Tally();
		// Six seconds lets the reels stop and the payout be counted before it is read.
		World.RunFor(6f);
		return machine.finalCreditPayout;
	}

	[Fact]
	public void TheSessionStartAndASpinAreTrackedWithTheirProperties()
	{
		EnterCasinoDeluxe();
		Spin(twoLineWin);
		// The analytics plugin keeps every event it sent, by name, with its properties.
		List<KeyValuePair<string, Dictionary<string, object>>> sent = App.Tracker.Trackers.OfType<AmplitudePlugin>().Single().sent;
		Dictionary<string, object> session = sent.Single(e => e.Key == "Start Session").Value;
		Dictionary<string, object> spin = sent.Single(e => e.Key == "Spin Complete").Value;

		Assert.Equal("Organic", session["login_trigger"]);
		Assert.Equal("CasinoDeluxe", spin["machine"]);
		// A start of 10,000 credits, the lowest bet of 50, and two lines of 13 for 26 won.
		Assert.Equal(10000m, spin["balance_before_spin"]);
		Assert.Equal(50m, spin["bet"]);
		Assert.Equal(26m, spin["amount_won"]);
		Assert.Equal(false, spin["auto_spin"]);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSettingsSoundButtonTurnsTheSoundOffAndOn()
	{
		Play.Start();
		World.RunFor(3f);
		// Switches the login wheel window off so settings can be opened without spinning it.
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);
		GameHost.Execute("click SettingsButton");
		// Opening settings must play the popupOpen clip on some audio source.
		bool openSound = Object.FindObjectsOfType<AudioSource>().Any(a => a.clip != null && a.clip.name == "popupOpen");
		GameHost.Execute("click soundButton");
		string off = GameHost.Screen();
		// Sound off sets the listener volume to 0, and the second tap brings it back to 1.
		float offVolume = AudioListener.volume;
		GameHost.Execute("click soundButton");

		Assert.True(openSound);
		Assert.Contains("soundLabel: SOUND: OFF", off);
		Assert.Equal(0f, offVolume);
		Assert.Contains("soundLabel: SOUND: ON", GameHost.Screen());
		Assert.Equal(1f, AudioListener.volume);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ALosingSpinAfterTheFirstTenOffersTheVideoAndTheWatchedVideoDoublesTheNextSpin()
	{
		EnterCasinoDeluxe();
		// Set before the spins, together with LifetimePlays; with them, ten losing spins bring no
		// offer and the eleventh does.
		SlotsRNGGod.maxFTUXLevel = 0;
		SlotsRNGGod.boostedSpins = 0;
		App.Player.LifetimePlays = 60;
		for (int i = 0; i < 10; i++)
			Spin(losing);
		string afterTen = GameHost.Screen();
		Spin(losing);
		string offered = GameHost.Screen();
		// Watching the video doubles only the next spin: 26 becomes 52, and the spin after pays 26
		// again.
		GameHost.Execute("click watchButton");
		decimal doubled = Spin(twoLineWin);
		decimal next = Spin(twoLineWin);

		Assert.DoesNotContain("DOUBLE YOUR NEXT SPIN", afterTen);
		Assert.Contains("messageLabel: WATCH A VIDEO AND DOUBLE YOUR NEXT SPIN!", offered);
		Assert.DoesNotContain("DOUBLE YOUR NEXT SPIN", GameHost.Screen());
		Assert.Equal(52m, doubled);
		Assert.Equal(26m, next);
		// Exactly one in-game interstitial is requested across all these spins.
		Assert.Equal(1, ChartboostPlugin.requests.Count(r => r == "showInterstitial Ingame"));
		Assert.Contains("showRewardedVideo", AppLovinWrapper.requests);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APurchaserSeesNoVideoOfferAndNoInterstitial()
	{
		Play.Start();
		World.RunFor(3f);
		GameHost.Execute("click Credits/MoreButton");
		// The paid purchase makes the player a buyer (NumPurchase 1), so twelve losing spins bring
		// neither the video offer nor any interstitial.
		Play.PaidTap("store_item_credits_1", 0f);
		GameHost.Execute("click CasinoDeluxe");
		World.RunFor(5f);
		SlotsRNGGod.maxFTUXLevel = 0;
		SlotsRNGGod.boostedSpins = 0;
		App.Player.LifetimePlays = 60;
		for (int i = 0; i < 12; i++)
			Spin(losing);

		Assert.Equal(1, App.Player.NumPurchase);
		Assert.DoesNotContain("DOUBLE YOUR NEXT SPIN", GameHost.Screen());
		Assert.DoesNotContain(ChartboostPlugin.requests, r => r.StartsWith("showInterstitial"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheNoAdsOfferComesInPlaceOfADueInterstitialAndItsBuyButtonBuysTheUpgradeOrSaysItFailed()
	{
		EnterCasinoDeluxe();
		SlotsRNGGod.maxFTUXLevel = 0;
		SlotsRNGGod.boostedSpins = 0;
		// A score of 300 is above 200, so the no-ads offer comes after the first losing spin in
		// place of a due interstitial.
		AdsNonBuyerScore.Instance.HackEnabled = true;
		AdsNonBuyerScore.Instance.Score = 300;
		App.Player.LifetimePlays = 60;
		Spin(losing);
		string offered = GameHost.Screen();
		// Store requests are counted from here so that only this offer's two buy attempts are
		// compared.
		int asked = Billing.AppStore.requests.Count;
		// The first tap is unpaid: the store answers failed, and the offer stays open behind the
		// message.
		Play.Tap("NoAdsPopup(Clone)/buyButton");
		string failed = GameHost.Screen();
		Play.Tap("messageButton");
		// The second tap is paid: the upgrade is bought and counted as one purchase, and the
		// thank-you message follows the receipt.
		Play.PaidTap("NoAdsPopup(Clone)/buyButton");
		Play.Tap("receiptButton");
		string thanked = GameHost.Screen();
		Play.Tap("messageButton");
		Play.Tap("NoAdsPopup(Clone)/closeButton");
		// After the purchase, a losing spin brings neither the offer nor an interstitial.
		Spin(losing);

		Assert.Contains("messageLabel: NO MORE ADS WITH ANY PURCHASE!", offered);
		Assert.Equal(new[] { "bonuswheels_no_ads", "bonuswheels_no_ads" }, Billing.AppStore.requests.Skip(asked));
		Assert.Contains("messageLabel: Your purchase was not completed.", failed);
		Assert.Contains("NO MORE ADS", failed);
		Assert.Contains("messageLabel: THANK YOU! YOU WILL SEE NO MORE ADS.", thanked);
		Assert.Equal(1, App.Player.NumPurchase);
		Assert.DoesNotContain("NO MORE ADS", GameHost.Screen());
		Assert.DoesNotContain(ChartboostPlugin.requests, r => r.StartsWith("showInterstitial"));
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData(0, 0f, true)]
	[InlineData(1, 0f, false)]
	[InlineData(0, 4.99f, false)]
	public void AdsGoToPlayersWhoNeverPaid(int purchases, float spent, bool ads)
	{
		Play.Start();
		World.RunFor(1f);
		App.Player.NumPurchase = purchases;
		App.Player.TotalPurchase = spent;

		// One purchase or any amount spent turns off both interstitials and video rewards.
		Assert.Equal(ads, AdsWrapper.InterstitialAdsEnabled());
		Assert.Equal(ads, AdsWrapper.VideoRewardsAvailable());
	}

	[Fact]
	public void TheReviewPromptShowsAtItsLevelAndFiveStarsOpenTheStorePage()
	{
		Play.Start();
		// Level 6 is set before the lobby loads; the theory below shows it is the first level with
		// the prompt.
		App.Player.level = 6;
		World.RunFor(3f);
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);
		string lobby = GameHost.Screen();
		// Opened URLs are counted first so that only the store page opened by this rating is
		// compared.
		int opened = Application.openedUrls.Count;
		Assert.Equal("", GameHost.Execute("click rateUsButton"));
		World.RunFor(0.5f);
		string question = GameHost.Screen();
		GameHost.Execute("click star5");
		string picked = GameHost.Screen();
		GameHost.Execute("click rateQuestion_submit");
		string share = GameHost.Screen();
		GameHost.Execute("click shareRating_submit");
		World.RunFor(1.5f);

		Assert.Contains("label: ENJOYING BONUS WHEELS? RATE US!", lobby);
		Assert.Contains("questionLabel: HOW DO YOU LIKE BONUS WHEELS?", question);
		Assert.DoesNotContain("sprite star", question);
		// Tapping star5 shows five star sprites, where the question showed none.
		Assert.Equal(5, picked.Split("sprite star").Length - 1);
		Assert.Contains("shareLabel: THANK YOU! PLEASE RATE US IN THE STORE.", share);
		Assert.DoesNotContain("RATE US!", share);
		// Five stars lead to the share screen, and its submit opens the store page once.
		Assert.Equal(new[] { "market://details?id=com.pririto.bonuswheels" }, Application.openedUrls.Skip(opened));
		Assert.Contains("ratingThanksLabel: THANK YOU FOR RATING US!", GameHost.Screen());
		Assert.True(ReviewPromptManager.HasRatedApp);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheServersUpdatePromptSettingsShowThePromptAndItsButtonOpensTheStorePage()
	{
		Play.Start();
		// The update settings are put on the server before the lobby loads; clickButton opens the
		// given URL and closes the prompt.
		GameServer.Server.Put("/api/knobs", new Dictionary<string, object> { { "update_prompt", new Dictionary<string, object> { { "version", "99.0" }, { "message", "VERSION 99 IS OUT!" }, { "url", "market://details?id=bonuswheels99" } } } });
		World.RunFor(3f);
		string shown = GameHost.Screen();
		int opened = Application.openedUrls.Count;
		GameHost.Execute("click clickButton");

		Assert.Contains("message: VERSION 99 IS OUT!", shown);
		Assert.Contains("clickButton: Update", shown);
		Assert.Contains("closeButton: sprite button_close", shown);
		Assert.Equal(new[] { "market://details?id=bonuswheels99" }, Application.openedUrls.Skip(opened));
		Assert.DoesNotContain("VERSION 99", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Theory]
	[InlineData(5, false, false)]
	[InlineData(6, false, true)]
	[InlineData(20, false, true)]
	[InlineData(6, true, false)]
	public void TheReviewPromptIsAvailableFromItsLevelUntilThePlayerRated(int level, bool rated, bool available)
	{
		Play.Start();
		App.Player.level = level;
		World.RunFor(1f);
		// Rated is set after the first second; the prompt is available from level 6 until the
		// player has rated.
		ReviewPromptManager.HasRatedApp = rated;

		Assert.Equal(available, Object.FindObjectOfType<ReviewPromptManager>().IsAvailable);
	}

	// Starting from 100, the no-ads offer is due only above 200.
	[Theory]
	[InlineData(new[] { AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Tap_4_Credits_Locked }, 200, false)]
	[InlineData(new[] { AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Decreasing_Bet }, 202, true)]
	[InlineData(new[] { AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Tap_4_Credits_Locked, AdsNonBuyerScore.Actions.Visit_Store }, 220, true)]
	[InlineData(new[] { AdsNonBuyerScore.Actions.Visit_Store, AdsNonBuyerScore.Actions.Visit_Store, AdsNonBuyerScore.Actions.Visit_Store, AdsNonBuyerScore.Actions.Visit_Store }, -20, false)]
	[InlineData(new[] { AdsNonBuyerScore.Actions.Close_Sale, AdsNonBuyerScore.Actions.Increasing_Bet }, 97, false)]
	public void NonBuyerScoreAddsEachActionAndIsKept(AdsNonBuyerScore.Actions[] actions, int score, bool showAnAd)
	{
		string prefs = Play.Start();
		foreach (AdsNonBuyerScore.Actions action in actions)
			AdsNonBuyerScore.Instance.Call(action);
		// Restarting with the same prefs folder shows that the score is saved, not only held in
		// memory.
		Play.Start(prefs);

		// From 100, two Tap_4_Credits_Locked make 200, so each adds 50, and Decreasing_Bet adds 2
		// to reach 202. Three taps and Visit_Store give 220, so Visit_Store takes 30, and four of
		// them give 100 - 120 = -20.
		Assert.Equal(score, AdsNonBuyerScore.Instance.Score);
		// The offer is due only above 200: a score of 200 is not enough, and 202 is.
		Assert.Equal(showAnAd, AdsNonBuyerScore.Instance.ShowAnAd());
	}
}
