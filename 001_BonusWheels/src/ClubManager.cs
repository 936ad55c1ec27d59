/*
 * Keeps club points earned on the device in PlayerPrefs until a sync posts them to the clubs
 * endpoint. The server's reply replaces the cached club and the list of waiting rewards, and
 * CollectRewards credits those rewards to the player and clears them. contribute adds pending
 * points and asks for a sync, which runs at most once per SyncInterval unless forced, while Join
 * sends an immediate sync flagged to join. The syncing flag allows one sync in flight at a time
 * and is cleared by the reply, and every reply posts OnClubSyncResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using pririto.storage;

// The player's club. Club points earned by play (big wins, level ups) wait on the device until a sync sends them to
// the server, which answers with the player's club and the club rewards waiting to be collected.
public class ClubManager : MonoSingletonSelfGenerating<ClubManager>
{
	public const int ClubPointsEarned_BigWin = 10;
	public const int ClubPointsEarned_LevelUp = 25;
	public const string ClubsUrl = "/api/clubs/sync";
	private const string KEY_PENDING = "club_points_pending";
	private const string KEY_CONTRIBUTED = "club_points_contributed";
	private const float SyncInterval = 60f;

	public static ClubInfo userClubInfo;
	private static List<JsonDictionary> rewards = new List<JsonDictionary>();

	/// <summary>
	/// Starts a full interval in the past, so the first unforced sync is not held back.
	/// </summary>
	private float lastSync = -SyncInterval;
	private bool syncing;

	public static int numRewards
	{
		get { return rewards.Count; }
	}

	public static int ClubPointsMultiplier
	{
		get { return DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale12_2xClubPoints) ? 2 : 1; }
	}

	public decimal LocalClubContribution
	{
		// Stored as an invariant-culture string because PlayerPrefs has no decimal type; a missing
		// key reads as 0.
		get { return decimal.Parse(PlayerPrefs.GetString(KEY_CONTRIBUTED, "0"), CultureInfo.InvariantCulture); }
		private set { PlayerPrefs.SetString(KEY_CONTRIBUTED, value.ToString(CultureInfo.InvariantCulture)); }
	}

	private static int PendingPoints
	{
		get { return PlayerPrefs.GetInt(KEY_PENDING, 0); }
		set { PlayerPrefs.SetInt(KEY_PENDING, value); }
	}

	void Awake()
	{
		CacheInstance();
		DontDestroyOnLoad(gameObject);
	}

	public static void contribute(int points, ContributionCondition condition)
	{
		// Zero or negative points, or a locked clubs feature, add nothing and start no sync.
		if (points <= 0 || !FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12, true))
		{
			return;
		}
		PendingPoints += points;
		Instance.sync(false);
	}

	public void sync(bool force, float delay = 1f)
	{
		// Example: with the 60-second interval, an unforced call 30 s after the last reply returns
		// at once, and its points wait in PendingPoints for a later sync.
		if (syncing || (!force && Time.time - lastSync < SyncInterval))
		{
			return;
		}
		syncing = true;
		StartCoroutine(SyncAfter(delay, false));
	}

	internal void Join()
	{
		syncing = true;
		StartCoroutine(SyncAfter(0, true));
	}

	internal decimal CollectRewards()
	{
		decimal total = 0;
		foreach (JsonDictionary reward in rewards)
		{
			decimal amount = reward.getDecimal("amount", 0);
			App.Player.AddCredits(amount, reward.getString("type", Events.CLUBS));
			total += amount;
		}
		rewards.Clear();
		App.Player.SaveState();
		return total;
	}

	private IEnumerator SyncAfter(float delay, bool join)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		// With no requester, no player or no connection, the flag is cleared so later calls can
		// retry, and the pending points stay stored.
		if (App.ApiRequester == null || App.Player == null || !App.ApiRequester.Reachable())
		{
			syncing = false;
			yield break;
		}
		// The amount is captured here so the reply subtracts only what was sent; points added
		// while the request is out stay pending.
		int sent = PendingPoints;
		Dictionary<string, object> request = new Dictionary<string, object>();
		request.Add("user_id", App.Player.id);
		request.Add("name", App.Player.Properties.profile_name);
		request.Add("avatar", userClubInfo != null ? userClubInfo.userMemberInfo.Avatar : App.Player.Properties.profile_avatar_id);
		request.Add("points", sent);
		// The contribution sent is the stored total plus this batch; for example, 100 stored and
		// 10 pending send 110.
		request.Add("contribution", (LocalClubContribution + sent).ToString(CultureInfo.InvariantCulture));
		if (join)
		{
			request.Add("join", true);
		}
		App.ApiRequester.DoPost(ClubsUrl, request, delegate(string method, Dictionary<string, object> data) { OnSyncResponse(data, sent); });
	}

	private void OnSyncResponse(Dictionary<string, object> response, int sent)
	{
		syncing = false;
		lastSync = Time.time;
		// A failed or missing reply keeps the pending points for the next sync, but still restarts
		// the interval timer.
		bool success = response != null && response.ContainsKey("success") && (bool)response["success"];
		if (success)
		{
			JsonDictionary data = new JsonDictionary(response);
			PendingPoints -= sent;
			LocalClubContribution += sent;
			if (data.Contains("club"))
			{
				userClubInfo = new ClubInfo(data.getJsonDictionary("club"));
			}
			if (data.Contains("rewards"))
			{
				rewards = data.getList("rewards").ConvertAll(r => new JsonDictionary((IDictionary)r));
			}
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnClubSyncResponse", new Hashtable { { "success", success } });
	}
}
