/*
 * Checks two lobby offers: a Facebook button that first connects and then invites test friends,
 * and the loss-recoup offer shown on leaving a machine. The first test clears the static access
 * token and the test friend list in finally, so later tests also start disconnected with no
 * friends.
 */
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class OffersTests
{
	[Fact]
	public void AfterConnectingToFacebookTheButtonInvitesTheFriendsAndTheSentInviteCounts()
	{
		// Starts disconnected, so the first tap connects.
		Facebook.Unity.AccessToken.CurrentAccessToken = null;
		Facebook.Unity.FB.testFriendIds.AddRange(new[] { "2001", "2002" });
		try
		{
			Play.Start();
			World.RunFor(3f);
			Play.Tap("ConnectButton");
			string connected = GameHost.Screen();
			// The second tap on the now-connected button sends the invite.
			Play.Tap("ConnectButton");

			Assert.Contains("ConnectButton: sprite button_facebook_connect", connected);
			Assert.Contains(Facebook.Unity.FB.Calls, c => c.StartsWith("AppRequest ") && c.EndsWith(" to=2001,2002"));
			Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.LastCompletedTask);
			Assert.Empty(World.Errors);
		}
		finally
		{
			Facebook.Unity.AccessToken.CurrentAccessToken = null;
			Facebook.Unity.FB.testFriendIds.Clear();
		}
	}

	[Fact]
	public void LeavingAMachineAfterLossesInTheRecoupRangeOffersThemBackAndItsCloseCompletesTheLeave()
	{
		Play.Start();
		World.RunFor(3f);
		App.Player.level = 30;
		// Player level and economy level are both set to 30, and the wheel grades are rebuilt,
		// before credits are added.
		Economy.setLevel(30);
		BonusWheelManager.Instance.InitializeWheelGrades();
		App.Player.AddCredits(1000000m, "test");
		Play.Tap("CasinoDeluxe", 5f);
		Play.Tap("maxBetButton");
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// Fills a board of five reels by four rows, reel i/4 and row i%4, cycling 02 to 09; for
		// example, i=5 is reel 1, row 1 with 07.
		for (int i = 0; i < 20; i++)
			machine.SetSymbol(i / 4, i % 4, (2 + i % 8).ToString("00"));
		machine.Tally();
		World.RunFor(8f);
		decimal losses = SlotsEngine.Instance.totalMachineSessionLosses;
		Play.Tap("BackButton", 5f);
		string offer = GameHost.Screen();
		Play.Tap("closeButton", 5f);

		// Losses must exceed 20000 for the offer to be checked against them.
		Assert.True(losses > 20000m);
		Assert.Contains("lossesLabel: " + losses.ToString(Game.numberFormatInt), offer);
		Assert.Contains("buyButton: sprite button_buy", offer);
		// Closing the offer must still finish the leave and load the Lobby.
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Empty(World.Errors);
	}
}
