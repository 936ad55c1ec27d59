using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;

// Donations between members. While the player donates to a friend (chosen in the donate list), a share of each
// spin's winnings, or of a free-spins round's total, is taken from the player's credits and sent to that friend,
// gathered into one donation at most every SendInterval seconds (the social API refuses quicker repeats).
// Donations the player received wait, kept on the device, until the player collects them.
public class DonationsManager : MonoBehaviour
{
	public const decimal DonationShare = 0.1m;
	private const string KEY_UNCOLLECTED = "uncollected_donations";
	private const float SendInterval = 16f;

	public static bool isDonating
	{
		get { return !string.IsNullOrEmpty(donatingTo); }
	}

	internal static string donatingTo;
	private List<Donor> uncollected = new List<Donor>();
	private decimal pending;
	private string pendingSource;
	private string pendingTo;
	private float lastSent = -SendInterval;

	public int DonationsReceivedCount
	{
		get { return uncollected.Count; }
	}

	void Awake()
	{
		List<object> stored = Json.Deserialize(PlayerPrefs.GetString(KEY_UNCOLLECTED, "[]")) as List<object>;
		if (stored == null)
		{
			return;
		}
		foreach (object data in stored)
		{
			Donor donor = new Donor();
			donor.LoadFromLocal(new JsonDictionary((Dictionary<string, object>)data));
			uncollected.Add(donor);
		}
	}

	public static void ContributeDonation(decimal winnings, bool fromFreeSpins)
	{
		decimal share = Math.Truncate(winnings * DonationShare);
		if (!isDonating || share <= 0 || App.Player.credits < share)
		{
			return;
		}
		App.Player.AddCredits(-share, Events.DO_NOT_TRACK);
		DonationsManager donations = SocialManager.Donations;
		if (donations.pendingTo != donatingTo)
		{
			donations.Send();
		}
		donations.pendingTo = donatingTo;
		donations.pending += share;
		donations.pendingSource = fromFreeSpins ? "freespins" : "spin";
	}

	void Update()
	{
		if (Time.time - lastSent >= SendInterval)
		{
			Send();
		}
	}

	private void Send()
	{
		if (pending <= 0)
		{
			return;
		}
		SocialManager.Instance.SendDonation(pendingTo, pending, pendingSource);
		pending = 0;
		lastSent = Time.time;
	}

	public void AddUncollectedDonations(List<Donor> donors)
	{
		uncollected = donors;
		Store();
	}

	public void collectDonations()
	{
		decimal total = 0;
		foreach (Donor donor in uncollected)
		{
			total += donor.donation;
			donor.isCollected = true;
		}
		uncollected.Clear();
		Store();
		if (total <= 0)
		{
			return;
		}
		App.Player.AddCredits(total, Events.DONATION);
		App.Player.SaveState();
		SocialManager.Instance.NewSocialRequest(SocialAction.DELETE, SocialObject.donations);
	}

	public void TrackSentDonation(string memberId, decimal amount, string source)
	{
		PlayerProfile me = SocialManager.Instance.GetCachedProfile("me");
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("amount", amount);
		data.Add("source", source);
		data.Add("relationship", me == null ? "Other" : me.GetRelation(memberId));
		App.Tracker.track(Events.PROFILE_DONATION, data, false);
	}

	private void Store()
	{
		List<object> stored = new List<object>();
		foreach (Donor donor in uncollected)
		{
			stored.Add(donor.encode());
		}
		PlayerPrefs.SetString(KEY_UNCOLLECTED, Json.Serialize(stored));
	}
}
