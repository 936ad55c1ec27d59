/*
 * Buys credits in the store, cuts the balance to 100, forces a losing spin in Casino Deluxe and
 * checks the consolation award that is then offered. The award must show 375,000, pay it into the
 * balance and close once collected.
 */
using Host;
using UnityEngine.StandIn;
using Xunit;

public class ConsolationTests
{
	[Fact]
	public void ALosingSpinLowOnCreditsAfterABigPurchaseOffersTheConsolationAwardThatPays()
	{
		Play.Start();
		World.RunFor(3f);
		Play.Tap("CasinoDeluxe");
		World.RunFor(4f);
		Play.Tap("Credits/MoreButton");
		Play.PaidTap("store_item_credits_6");
		Play.Tap("receiptButton");
		Play.Tap("storeFront/closeButton");
		// The final check expects 50 + 375,000, so the spin's bet of 50 comes out of these 100
		// before the award is added.
		PlayerScore.Instance.SetCredits(100m);

		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, "0" + (2 + (reel * 4 + row) % 8));
		machine.Tally();
		World.RunFor(10f);
		string offered = GameHost.Screen();
		Play.Tap("awardCollectButton");

		Assert.Contains("creditsGrantedLabel: 375,000", offered);
		Assert.Equal(50m + 375000m, App.Player.credits);
		Assert.DoesNotContain("creditsGrantedLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
