/*
 * Exercises more of the social features against the local game server, which tests seed with
 * Server.Put, read with Server.Get and inspect through Server.Requests. Flows start through
 * SocialTests.StartInTheLobby, tap named objects with Play.Tap and read the screen's indented text
 * tree. Many assertions match a label together with the next line and its indentation, so they
 * also fix where an element sits in the hierarchy. The last theory feeds a profile answer straight
 * into SocialManager to check how new activity is counted.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SocialMoreTests
{
	/// <summary>
	/// Wraps the items as a List&lt;object&gt; under "list", the shape these tests seed for follow,
	/// wall post and donation lists.
	/// </summary>
	static Dictionary<string, object> Listed(params object[] items)
	{
		return new Dictionary<string, object> { { "list", items.ToList() } };
	}

	// Ann (member 7) and the player (member 1) follow each other.
	static void AnnIsAFriend()
	{
		Server.Put("/api/social/profile/7", new Dictionary<string, object> { { "name", "Ann" }, { "level", 12 } });
		Server.Put("/api/social/follows/7", Listed("1"));
		Server.Put("/api/social/follows/1", Listed("7"));
	}

	[Fact]
	public void ThePlayerChangesTheAvatarWhichReachesTheHeaderAndTheServerAndStaysAfterARestart()
	{
		// The prefs folder is kept so that the restart further down reads the same saved state.
		string prefs = SocialTests.StartInTheLobby();

		Play.Tap("ProfileButton", 2f);
		Play.Tap("ProfileHeader/avatarSlot");
		Play.Tap("changeAvatarButton");
		string picker = GameHost.Screen();
		// Moves from the default avatar 0 to avatar 1 before selecting.
		Play.Tap("RightArrow");
		Play.Tap("selectButton");
		string edited = GameHost.Screen();
		Dictionary<string, object> kept = Server.Get("/api/social/profile/1");
		// Restarting with the same prefs shows that the change outlives the session.
		SocialTests.StartInTheLobby(prefs);
		Play.Tap("ProfileButton", 2f);

		Assert.Contains("Avatar0: sprite avatar_0\n              Avatar1: sprite avatar_1", picker);
		Assert.Contains("avatarSprite: sprite avatar_1\n          changeAvatarButton", edited);
		Assert.Contains("PlayerNameLabel: Player\n", edited);
		Assert.Contains("editButton: sprite button_edit\n            avatarSprite: sprite avatar_1", edited);
		Assert.Equal("Player", kept["name"]);
		// The avatar number comes back from the server as a long, hence 1L.
		Assert.Equal(1L, kept["avatar"]);
		Assert.Contains("ProfileButton: sprite button_profile\n      avatarSprite: sprite avatar_1", GameHost.Screen());
		Assert.Contains("editButton: sprite button_edit\n            avatarSprite: sprite avatar_1", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APostOnAnotherPlayersWallIsReadBackWithTheirProfile()
	{
		SocialTests.StartInTheLobby();
		AnnIsAFriend();
		Play.Tap("ProfileButton");
		// Opens member 7's profile directly instead of through a tap, after the own profile has
		// opened.
		UIPlayerProfileHandler.ShowPlayerProfile("7");
		World.RunFor(2f);

		Play.Tap("WriteButton");
		Play.Tap("postButton", 2f);
		string wall = GameHost.Screen();

		Assert.Contains("label: WALL\n              detailLabel: 1", wall);
		Assert.Contains("\n                messageLabel: Good luck!", wall);
		// The cached profile of member 7 holds the single post, written under the member id "me".
		Assert.Equal("me", SocialManager.Instance.GetCachedProfile("7").WallPosts.Single().MemberId);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ThePlayerDonatesAShareOfAWinToAFriendChosenInTheGame()
	{
		// Seeding runs in the before callback, so the friend data is on the server before the
		// lobby's first requests.
		SocialTests.StartInTheLobby(null, AnnIsAFriend);
		Play.Tap("CasinoDeluxe", 5f);

		Play.Tap("DonateButton");
		string list = GameHost.Screen();
		// Picks the first plate in the donation list, which is member 7.
		Play.Tap("Plate1");
		GameHost.Execute("click SpinButton");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// The same two-line win as in the slot play tests, written per reel as four
		// space-separated symbols.
		string[] reels = "10 02 03 04,10 05 06 07,10 08 09 02,03 04 05 06,07 08 09 02".Split(',');
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, reels[reel].Split(' ')[row]);
		machine.Tally();
		World.RunFor(10f);

		Assert.Contains("playerNameLabel: Ann", list);
		Assert.Equal(26m, machine.finalCreditPayout);
		// 10,000 − 50 + 26 − 2 = 9,974: the bet, the win, and the 2 credits donated out of it.
		Assert.Equal(10000m - 50m + 26m - 2m, App.Player.credits);
		Assert.Contains(Server.Requests(), r => r.StartsWith("POST /api/social/donations {") && r.Contains("\"membership_id\":\"7\"") && r.Contains("\"amount\":\"2\""));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ConnectingFacebookGivesThePlayerTheirFacebookName()
	{
		// The token is cleared before the test and again in finally, so this login does not carry
		// into other tests.
		Facebook.Unity.AccessToken.CurrentAccessToken = null;
		try
		{
			SocialTests.StartInTheLobby();

			Play.Tap("ConnectButton");
			Play.Tap("ProfileButton", 2f);
			string header = GameHost.Screen();
			Play.Tap("ProfileHeader/avatarSlot");

			// The Facebook SDK's call log must show the login asking for the email and friends
			// permissions.
			Assert.Contains("LogInWithReadPermissions email,user_friends", Facebook.Unity.FB.Calls);
			Assert.Contains("nameLabel: Test P.", GameHost.Screen());
			Assert.Contains("PlayerNameLabel: Test P.", header);
			Assert.Equal("Test P.", Server.Get("/api/social/profile/1")["name"]);
			Assert.Empty(World.Errors);
		}
		finally
		{
			Facebook.Unity.AccessToken.CurrentAccessToken = null;
		}
	}

	[Fact]
	public void TheProfileButtonsBadgeCountsNewWallPostsFollowersAndDonations()
	{
		// Member 7's follow, one wall post and one uncollected donation are seeded before the
		// lobby loads, and the badge shows 3.
		SocialTests.StartInTheLobby(null, () =>
		{
			AnnIsAFriend();
			Server.Put("/api/social/wall_posts/1", Listed(new Dictionary<string, object> { { "poster", "7" }, { "message", "Hi" }, { "timestamp", 100 } }));
			Server.Put("/api/social/donations/1", Listed(new Dictionary<string, object> { { "donor", "7" }, { "uncollected", "500" } }));
		});

		Assert.Contains("ProfileButton: sprite button_profile\n      avatarSprite: sprite avatar_0\n      notificationLabel: 3", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// Ann's app (member 7) sends the server her profile, a follow, a post on the player's wall and a donation; the server
	// keeps them for the player's next start.
	[Fact]
	public void FollowersWallPostsAndDonationsSentToThePlayerAreThereAfterARestart()
	{
		string prefs = SocialTests.StartInTheLobby();
		// The app is closed first, so the posts below reach the server as if sent from another
		// app.
		GameHost.Execute("quit");
		var sent = new Dictionary<string, string>
		{
			{ "profile", "{\"user_id\":\"7\",\"name\":\"Ann\"}" },
			{ "follows", "{\"user_id\":\"7\",\"membership_id\":\"1\"}" },
			{ "wall_posts", "{\"user_id\":\"7\",\"membership_id\":\"1\",\"message\":\"Hi from Ann!\"}" },
			{ "donations", "{\"user_id\":\"7\",\"membership_id\":\"1\",\"amount\":\"500\"}" },
		};
		// Posts each raw JSON body straight to the server URL, and Wait blocks until each is
		// accepted, so all four are stored before the restart.
		using (var client = new System.Net.Http.HttpClient())
			foreach (KeyValuePair<string, string> request in sent)
				client.PostAsync(App.Configuration.appConfig.GetServerURL() + "/api/social/" + request.Key, new System.Net.Http.StringContent(request.Value)).Wait();
		SocialTests.StartInTheLobby(prefs);
		string lobby = GameHost.Screen();
		Play.Tap("ProfileButton", 2f);
		Play.Tap("WallTab");

		Assert.Contains("ProfileButton: sprite button_profile\n      avatarSprite: sprite avatar_0\n      notificationLabel: 3", lobby);
		Assert.Contains("messageLabel: Hi from Ann!", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// Ann (member 7) and Bob (member 8) are online.
	static void AnnAndBobAreOnline()
	{
		Server.Put("/api/social/profile/7", new Dictionary<string, object> { { "name", "Ann" }, { "level", 12 } });
		Server.Put("/api/social/profile/8", new Dictionary<string, object> { { "name", "Bob" } });
	}

	[Fact]
	public void TheOwnProfileLoadsAtTheStartSoFollowsAndWallPostsWorkFromTheLobby()
	{
		SocialTests.StartInTheLobby(null, AnnAndBobAreOnline);

		// Plate1 is the first member in the online list.
		Play.Tap("OnlinePlayersButton", 2f);
		Play.Tap("Plate1", 2f);
		Play.Tap("FollowButton");
		Play.Tap("WriteButton");
		Play.Tap("postButton", 2f);

		// The follow request names member 7 as the membership followed.
		Assert.Contains(Server.Requests(), r => r.StartsWith("POST /api/social/follows {") && r.Contains("\"membership_id\":\"7\""));
		Assert.Contains("PlayerNameLabel: Ann", GameHost.Screen());
		Assert.Contains("label: WALL\n              detailLabel: 1", GameHost.Screen());
		Assert.DoesNotContain("LOADING", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BlockingOneOfTwoOnlineMembersKeepsTheNameAndCountsTheOtherOnly()
	{
		SocialTests.StartInTheLobby(null, AnnAndBobAreOnline);

		Play.Tap("OnlinePlayersButton", 2f);
		Play.Tap("Plate1", 2f);
		// The settings switch blocks the member, and closing takes the player back before the list
		// is opened again.
		Play.Tap("ProfileHeader/settingsButton");
		Play.Tap("Switch");
		Play.Tap("CloseButton", 2f);
		Play.Tap("OnlinePlayersButton", 2f);

		// Only the other member remains, counted as 1 and listed first.
		Assert.Contains("countLabel: 1\n          indexLabel: 1.\n          playerNameLabel: Bob", GameHost.Screen());
		// Blocking leaves the player's own name unchanged on screen and on the server.
		Assert.Contains("PlayerNameLabel: Player\n", GameHost.Screen());
		Assert.Equal("Player", Server.Get("/api/social/profile/1")["name"]);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheEditButtonOpensTheEditCardAndItsCloseButtonClosesIt()
	{
		SocialTests.StartInTheLobby();

		Play.Tap("ProfileButton", 2f);
		Play.Tap("ProfileHeader/editButton");
		string card = GameHost.Screen();
		// The close button is addressed under the cloned edit card's object name.
		Play.Tap("EditPlayerProfile(Clone)/closeButton");

		Assert.Contains("nameLabel: Player\n            avatarSprite: sprite avatar_0\n          changeAvatarButton", card);
		Assert.DoesNotContain("changeAvatarButton", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheCollectButtonPaysTheReceivedDonationsAndClearsTheBadge()
	{
		SocialTests.StartInTheLobby(null, () => Server.Put("/api/social/donations/1", Listed(new Dictionary<string, object> { { "donor", "7" }, { "uncollected", "500" } })));
		string lobby = GameHost.Screen();
		decimal credits = App.Player.credits;

		Play.Tap("ProfileButton", 2f);
		// Collecting pays the 500 in, and back returns to the lobby to read the credits.
		Play.Tap("CollectButton", 2f);
		Play.Tap("backButton");

		Assert.Contains("avatarSprite: sprite avatar_0\n      notificationLabel: 1", lobby);
		// Formatted with "#,##0" to match the credits label's thousands separators.
		Assert.Contains("CreditsLabel: " + (credits + 500m).ToString("#,##0"), GameHost.Screen());
		// Collecting sends a DELETE for the donations, and the badge disappears.
		Assert.Contains(Server.Requests(), r => r.StartsWith("DELETE /api/social/donations"));
		Assert.DoesNotContain("notificationLabel", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheLobbysProfileButtonShowsTheAvatarAgainAfterAMachine()
	{
		SocialTests.StartInTheLobby();

		Play.Tap("CasinoDeluxe", 5f);
		// Leaving the machine must restore the avatar on the lobby's profile button.
		Play.Tap("BackButton", 5f);

		Assert.Contains("ProfileButton: sprite button_profile\n      avatarSprite: sprite avatar_0", GameHost.Screen());
	}

	// New activity: wall posts newer than the newest seen at the last fetch, and followers beyond the count seen then.
	[Theory]
	[InlineData("", 0, 0, 0, 0)]
	[InlineData("5,9", 6, 0, 0, 1)]
	[InlineData("5", 5, 0, 0, 0)]
	[InlineData("", 0, 3, 1, 2)]
	[InlineData("", 0, 1, 3, 0)]
	[InlineData("7,8", 0, 2, 0, 4)]
	public void NewActivityCountsUnseenWallPostsAndFollowers(string posts, int lastSeenPost, int followers, int seenFollowers, int expected)
	{
		Play.Start();
		// The stored newest seen post timestamp and follower count are the baseline that new
		// activity is measured against.
		PlayerPrefs.SetInt("profile_stats_last_wall_post", lastSeenPost);
		PlayerPrefs.SetInt("profile_stats_followers", seenFollowers);
		var answer = new Dictionary<string, object>
		{
			{ "success", true },
			{ "membership", new Dictionary<string, object> { { "m_id", "1" }, { "me", true } } },
			{ "related_memberships", Enumerable.Range(10, 3).Select(id => (object)new Dictionary<string, object> { { "m_id", id.ToString() } }).ToList() },
			{ "followers", Enumerable.Range(10, followers).Select(id => (object)id.ToString()).ToList() },
			{ "wall_posts", posts.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(t => (object)new Dictionary<string, object> { { "poster", "10" }, { "timestamp", int.Parse(t) } }).ToList() },
		};

		// A GET profile request for "me", answered with the built dictionary, is what updates the
		// stats.
		SocialManager.Instance.ProcessRequest(new SocialRequest(App.Player, "/api/social/", SocialAction.GET, SocialObject.profile) { MemberId = "me" }, answer);

		// Worked cases: posts 5 and 9 with 6 seen give 1; 3 followers with 1 seen give 2; 1 with 3
		// seen gives 0, not −1; posts 7 and 8 plus 2 new followers give 4.
		Assert.Equal(expected, SocialManager.stats.NewActivity);
	}
}
