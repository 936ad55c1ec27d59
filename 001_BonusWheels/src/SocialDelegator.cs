/*
 * Gives any component one shared helper that asks SocialManager for profiles, donations or online
 * players and reports back through delegate fields. A request is answered at once when
 * SocialManager already has the data. Otherwise the helper stores the member id it is waiting for,
 * and the matching notification handler answers later with the cached result or a failure. Each
 * notification observer is added once, on the first request of its kind. The subscribe flag keeps
 * pending ids alive across responses instead of clearing them after one answer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Social delegator is used to request login or social info without knowing about the
/// UIPlayerProfileHandler or callback hierarchical objects. SocialDelegator will automatically
/// notify its delegates of actions that completed. The object must have at least one delegator
/// set to receive event callbacks.
/// 
/// USAGE:
/// 
/// Subscribe to player profile responses:
/// void onPlayerProfile(bool success, PlayerProfile profile) { ... }   
/// void OnXYZ()
/// {
///     var social = SocialDelegator.Get(this);
///     social.onProfile = onPlayerProfile;
///     social.SubscribeProfile();
/// }
/// </summary>
public class SocialDelegator : MonoBehaviour
{
	public delegate void OnProfileDelegate(bool success, PlayerProfile profile);
	public delegate void OnOnlinePlayersDelegate(bool success, List<PlayerMember> players);
	public delegate void OnClubInfoDelegate(bool success, ClubInfo clubInfo);

	public OnProfileDelegate onProfile;
	public OnProfileDelegate onDonations;
	public OnOnlinePlayersDelegate onOnlinePlayers;
	public OnClubInfoDelegate onClubInfo;

	/// <summary>
	/// Guards that let each notification observer be added only once per component, however often
	/// the request methods are called.
	/// </summary>
	private bool profileListener = false;
	private bool onlineListener = false;
	private bool donationsListener = false;
	private bool clubsListener = false;

	/// <summary>
	/// Set by SubscribeProfile and never reset in this class. While true, the profile and donations
	/// handlers keep their member ids after answering, so every later response is delivered too.
	/// </summary>
	private bool subscribe = false;
	private string pendingMemberId;
	private string donationsMemberId;

	public static SocialDelegator Get(Component obj)
	{
		SocialDelegator c = obj.GetComponent<SocialDelegator>();
		// Reuses any component already on the same GameObject, so all callers on that object share
		// one set of delegates and pending ids.
		if (null == c) c = obj.gameObject.AddComponent<SocialDelegator>();
		return c;
	}

	public void GetOnlinePlayers()
	{
		if (!onlineListener)
		{
			// The notification name matches the public handler method of the same name below.
			NotificationCenter.DefaultCenter.AddObserver(this, "OnOnlineResponse");
			onlineListener = true;
		}

		// Without a SocialManager the observer is still added, but nothing is reported now.
		if (SocialManager.Instance == null) return;
		List<PlayerMember> members = SocialManager.Instance.OnlinePlayer();
		if (members != null && onOnlinePlayers != null) onOnlinePlayers(true, members);
	}

	public void GetProfile(string memberId = null)
	{
		if (!profileListener)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
			profileListener = true;
		}

		if (SocialManager.Instance == null) return;
		// A null or empty id means the local player, requested as "me".
		if (string.IsNullOrEmpty(memberId)) memberId = "me";
		PlayerProfile profile = SocialManager.Instance.GetPlayerProfile(memberId);
		// If the profile is not cached yet, or no callback is set, the id is kept so
		// OnProfileResponse can answer when the notification arrives.
		if (profile != null && onProfile != null) onProfile(true, profile);
		else pendingMemberId = memberId;
	}
	
	public void SubscribeProfile(string memberId = null)
	{
		if (!profileListener)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
			profileListener = true;
		}

		// Unlike GetProfile, this skips the cache, so the first answer comes from the next profile
		// notification.
		if (string.IsNullOrEmpty(memberId)) memberId = "me";
		pendingMemberId = memberId;
		subscribe = true;
	}

	public void GetDonations(string memberId)
	{
		if (!donationsListener)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnDonationsResponse");
			donationsListener = true;
		}
		
		if (SocialManager.Instance == null) return;
		
		PlayerProfile profile = SocialManager.Instance.GetDonations(memberId);
		if (profile != null)
		{
			if (onDonations != null)
				onDonations(true, profile);
		}
		else
		{
			// Kept so OnDonationsResponse can fetch it later. An immediate hit leaves any earlier
			// pending id unchanged.
			donationsMemberId = memberId;
		}
	}

	public void GetClubInfo(string publicId)
	{
	}

	public void OnProfileResponse(Notification n)
	{
		// Profile notifications carry no member id, so a response only counts when this component
		// has asked for one.
		if (pendingMemberId == null) return; // not interested
		if (n.data.Contains("success") && (bool)n.data["success"])
		{
			var profile = SocialManager.Instance.GetCachedProfile(pendingMemberId);
			if (profile != null && onProfile != null)
			{
				// The pending id is cleared before the callback runs, so a callback that calls
				// GetProfile again can set a new pending id without it being wiped.
				if (!subscribe) pendingMemberId = null;
				onProfile(true, profile);
				return;
			}
		}

		// A missing success flag, a false flag or an uncached profile all end here and report
		// (false, null).
		if (!subscribe) pendingMemberId = null;
		if (onProfile != null) onProfile(false, null);
	}

	public void OnOnlineResponse(Notification n)
	{
		// There is no pending check here: once the observer exists, every online notification is
		// passed on.
		if (n.data.Contains("success") && (bool)n.data["success"])
		{
			List<PlayerMember> members = SocialManager.Instance.OnlinePlayer();
			if (members != null && onOnlinePlayers != null)
			{
				onOnlinePlayers(true, members);
				return;
			}
		}
		if (onOnlinePlayers != null) onOnlinePlayers(false, null);
	}

	public void OnDonationsResponse(Notification n)
	{
		if (donationsMemberId == null) return; // not interested
		if (n.data.Contains("success") && (bool)n.data["success"])
		{
			var profile = SocialManager.Instance.GetDonations(donationsMemberId);
			if (profile != null && onDonations != null)
			{
				if (!subscribe) donationsMemberId = null;
				onDonations(true, profile);
				return;
			}
		}
		if (!subscribe) donationsMemberId = null;
		if (onDonations != null) onDonations(false, null);
	}
}
