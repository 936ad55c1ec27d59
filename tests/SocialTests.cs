/*
 * Covers the profile screen's main flows against the local game server: opening the own profile,
 * the popup when the server is down, following, blocking and writing on another member's wall.
 * StartInTheLobby, also used by SocialMoreTests, starts play, runs optional setup before time
 * advances, and hides the bonus wheel window. The theories check SocialRequest's signing and field
 * lists, and PlayerProfile's relation cache, without running the game.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SocialTests
{
	/// <summary>
	/// Returns the prefs folder from Play.Start, so that callers can restart into the same saved
	/// state.
	/// </summary>
	internal static string StartInTheLobby(string prefs = null, System.Action before = null)
	{
		prefs = Play.Start(prefs);
		// Runs before any time passes, so seeding or stopping the server takes effect before the
		// lobby's first requests.
		before?.Invoke();
		World.RunFor(3f);
		// Hides the bonus wheel window after three seconds, then lets one more second run.
		NGUITools.SetActive(Object.FindObjectOfType<BonusWheelWindow>().gameObject, false);
		World.RunFor(1f);
		return prefs;
	}

	[Fact]
	public void TheLobbysProfileButtonOpensThePlayersOwnProfileFromTheServerAndBackClosesIt()
	{
		StartInTheLobby();

		Play.Tap("ProfileButton");
		World.RunFor(1f);
		string shown = GameHost.Screen();

		// The request body starts with user_id 1 and membership_id "me".
		Assert.Contains("POST /api/social/profile {\"user_id\":\"1\",\"membership_id\":\"me\"", string.Join("\n", Server.Requests()));
		Assert.True(UIPlayerProfileHandler.Instance.currentProfile.me);
		Assert.Contains("LevelLabel: 1", shown);
		Assert.Contains("background: sprite PurpleButton\n              label: PROFILE", shown);
		Assert.DoesNotContain("LOADING", shown);
		Play.Tap("backButton");
		Assert.DoesNotContain("label: PROFILE", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void WithTheServerDownTheProfileButtonShowsTheNoConnectionPopup()
	{
		// Server.Stop runs as the before step, so the server is down from the lobby's start.
		StartInTheLobby(null, Server.Stop);

		Play.Tap("ProfileButton");
		World.RunFor(2f);

		Assert.Contains("messageLabel: No Internet Connection", GameHost.Screen());
		// No profile is set when the request fails.
		Assert.Null(UIPlayerProfileHandler.Instance.currentProfile);
	}

	[Fact]
	public void AnotherPlayersProfileShowsTheirNameAndTheFollowButtonFollowsAndUnfollows()
	{
		OpenAnnsProfile();
		string shown = GameHost.Screen();
		Play.Tap("FollowButton");
		World.RunFor(1f);
		string followed = GameHost.Screen();
		Play.Tap("FollowingButton");
		World.RunFor(1f);

		Assert.Contains("PlayerNameLabel: Ann", shown);
		Assert.Contains("LevelLabel: 12", shown);
		Assert.Contains("FollowButton: sprite button_follow", shown);
		Assert.Contains("FollowingButton: sprite button_following", followed);
		Assert.DoesNotContain("FollowButton: sprite", followed);
		// The follow sends a POST and the unfollow a DELETE, in that order.
		Assert.Equal(new[] { "POST", "DELETE" }, SocialRequests("follows"));
		Assert.Contains("FollowButton: sprite button_follow", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	static void OpenAnnsProfile()
	{
		StartInTheLobby();
		Server.Put("/api/social/profile/7", new Dictionary<string, object> { { "name", "Ann" }, { "level", 12 } });
		Play.Tap("ProfileButton");
		UIPlayerProfileHandler.ShowPlayerProfile("7");
		World.RunFor(2f);
	}

	static string[] SocialRequests(string socialObject)
	{
		// Keeps the HTTP method, the first word of each recorded request whose text holds the
		// object's path.
		return Server.Requests().Where(r => r.Contains("/api/social/" + socialObject)).Select(r => r.Split(' ')[0]).ToArray();
	}

	[Fact]
	public void ThePlayerBlocksAnotherPlayerFromTheirProfileAndUnblocksThemFromTheBlockedList()
	{
		OpenAnnsProfile();

		Play.Tap("ProfileHeader/settingsButton");
		string popup = GameHost.Screen();
		Play.Tap("Switch");
		Play.Tap("CloseButton");
		World.RunFor(1f);
		// Read after the popup closes, once the block request has had a second.
		bool blocked = SocialManager.Instance.IsBlockedPlayer("7");
		Play.Tap("ProfileHeader/settingsButton");
		string list = GameHost.Screen();
		// Tapping the member's plate in the blocked list unblocks them.
		Play.Tap("Plate1");
		World.RunFor(1f);

		Assert.Contains("PlayerNameLabel: Ann\n          Switch: sprite switch_block\n            Button: sprite switch_knob\n          OffText: NOT BLOCKED", popup);
		Assert.True(blocked);
		Assert.Contains("playerNameLabel: Ann", list);
		Assert.False(SocialManager.Instance.IsBlockedPlayer("7"));
		Assert.Equal(new[] { "POST", "DELETE" }, SocialRequests("blocks"));
		Assert.Contains("emptyLabel: NO BLOCKED PLAYERS", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ThePlayerWritesOnAnotherPlayersWall()
	{
		OpenAnnsProfile();

		Play.Tap("WriteButton");
		string popup = GameHost.Screen();
		Play.Tap("postButton");
		World.RunFor(1f);

		Assert.Contains("playerNameLabel: Ann\n          messageLabel: Good luck!", popup);
		Assert.Contains(Server.Requests(), r => r.StartsWith("POST /api/social/wall_posts {") && r.Contains("\"membership_id\":\"7\"") && r.Contains("\"message\":\"Good luck!\""));
		Assert.DoesNotContain("postButton", GameHost.Screen());
		Assert.Empty(World.Errors);
	}

	// SocialRequest's hsh: the MD5 (lowercase hex) of its parameter values in key order, leaving out "fields" and "hsh";
	// online requests and the profile's creation are not signed.
	[Theory]
	[InlineData(SocialAction.GET, SocialObject.profile, "7", null, "2e65f2f2fdaf6c699b223c61b1b5ab89")]
	[InlineData(SocialAction.UPDATE, SocialObject.follows, "me", null, "58f7ef0e6d686187cda75988f7f77b25")]
	[InlineData(SocialAction.UPDATE, SocialObject.wall_posts, "7", "hi", "cedbdf5599a183b5afd4c8b61429dbe5")]
	[InlineData(SocialAction.CREATE, SocialObject.profile, "me", null, null)]
	[InlineData(SocialAction.GET, SocialObject.online, "me", null, null)]
	public void ASocialRequestIsSignedWithTheMd5OfItsParameterValuesInKeyOrder(SocialAction action, SocialObject what, string member, string message, string hsh)
	{
		var request = new SocialRequest(new Player { id = "1" }, "http://127.0.0.1/api/social/", action, what) { MemberId = member };
		// Parameters are set only when there is a message; otherwise they are left null.
		request.RequestParams = message == null ? null : new Dictionary<string, object> { { "message", message } };
		// The fields parameter is built before serializing, and signing leaves it out.
		request.BuildFieldsParam(true);
		request.Serialize(action == SocialAction.GET ? 4 : message == null ? 2 : 3);

		// The unsigned cases expect HashParameter to stay null.
		Assert.Equal(hsh, request.HashParameter);
	}

	// A profile request asks for the member's social fields, and for the player's own also the blocked and blockers lists.
	[Theory]
	[InlineData("me", true, "followers,following,wall_posts,donations,blocked,blockers")]
	[InlineData("7", true, "followers,following,wall_posts,donations")]
	[InlineData("me", false, "")]
	public void AProfileRequestAsksForTheFieldsTheProfileShows(string member, bool socialEnabled, string fields)
	{
		var request = new SocialRequest(new Player { id = "1" }, "http://127.0.0.1/api/social/", SocialAction.GET, SocialObject.profile) { MemberId = member };
		// Parameters start null, so the fields list is the only entry present.
		request.RequestParams = null;
		request.BuildFieldsParam(socialEnabled);

		// With social features off the list is empty and joins to "".
		Assert.Equal(fields, string.Join(",", (List<string>)request.RequestParams["fields"]));
	}

	// The relations cache: one member's follows and blocks as the profile's owner sees them.
	[Theory]
	[InlineData(false, false, false, "Other", true)]
	[InlineData(true, false, false, "following", true)]
	[InlineData(false, true, false, "follower", true)]
	[InlineData(true, true, false, "friends", true)]
	[InlineData(true, true, true, "friends", false)]
	public void TheRelationsCacheNamesWhatAMemberIsToThePlayer(bool iFollow, bool followsMe, bool blocked, string relation, bool visible)
	{
		var me = new PlayerProfile("me");
		// Each flag is set on its own, so the relation is worked out from the combination.
		me.SetFollowing("7", iFollow);
		me.SetIsFollowingMe("7", followsMe);
		me.SetBlocked("7", blocked);

		// Neither flag gives Other, one side gives following or follower, both give friends; a
		// block leaves the name unchanged.
		Assert.Equal(relation, me.GetRelation("7"));
		Assert.Equal(iFollow && followsMe, me.IsFriend("7"));
		// Only the blocked member is hidden; a member never set, such as 8, counts as Other.
		Assert.Equal(visible, me.IsVisible("7"));
		Assert.Equal("Other", me.GetRelation("8"));
	}
}
