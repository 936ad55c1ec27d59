/*
 * Keeps a client-side cache of social members and profiles keyed by member id, with the local
 * player stored under the key "me", and exchanges social data with the server through
 * SocialRequest objects. Public actions such as following, blocking, wall posts, donations and
 * profile fetches may first change the cached profiles, then go through NewSocialRequest, which
 * throttles duplicates, attaches a serializer counter and executes the request. ProcessRequest
 * receives the responses. It dispatches on the request's social object and action to merge
 * membership, blocks, follows, recruits, wall posts and donors into cached profiles, and it stores
 * server time and the serializer counter in shared state. Results, failures included, are posted
 * through NotificationCenter under a name chosen per social object. Getters that return null have
 * only queued a request, and the data arrives later with that notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class SocialManager : MonoSingletonSelfGenerating<SocialManager>, IFeature
{
	/// <summary>
	/// Set from the "count" value of an online response, or from the list length when that value is
	/// absent, and lowered when new block data hides listed players.
	/// </summary>
	public int OnlineMembersCount { get; private set; }

	public const float TimeBetweenUpdateProfile = 5f;
	/// <summary>
	/// Key in a response holding the next serializer counter value.
	/// </summary>
	public const string SerializerKey = "ser";
	public const string ServerTimeKey = "srv_time";
	public bool forceRestoreFromServer { get; set; }

	private const string SocialUrl = "/api/social/";
	/// <summary>
	/// Counter for serialized requests. It is pre-incremented for each one and overwritten by the
	/// server's "ser" value, so after a response carrying ser=7 the next serialized request uses 8.
	/// </summary>
	private int serializerRequest;
	/// <summary>
	/// Every executed request is kept here so AllowRequest can detect pending or recent duplicates.
	/// Within this class, only ClearData empties it.
	/// </summary>
	private List<SocialRequest> requests = new List<SocialRequest>();
	/// <summary>
	/// Entries start as plain PlayerMember and are replaced by PlayerProfile objects when a full
	/// profile arrives. The local player's entry is stored under "me".
	/// </summary>
	private Dictionary<string, PlayerMember> members = new Dictionary<string, PlayerMember>();

	/// <summary>
	/// Cached result of the online query. OnlinePlayer serves it for five minutes after
	/// lastUpdateOnlinePlayers.
	/// </summary>
	private List<PlayerMember> onlinePlayers;
	private DateTime lastUpdateOnlinePlayers;
	private static DonationsManager _donations;
	private static NewPlayerGiftsManager _newPlayerGifts;

	private const int TimeBetweenRequests = 15;
	public const string OnProfileResponse = "OnProfileResponse";
	public const string OnFollowsResponse = "OnFollowsResponse";
	public const string OnWallPostResponse = "OnWallPostResponse";
	public const string OnBlockedResponse = "OnBlockedResponse";
	public const string OnOnlineResponse = "OnOnlineResponse";
	public const string OnDonationsResponse = "OnDonationsResponse";
	public const string OnNewPlayerGiftsResponse = "OnNewPlayerGiftsResponse";

	public const string A_FriendsCount = "FriendsCount";

	/// <summary>
	/// PlayerPrefs flag. While it exists, GetPlayerProfile sends UPDATE for "me" instead of CREATE.
	/// </summary>
	private const string KEY_PROFILE_CONNECTED = "PP_PROFILE_CONNECTED";

	/// <summary>
	/// Offset between server clock and local UTC clock, shared by all readers of serverTime.
	/// </summary>
	private static TimeSpan _serverTimeDiff;

	public static DonationsManager Donations {
		get {
			if (_donations != null) {
				return _donations;
			}
			// Created on first access as a component on the SocialManager singleton's GameObject,
			// then reused.
			_donations = MonoSingletonSelfGenerating<SocialManager>.Instance.gameObject.AddComponent<DonationsManager>();
			return _donations;
		}
	}


	public static NewPlayerGiftsManager NewPlayerGifts
	{
		get
		{
			if (_newPlayerGifts != null)
			{
				return _newPlayerGifts;
			}
			_newPlayerGifts = MonoSingletonSelfGenerating<SocialManager>.Instance.gameObject.AddComponent<NewPlayerGiftsManager>();
			return _newPlayerGifts;
		}
	}

	public static DateTime serverTime {
		// Example: if the server reported 12:00:10 when the local clock read 12:00:00, the stored
		// offset is +10 s and every later read adds those 10 s.
		get { return DateTime.UtcNow.Add(_serverTimeDiff); }
		// Only the difference is stored, so the value keeps advancing with the local clock.
		private set { _serverTimeDiff = value - DateTime.UtcNow; }
	}

	// when new data is imported from the server, the profile connection flag is cleared so that the profile gets created again
	void OnServerImportResponded()
	{
		PlayerPrefs.DeleteKey(KEY_PROFILE_CONNECTED);
		// Without the flag, the next GetPlayerProfile("me") sees no key and sends CREATE.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Static, so the stats persist across any SocialManager instance.
	/// </summary>
	private static ProfileStats _stats = new ProfileStats();
	public static ProfileStats stats {
		get { return _stats; }
	}

	public bool IsAvailable {
		get { return App.Configuration.gameConfig.socialEnabled; }
	}

	/// <summary>
	/// True only when the social feature is enabled in config and the caller also passes true.
	/// </summary>
	public bool SocialEnabled(bool desiredValue = true) {
		return IsAvailable && desiredValue;
	}

	/// <summary>
	/// Order matters: serializer number, then field list, then the throttle check, then the
	/// reachability check. A request rejected by the throttle is dropped without any notification.
	/// </summary>
	public void NewSocialRequest (SocialAction action, SocialObject sobject, string memberId = "me", Dictionary<string, object> requestParams = null) {
		Player player = App.Player;
		// Without a player id nothing is sent and nothing is posted, so listeners get no response.
		if (string.IsNullOrEmpty(player.id.Trim())) {
			return;
		}

		SocialRequest socialRequest = new SocialRequest (player, SocialUrl, action, sobject);
		socialRequest.MemberId = memberId;
		socialRequest.RequestParams = requestParams;

		AddSerializerParams (socialRequest);
			
		socialRequest.BuildFieldsParam (IsAvailable);
			
		if (!AllowRequest (socialRequest)) {
			return;
		}

		// An unreachable API produces an immediate NoReachable notification. The request is not
		// stored, so it does not count toward throttling.
		if (App.ApiRequester == null || !App.ApiRequester.Reachable()) {
			SendResponseNotification(socialRequest, false, SRequestStatus.NoReachable);
			return;
		}

		// Stored before Execute so a repeat call made while this one is pending is rejected by
		// AllowRequest.
		requests.Add(socialRequest);
		socialRequest.Execute ();
	}

	/// <summary>
	/// A request matching an earlier one on action, object and member id is rejected while that one
	/// is pending, or if it succeeded less than 15 seconds earlier. Example: a successful GET
	/// profile for "42" at syncTime 0 blocks another at 10 s but allows one at 20 s. Earlier failed
	/// requests never block.
	/// </summary>
	private bool AllowRequest (SocialRequest socialRequest) {
		if (socialRequest.AlwaysAllowed()) {
			return true;
		}

		if (!socialRequest.SocialAllowed(IsAvailable)) {
			return false;
		}

		foreach (SocialRequest r in requests) {
			if (r.action == socialRequest.action && r.socialObject == socialRequest.socialObject && r.MemberId == socialRequest.MemberId) {
				// Difference between this request's syncTime and the earlier request's syncTime.
				TimeSpan time_diff = socialRequest.syncTime - r.syncTime;
				if (r.pending) {
					return false;
				} else if (r.success && time_diff.TotalSeconds < TimeBetweenRequests) {
					return false;
				}
			}
		}

		return true;
	}

	private void AddSerializerParams (SocialRequest request) {
		if (!request.ShouldSerializeRequest()) {
			return;
		}

		// Pre-increment, so the first serialized request after startup gets 1 unless a response
		// has already set the counter.
		request.Serialize (++serializerRequest);
	}

	private void SendResponseNotification(SocialRequest socialRequest, bool success, SRequestStatus status) {
		// Listeners receive "success", "status" and the original request object in the user info.
		NotificationCenter.DefaultCenter.PostNotification(this, GetNotification(socialRequest.socialObject), new Hashtable {
			{"success", success},
			{"status", status},
			{"request", socialRequest}
		});
	}

	public void ProcessRequest(SocialRequest socialRequest, Dictionary<string, object> responseData) {
		// A null response or one without a "success" key is reported as NoReachable, the same as a
		// network failure.
		if (responseData == null || !responseData.ContainsKey("success")) {
			SendResponseNotification(socialRequest, false, SRequestStatus.NoReachable);
			return;
		}

		// An explicit failure leaves all cached data untouched.
		if (!(bool)responseData ["success"]) {
			SendResponseNotification(socialRequest, false, SRequestStatus.InvalidRequest);
			return;
		}

		// The online and new_player_gifts branches skip the server time and serializer updates
		// further down, because those updates sit inside the final else.
		if (socialRequest.socialObject == SocialObject.online) {
			if (responseData.ContainsKey("online")) {
				onlinePlayers = ProcessMemberList<PlayerMember>((List<object>)responseData["online"]);
				// The cast requires "count" to hold a boxed int.
				OnlineMembersCount = responseData.ContainsKey("count") ? (int)responseData["count"] : onlinePlayers.Count;
				lastUpdateOnlinePlayers = DateTime.UtcNow;
			}
			
		} else if (socialRequest.socialObject == SocialObject.new_player_gifts) {

			// used to update the player list of gift members returned in the API.
			UpdateNewPlayerGiftMembers(responseData);

		} else {

			// A GET or CREATE for any other object refreshes the profile of the request's MemberId
			// and marks the profile as connected.
			if (socialRequest.action == SocialAction.GET || socialRequest.action == SocialAction.CREATE) {
				UpdatePlayerProfile(socialRequest, responseData);
				// Only the key's presence is checked in this class. The stored value 2 is not read
				// here.
				PlayerPrefs.SetInt(KEY_PROFILE_CONNECTED, 2);
			}
			else {
				switch (socialRequest.socialObject)
				{
					case SocialObject.follows:
						{
							UpdatePlayerFollowers (socialRequest.MemberId, socialRequest.action);
						}
						break;

					case SocialObject.profile:
						{
							// UPDATE and DELETE responses for the profile always merge into the
							// local profile. The same request object is passed to listeners, so
							// they see "me" here.
							socialRequest.MemberId = "me";
							UpdatePlayerProfile(socialRequest, responseData);
						}
						break;

					case SocialObject.blocks:
						{
							// For blocks, MemberId held the blocked member. After this line, the
							// notification's request carries "me" instead.
							socialRequest.MemberId = "me";
							UpdatePlayerProfile(socialRequest, responseData);
							
							// Every cached full profile becomes stale, so the next
							// GetPlayerProfile call for any of them re-fetches with the new block
							// state.
							foreach (KeyValuePair<string,PlayerMember> item in members) {
								if (item.Value is PlayerProfile) {
									((PlayerProfile)item.Value).needToUpdate = true;
								}
							}
						}
						break;

					case SocialObject.wall_posts:
						{
							// Wall post changes are not merged. The profile is only flagged so it
							// is fetched again.
							PlayerProfile profile = GetCachedProfile(socialRequest.MemberId);
							if (profile != null) {
								profile.needToUpdate = true;
							}
						}
						break;
				}
			}

			// setting global properties from profile
			if (responseData.ContainsKey(ServerTimeKey)) {
				// The value goes through ToString and int.Parse, then JsonDictionary.ConvertToUTC,
				// before it sets the clock offset.
				serverTime = JsonDictionary.ConvertToUTC(int.Parse(responseData[ServerTimeKey].ToString()));
			}
			if (responseData.ContainsKey(SerializerKey)) {
				serializerRequest = (int)responseData[SerializerKey];
			}
		}
		// Also sent for an online response that lacked the "online" key.
		SendResponseNotification(socialRequest, true, SRequestStatus.Success);
	}

	/// <summary>
	/// Skips null entries and the local player's own entry. Known ids are reloaded in place, so
	/// existing objects, including PlayerProfile instances, keep their identity.
	/// </summary>
	private void CachePlayerMembers<T>(List<object> memberDictionaries) where T : PlayerMember, new() {
		foreach (object d in memberDictionaries) {
			if (d == null) {
				continue;
			}

			T item = new T();
			item.LoadData((Dictionary<string, object>)d);
			
			if (item.me) {
				continue;
			}
			
			if (!members.ContainsKey (item.MemberId)) {
				members [item.MemberId] = item;

			} else {
				members [item.MemberId].LoadData((Dictionary<string, object>) d);
			}
		}
	}
	
	/// <summary>
	/// Membership is loaded first because UpdateFromServer reads name, location, avatar and fbid
	/// from it. Related memberships are cached before ProcessFollows, which indexes members by
	/// followed id.
	/// </summary>
	private void UpdatePlayerProfile (SocialRequest socialRequest, Dictionary<string, object> responseData) {
		
		string memberId = socialRequest.MemberId;
		
		PlayerProfile profile;
		if (members.ContainsKey(memberId)) {
			// A plain cached member is replaced by a PlayerProfile built from it.
			profile = members [memberId] is PlayerProfile ? members [memberId] as PlayerProfile : new PlayerProfile(members [memberId]);
			members [memberId] = profile;
			
		} else {
			profile = new PlayerProfile (memberId);
			members [memberId] = profile;
			
		}
		
		ProcessMembership (profile, responseData);
		ProcessObjectionables (responseData);
		
		// Server values are copied into local player properties only when the local profile was
		// just created.
		if (socialRequest.action == SocialAction.CREATE && profile.me) {
			UpdateFromServer ();
		}
		
		ProcessRelatedMemberships (responseData);
		ProcessBlocks (profile, responseData);
		ProcessFollows (profile, responseData);
		ProcessRecruits (profile, responseData);
		
		if (responseData.ContainsKey ("wall_posts"))
			profile.WallPosts = ProcessMemberList<WallPost>((List<object>)responseData["wall_posts"]);
		
		ProcessDonors (profile, responseData);

		// For the local player, local stats and properties are applied last, so they override the
		// numbers just loaded.
		if (profile.me) {
			_stats.UpdatePlayerStats ();
			LoadLocalPlayerProperties ();
		}

		// The profile stays stale only when it ended up with an empty MemberId.
		profile.needToUpdate = string.IsNullOrEmpty (profile.MemberId);
	}


	private void UpdateNewPlayerGiftMembers (Dictionary<string, object> data)
	{
		// The "me" entry must already be cached.
		PlayerProfile profile = members ["me"] as PlayerProfile;
		
		if (profile == null) {
			return;
		}

		if (!data.ContainsKey("rewardable_players"))
		{
			return;
		}

		// Run first so that every rewardable id can be resolved through members in the lookup
		// below.
		ProcessRelatedMemberships (data);

		IEnumerable<string> playerIds = ((List<object>)data["rewardable_players"]).Select(rawId => rawId.ToString());
		// ToList evaluates the lookups immediately. An id missing from members throws here.
		NewPlayerGifts.PlayersToGift = playerIds.Select(playerId => members[playerId]).ToList();


	}

	/// <summary>
	/// Recruits are added on top of existing ones and never cleared here.
	/// </summary>
	private void ProcessRecruits (PlayerProfile profile, Dictionary<string,object> responseData)
	{
		if (responseData.ContainsKey ("recruits")) {
			List <object> recruits = (List<object>)responseData ["recruits"];
			foreach (object recruit in recruits) {
				profile.SetMyRecruit (recruit.ToString (), true);
			}
		}
	}

	private void ProcessMembership (PlayerProfile profile, Dictionary<string,object> data) {
		if (!data.ContainsKey ("membership")) {
			return;
		}
		
		profile.LoadData (data ["membership"] as Dictionary<string, object>);
		// This timestamp starts the five-minute cache window in GetPlayerProfile. Responses
		// without "membership" do not refresh it.
		profile.LastUpdate = DateTime.UtcNow;
	}
	
	/// <summary>
	/// Names or locations returned by the server overwrite the local player's properties. State is
	/// saved only if at least one of them changed.
	/// </summary>
	private void ProcessObjectionables (Dictionary<string,object> data) {
		if (!data.ContainsKey ("objectionables")) {
			return;
		}
		
		Dictionary<string, object> objectionablesResponse = data ["objectionables"] as Dictionary<string, object>;
		bool saveState = false;
		
		if (objectionablesResponse.ContainsKey ("name")) {
			App.Player.Properties.profile_name = (string)objectionablesResponse ["name"];
			saveState = true;
		}
		
		if (objectionablesResponse.ContainsKey ("location")) {
			App.Player.Properties.profile_location = (string)objectionablesResponse ["location"];
			saveState = true;
		}

		if (saveState) {
			App.Player.SaveState ();
		}
	}
	
	private void ProcessRelatedMemberships (Dictionary<string,object> data) {
		if (!data.ContainsKey ("related_memberships")) {
			return;
		}
		
		CachePlayerMembers<PlayerMember> ((List<object>)data ["related_memberships"]);
	}
	
	/// <summary>
	/// For another member's profile, only its "blockers" list is used, added to the local profile.
	/// For the local profile, the blocked and blocker lists are replaced wholesale.
	/// </summary>
	private void ProcessBlocks (PlayerProfile profile, Dictionary<string, object> data) {
		if (!profile.me) {
			if (data.ContainsKey ("blockers")) {
				AppendBlockers (data);
			}
			return;
		}
		
		if (data.ContainsKey ("blocked")) {
			profile.ClearBlocks ();
			foreach (object blocked in (List<object>)data["blocked"]) {
				profile.SetBlocked (blocked.ToString (), true);
			}
		}
		
		if (data.ContainsKey ("blockers")) {
			profile.ClearBlockingMe ();
			AppendBlockers (data);
		}

		if (onlinePlayers == null) {
			return;
		}

		// Example: 20 players are listed and 3 become hidden, so OnlineMembersCount drops by 3
		// even when it came from the server's "count".
		int listed = onlinePlayers.Count;
		onlinePlayers = onlinePlayers.Where(onlinePlayer => profile.IsVisible(onlinePlayer.MemberId)).ToList();
		OnlineMembersCount -= listed - onlinePlayers.Count;
	}
	
	/// <summary>
	/// Adds blockers to the local profile without clearing earlier ones. members must already hold
	/// "me".
	/// </summary>
	void AppendBlockers (Dictionary<string,object> data) {
		PlayerProfile profile = members ["me"] as PlayerProfile;
		
		if (profile == null) {
			return;
		}
		
		foreach (object blocker in (List<object>)data["blockers"]) {
			profile.SetIsBlockingMe (blocker.ToString (), true);
		}
	}
	
	private void ProcessFollows (PlayerProfile profile, Dictionary<string,object> data) {
		if (data.ContainsKey ("followers")) {
			profile.ClearFollowers ();

			List <object> followers = (List<object>)data ["followers"];
			// Reverse mutates the response's own list before the ids are applied in that order.
			followers.Reverse ();
			foreach (object follower in followers) {
				profile.SetIsFollowingMe (follower.ToString (), true);
			}
		}
		
		if (data.ContainsKey ("following")) {
			// Each "following" entry is a dictionary carrying the followed id under "following"
			// and gifted VIP points under "vip_points_gifted".
			profile.ClearFollowing ();

			List <object> following = (List<object>)data ["following"];
			following.Reverse ();
			foreach (object follow in following) {
				JsonDictionary followed = new JsonDictionary ((IDictionary)(follow as Dictionary<string, object>));
				string followingId = followed.getString ("following", string.Empty);

				profile.SetFollowing (followingId, true);
				VipHandler.Instance.SetVipPointsRewarded (followingId, followed.getInt ("vip_points_gifted", 0));
				// The followed member must already be in members, normally cached from
				// related_memberships earlier in UpdatePlayerProfile.
				members [followingId].vipPointsRewarded = VipHandler.Instance.GetVipPointsRewarded (followingId);
			}
		}
	}
	
	private void ProcessDonors (PlayerProfile profile, Dictionary<string,object> data) {

		if (data.ContainsKey ("lifetime_donors")) {
			profile.LifeTimeDonors = ProcessMemberList<Donor> ((List<object>)data ["lifetime_donors"]);
		}

		if (data.ContainsKey ("monthly_donors")) {
			profile.MonthlyDonors = ProcessMemberList<Donor> ((List<object>)data ["monthly_donors"]);
		}

		// donations received
		if (data.ContainsKey("monthly") && data["monthly"] != null)
		{
			// Parsed from the string form with the current culture's number format.
			profile.monthlyDonationReceivedByPlayer = Decimal.Parse(data["monthly"].ToString());
		}
		if (data.ContainsKey("total_received_donations") && data["total_received_donations"] != null)
		{
			profile.lifetimeDonationReceivedByPlayer = Decimal.Parse(data["total_received_donations"].ToString());
		}

		// Uncollected donations apply only to the local player and are handed to the
		// DonationsManager.
		if (profile.me && data.ContainsKey ("uncollected_donations")) {
			Donations.AddUncollectedDonations (
				ProcessMemberList<Donor>((List<object>)data ["uncollected_donations"])
				);
		}

	}

	public List<T> GetProcessedMemberList<T> (List<object> memberDataList) where T : PlayerMember, new () {
		return ProcessMemberList<T>(memberDataList);
	}

	/// <summary>
	/// Builds fresh objects without touching the members cache. The local player's entry takes
	/// local name, avatar and fbid. Entries with an empty id or hidden by block state are dropped.
	/// </summary>
	private List<T> ProcessMemberList<T>(List<object> memberDataList) where T : PlayerMember, new() {
		List<T> processedList = new List<T>();
		
		foreach (object p in memberDataList) {
			if (p == null) {
				continue;
			}
			
			T member = new T();
			member.LoadData((Dictionary<string, object>)p);
			
			// overriding with local properties
			if (member.me) {
				SetPlayerProperties (member);
			}
			
			if (string.IsNullOrEmpty(member.MemberId) || !IsVisiblePlayer(member.MemberId)) {
				continue;
			}

			processedList.Add(member);
		}
		
		return processedList;
	}
	
	private void UpdateFromServer () {
		PlayerProfile profile = members ["me"] as PlayerProfile;
		
		// A server profile named exactly "Player" leaves the local properties untouched.
		if (profile.name == "Player") {
			return;
		}
		
		App.Player.Properties.profile_name = profile.name;
		App.Player.Properties.profile_location = profile.Location;
		App.Player.Properties.profile_avatar_id = profile.Avatar;
		App.Player.Properties.offline_fb_id = profile.fbid;

		App.Player.SaveState ();
	}
	
	private void LoadLocalPlayerProperties () {
		if (!members.ContainsKey ("me")) {
			return;
		}
		
		PlayerProfile profile = members ["me"] as PlayerProfile;
		
		if (profile == null) {
			Debug.LogError ("Trying to load local properties of PlayerMember instead of PlayerProfile");
			return;
		}
		
		// Biggest win and best balance keep the larger of the server and local values. The
		// remaining stats always come from the local player.
		profile.biggestWin = Math.Max (profile.biggestWin, App.Player.Properties.biggest_win);
		profile.bestBalance = Math.Max (profile.bestBalance, App.Player.Properties.best_balance);
		profile.vipPoints = App.Player.VipPonts;
		profile.currentBalance = App.Player.credits;
		profile.experience = App.Player.experience;
		profile.level = App.Player.level;

		members ["me"] = profile;
	}
	
	/// <summary>
	/// UPDATE adds and DELETE removes the followed id. Any action refreshes stats and flags the
	/// local profile stale.
	/// </summary>
	private void UpdatePlayerFollowers (string memberId, SocialAction action) {
		
		if (!members.ContainsKey ("me")) {
			return;
		}
		
		PlayerProfile profile = members ["me"] as PlayerProfile;
		
		if (profile == null) {
			Debug.LogError ("Trying to load local properties of PlayerMember instead of PlayerProfile");
			return;
		}
		
		if (action == SocialAction.UPDATE)
			profile.SetFollowing (memberId, true);
		
		if (action == SocialAction.DELETE)
			profile.SetFollowing (memberId, false);
		
		_stats.UpdatePlayerStats ();
		
		profile.needToUpdate = true;
	}

	public PlayerMember GetCachedMember (string memberId, bool throwException = true) {
		// A null or empty id means the local player. A missing id throws unless throwException is
		// false.
		memberId = string.IsNullOrEmpty (memberId) ? "me" : memberId;

		if (!members.ContainsKey (memberId)) {
			if (throwException) {
				throw new Exception ("Trying to fetch non cached member " + memberId);
			}
			return null;
		}
		
		return members[memberId];
	}
	
	/// <summary>
	/// Returns a cached profile only if it is not flagged and was updated less than five minutes
	/// ago. For example, 3 minutes is served from cache and 6 minutes triggers a request. Otherwise
	/// a request is queued and null is returned.
	/// </summary>
	public PlayerProfile GetPlayerProfile (string memberId = "me") {
		if (string.IsNullOrEmpty (memberId)) {
			memberId = "me";
		}
		
		PlayerProfile profile = null;

		bool newProfile = !PlayerPrefs.HasKey(KEY_PROFILE_CONNECTED);

		if (members.ContainsKey (memberId) && members[memberId] is PlayerProfile) {
			// fetching from cache
			
			profile = members[memberId] as PlayerProfile;
			TimeSpan cache_lifetime = DateTime.UtcNow - profile.LastUpdate;
			if (!profile.needToUpdate && cache_lifetime.TotalMinutes < 5) {
				if (memberId == "me") {
					LoadLocalPlayerProperties ();
				}
				
				return profile;
			}
		}
		
		// profile is non-null here only when a stale PlayerProfile was cached for "me".
		if (memberId == "me") {
			Dictionary <string, object> requestParam = null;
			
			// Local values are sent only once "me" is cached. A first request goes out without
			// parameters.
			if (members.ContainsKey ("me")) {
				requestParam = new Dictionary<string, object> ()
				{
					{ "name", App.Player.Properties.profile_name },
					{ "location", App.Player.Properties.profile_location },
					{ "balance", App.Player.Properties.best_balance },
					{ "win" , App.Player.Properties.biggest_win },
					{ "avatar", App.Player.Properties.profile_avatar_id },
					{ "fbid", App.Player.Properties.offline_fb_id },
					{ "achievement_level", FD.IsAvailable<AchievementLevelingManager>() ? MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.CurrentLevelIndex : 0 }
				};

				if (MonoSingleton<AmbassadorManager>.Instance != null) {
					requestParam.Add("amb_points", MonoSingleton<AmbassadorManager>.Instance.ambassadorPoints);
				}
				
				if (profile != null) {
					requestParam.Add("total_received_donations", profile.lifetimeDonationReceivedByPlayer);
				}
			}
			
			// Repeated calls while this request is pending are absorbed by AllowRequest.
			NewSocialRequest(
				newProfile ? SocialAction.CREATE : SocialAction.UPDATE, 
				SocialObject.profile, 
				memberId,
				requestParam);
			
		} else {
			NewSocialRequest(SocialAction.GET, SocialObject.profile, memberId, null);
		}
		
		return null;
	}
	
	/// <summary>
	/// Optimistic update of both sides before the request. A cached "me" profile is required.
	/// </summary>
	public void FollowMember (string memberId) {
		GetCachedProfile ("me").SetFollowing (memberId, true);
		if (GetCachedProfile (memberId) != null) {
			GetCachedProfile (memberId).SetIsFollowingMe ("me", true);
		}
			
		// to make this call update the UI, we need to first update the globally cached player profile, then save through the api
		this.NewSocialRequest (SocialAction.UPDATE, SocialObject.follows, memberId);
	}
	
	public void UnfollowMember (string memberId) {
		GetCachedProfile ("me").SetFollowing (memberId, false);
		if (GetCachedProfile (memberId) != null) {
			GetCachedProfile (memberId).SetIsFollowingMe ("me", false);
		}

		// to make this call update the UI, we need to first update the globally cached player profile, then save through the api
		this.NewSocialRequest (SocialAction.DELETE, SocialObject.follows, memberId);
	}
	
	public void BlockMember (string memberId) {
		GetCachedProfile ("me").SetBlocked (memberId, true);
		// The local block is applied before the server call, so IsVisiblePlayer reflects it
		// immediately.
		this.NewSocialRequest (SocialAction.UPDATE, SocialObject.blocks, memberId);

		// make sure that club cache is cleared after a block so that changes appear immediately
		ClubManager.Instance.sync (true, 0);
	}
	
	public void UnblockMember (string memberId) {
		GetCachedProfile ("me").SetBlocked (memberId, false);
		this.NewSocialRequest (SocialAction.DELETE, SocialObject.blocks, memberId);
		
		// make sure that club cache is cleared after a unblock so that changes appear immediately
		ClubManager.Instance.sync (true, 0);
	}
	
	public void WallPost (string memberId, string message) {
		NewSocialRequest(SocialAction.UPDATE, SocialObject.wall_posts, memberId, new Dictionary<string, object>() { {"message", message} });

		// Counted once per call, whether or not the request was actually sent.
		new DailyAverageAggregateCalculator("Average Wall Posts Made Per Day").Calculate(1);
	}

	public void DeleteWallPost(string memberId, int timestamp)
	{
		PlayerProfile profile = this.GetCachedProfile(memberId);
		if (profile != null)
		{
			// Removes every cached post with that timestamp before the server confirms.
			profile.WallPosts.RemoveAll(w => w.timestamp == timestamp);
		}

		NewSocialRequest(SocialAction.DELETE, SocialObject.wall_posts, memberId, new Dictionary<string, object>() { { "timestamp", timestamp } });
	}

	/// <summary>
	/// Returns null when the feature is off or the cache is missing or older than five minutes. In
	/// the latter case a fresh query is queued.
	/// </summary>
	public List<PlayerMember> OnlinePlayer() {
		if (!IsAvailable) {
			return null;
		}

		if (onlinePlayers != null) {
			TimeSpan elapsed = DateTime.UtcNow - lastUpdateOnlinePlayers;
			if (elapsed.TotalMinutes < 5) {
				return onlinePlayers;
			}
		}


		NewSocialRequest (SocialAction.GET, SocialObject.online);
		
		return null;
	}

	/// <summary>
	/// Sends only fields that differ from the cached "me" profile, then reapplies local stats. A
	/// cached "me" profile with a non-null Location is required.
	/// </summary>
	public void UpdatePlayerProfile () {
		Dictionary <string, object> changeDict = new Dictionary<string, object> ();
		
		PlayerProfile profile = members ["me"] as PlayerProfile;
		if (profile.name != App.Player.Properties.profile_name) {
			changeDict.Add ("name", App.Player.Properties.profile_name);
		}
		
		if (!profile.Location.Equals(App.Player.Properties.profile_location)) {
			changeDict.Add("location", App.Player.Properties.profile_location);
		}

		if (profile.Avatar != App.Player.Properties.profile_avatar_id) {
			changeDict.Add ("avatar", App.Player.Properties.profile_avatar_id);
		}
		
		if (profile.fbid != App.Player.Properties.offline_fb_id) {
			changeDict.Add("fbid", App.Player.Properties.offline_fb_id);
		}
		
		if (changeDict.Count > 0) {
			NewSocialRequest (SocialAction.UPDATE, SocialObject.profile, "me", changeDict);
		}

		LoadLocalPlayerProperties ();
	}
	
	public void SendDonation (string memberId, decimal amount, string source = "default") {
		NewSocialRequest(SocialAction.UPDATE, SocialObject.donations, memberId, new Dictionary<string, object>()
		   	{
				{"amount", amount.ToString()},
				{"source", source}
			});

		// Tracked locally right after queuing, regardless of the request's outcome.
		Donations.TrackSentDonation(memberId, amount, source);
	}

	public void SendDonation(Dictionary<string, object> requestParam)
	{
		// requestParam must contain "membership_id". It is sent both as the member id and inside
		// the parameters.
		NewSocialRequest (SocialAction.UPDATE, SocialObject.donations, requestParam["membership_id"].ToString(), requestParam);
	}
	
	/// <summary>
	/// Any cached full profile is returned without a freshness check. Otherwise a donations GET is
	/// queued and null is returned.
	/// </summary>
	public PlayerProfile GetDonations (string memberId) {
		if (members.ContainsKey (memberId)) {
			PlayerProfile profile = members[memberId] as PlayerProfile;
			
			if (profile != null) {
				return profile;
			}
		}
		
		NewSocialRequest (SocialAction.GET, SocialObject.donations, memberId);
		return null;
	}
	
	public void ResetPlayer (List<string> fields = null) {
		// The given field names are sent under "fields" to limit what the server resets.
		Dictionary<string, object> param = new Dictionary<string, object>() { { "superlucky", 1 } };
		if (fields != null) {
			param.Add ("fields", fields);
		}
		
		NewSocialRequest (SocialAction.UPDATE, SocialObject.reset, "me", param);
	}

	public void SetPlayerProperties (PlayerMember member) {
		member.name = App.Player.Properties.profile_name;
		member.Avatar = App.Player.Properties.profile_avatar_id;
		member.fbid = App.Player.Properties.offline_fb_id;
	}

	/// <summary>
	/// Profile and reset share one notification name. An unmapped object logs an error and yields
	/// an empty name.
	/// </summary>
	public static string GetNotification(SocialObject sobj) {
		switch (sobj) {
			case SocialObject.follows: return OnFollowsResponse;
			case SocialObject.blocks: return OnBlockedResponse;
			case SocialObject.online: return OnOnlineResponse;
			case SocialObject.wall_posts: return OnWallPostResponse;
			case SocialObject.donations: return OnDonationsResponse;
			case SocialObject.new_player_gifts: return OnNewPlayerGiftsResponse;

			case SocialObject.profile: return OnProfileResponse;
			case SocialObject.reset: return OnProfileResponse;
				
			default:
				Debug.LogError ("Please specify a notification string for " + sobj.ToString ());
				return string.Empty;
		}
	}
	
	/// <summary>
	/// Without a cached local profile, every member counts as visible.
	/// </summary>
	public bool IsVisiblePlayer (string memberId) {
		if (GetCachedProfile("me") == null) {
			return true;
		}
		
		return (members ["me"] as PlayerProfile).IsVisible(memberId);
	}
	
	public bool IsBlockedPlayer (string memberId) {
		if (GetCachedProfile("me") == null) {
			return false;
		}
		
		return (members ["me"] as PlayerProfile).IsBlockedMember(memberId);
	}
	
	public bool IsBlockingMe (string memberId) {
		if (GetCachedProfile("me") == null) {
			return false;
		}
		
		return (members ["me"] as PlayerProfile).IsBlockingMe(memberId);
	}
	
	/// <summary>
	/// Returns null both for unknown ids and for ids cached only as plain PlayerMember.
	/// </summary>
	public PlayerProfile GetCachedProfile (string memberId) {
		if (!members.ContainsKey(memberId)) {
			return null;
		}
		
		return members[memberId] as PlayerProfile;
	}

	/// <summary>
	/// Existing entries are returned as they are, without reloading the new data.
	/// </summary>
	public PlayerMember AddPlayerMember (JsonDictionary memberData) {
		string memberId = memberData.getString("m_id", string.Empty);
		
		if (memberId == null) {
			return null;
		}
		
		if (!members.ContainsKey(memberId)) {
			PlayerMember item = new PlayerMember (memberData);
			
			members.Add(memberId, item);
		}

		return members[memberId];
	}

	/// <summary>
	/// Leaves the online list, the serializer counter and the server time offset as they are.
	/// </summary>
	public void ClearData () {
		members.Clear ();
		requests.Clear ();
		stats.ClearStats ();
	}
	
	static MD5CryptoServiceProvider md5Provider;
	/// <summary>
	/// Lowercase hex with two digits per byte, so a 16-byte digest gives exactly 32 characters. The
	/// provider is created once and shared statically.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		if (md5Provider == null) {
			md5Provider = new MD5CryptoServiceProvider ();
		}

		byte[] hashBytes = md5Provider.ComputeHash(bytes);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hashBytes.Length; i++)
		{
			sb.Append(Convert.ToString(hashBytes[i], 16).PadLeft(2, '0'));
		}
		
		var returnVal = sb.ToString().PadLeft(32, '0');
		
		return returnVal;
	}
	
	public static string MemberId {
		get {
			// Checks the raw instance field so that reading this property does not create the
			// singleton.
			if ((UnityEngine.Object)SocialManager._Instance == (UnityEngine.Object)null) {
				return string.Empty;
			}
			
			PlayerProfile profile = MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile("me");
			if (profile == null) {
				return string.Empty;
			}
			
			return profile.myMemberId;
		}
	}


	[FeatureAction]
	public int FriendsCount()
	{
		if (GetCachedProfile("me") == null)
		{
			return 0;
		}

		// Counts the friends collection of the cached local profile.
		return GetCachedProfile("me").friends.Count();
	}
	
	
	/// <summary>
	/// Asks the server to reset only the donations_received field.
	/// </summary>
	public void QAHACKResetDonationsReceived()
	{
		ResetPlayer(new List<string>{"donations_received"});
	}


	#region Monobehaviour implementation

	/// <summary>
	/// Static guard so that only the first SocialManager survives. Later copies destroy themselves
	/// in Awake.
	/// </summary>
	public static bool created = false;
	void Awake() {
		if (!created) {
			created = true;
			DontDestroyOnLoad(gameObject);
			transform.parent = null;
			FD.RegisterManager(this);
			// Subscribes this object to the notification named like the private handler above.
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportResponded");
		} else {
			Destroy(gameObject);
		}
	}
	
	void Start () {
		// Reading the properties creates the DonationsManager and NewPlayerGiftsManager components
		// at startup. The if bodies are empty.
		if (Donations == null) {
		}

		if (NewPlayerGifts == null)
		{
		}
	}

	#endregion
}
