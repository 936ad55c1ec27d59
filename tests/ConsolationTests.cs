using Billing;
using Host;
using UnityEngine.StandIn;
using Xunit;

public class ConsolationTests
{
	static void Tap(string name)
	{
		Assert.Equal("", GameHost.Execute("click " + name));
		World.RunFor(1f);
	}

	[Fact]
	public void ALosingSpinLowOnCreditsAfterABigPurchaseOffersTheConsolationAwardThatPays()
	{
		Play.Start();
		World.RunFor(3f);
		Tap("CasinoDeluxe");
		World.RunFor(4f);
		Tap("Credits/MoreButton");
		AppStore.paid = true;
		try
		{
			Tap("store_item_credits_6");
		}
		finally
		{
			AppStore.paid = false;
		}
		Tap("receiptButton");
		Tap("storeFront/closeButton");
		PlayerScore.Instance.SetCredits(100m);

		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, "0" + (2 + (reel * 4 + row) % 8));
		machine.Tally();
		World.RunFor(10f);
		string offered = GameHost.Screen();
		Tap("awardCollectButton");

		Assert.Contains("creditsGrantedLabel: 375,000", offered);
		Assert.Equal(50m + 375000m, App.Player.credits);
		Assert.DoesNotContain("creditsGrantedLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}
}
