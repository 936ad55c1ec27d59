/*
 * Drives the profile button: it shows the player avatar, opens the profile panel on click, and
 * keeps a badge with the count of pending items. Profile, club sync, data-ready and Facebook
 * notifications refresh the avatar and recount the badge, sometimes after a short delay.
 */
using UnityEngine;

public class PlayerProfileButton : MonoBehaviour 
{
    [SerializeField]
    private AvatarSlot profileAvatar;
    [SerializeField]
    private GameObject notificationObject;
    [SerializeField]
    private UILabel notificationLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubSyncResponse");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClosePlayerProfile");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, FacebookPlugin.OnFacebookPluginUpdate);
		UIEventListener.Get(gameObject).onClick += ShowPlayerProfile;

		NGUITools.SetActive(notificationObject, false);
	}

	private void OnProfileResponse (Notification n)
	{
        profileAvatar.SetPlayerAvatarSprite();

		// Invoke runs UpdateActivityCounter by name 0.3 seconds later rather than immediately.
		Invoke("UpdateActivityCounter", 0.3f);
	}

	private void OnClubSyncResponse (Notification n)
	{
		Invoke("UpdateActivityCounter", 0.3f);
		
		profileAvatar.SetPlayerAvatarSprite();
	}

	void OnClosePlayerProfile(Notification n)
	{
		UpdateActivityCounter();
	}

	private void OnEnable ()
	{
		profileAvatar.SetPlayerAvatarSprite();
		UpdateActivityCounter();		
	}

	private void UpdateActivityCounter()
	{
		// New Activity Count + Un-sent club rewards count 
		var total = SocialManager.stats.NewActivity + ClubManager.numRewards + SocialManager.Donations.DonationsReceivedCount + DefaultHandler<VipHandler>.Instance.UnreadVipGiftHistoryCount + DefaultHandler<VipHandler>.Instance.VipPointsRewarded.Count + AmbassadorManager.StatsCount;
		
		NGUITools.SetActive(notificationObject, total > 0);
		notificationLabel.text = total.ToString();
	}
	
	// Be ready and up-to-date
	private void OnDataReady(Notification n)
	{
		profileAvatar.SetPlayerAvatarSprite();
		SocialDelegator.Get(this).GetProfile();
	}

	private void OnFacebookPluginUpdate(Notification n)
	{
		profileAvatar.SetPlayerAvatarSprite();
		// The player profile is refreshed only once a cached profile for "me" exists.
		if (SocialManager.Instance.GetCachedProfile("me") != null)
		{
			SocialManager.Instance.UpdatePlayerProfile();
		}
	}
	
	public void ShowPlayerProfile(GameObject sender = null)
	{
		UIPlayerProfileHandler.ShowPlayerProfile(null, ProfileTab.Profile);
	}

	void OnDestroy()
	{
		UIEventListener.Get(gameObject).onClick -= ShowPlayerProfile;
	}
}
