/*
 * Fills the profile header (name, location, level, XP bar, avatar, achievement-level displays and
 * the follow, settings and edit buttons) from the profile held by UIPlayerProfileHandler.
 * PreloadPlayerProfile draws a partial header from cached member data while the request is in
 * flight. The full redraw runs on enable and whenever the handler posts OnPlayerProfileUpdate.
 * Follow, settings and avatar clicks act on the last profile drawn, kept in player.
 */
using UnityEngine;
using System;

public class UIPlayerProfileHeader : MonoBehaviour
{
	[Header("Labels")]
	public UILabel PlayerNameLabel;

	public UILabel PlayerLocationLabel;

	public UILabel LevelLabel;

	[Header("Others")]
	public GameObject OtherPlayerBtns;

	public GameObject FollowButton;

	public GameObject FollowingButton;

	public GameObject backButton;

	public GameObject settingsButton;

	public GameObject editButton;
	
	public AvatarSlot avatarSlot;

	public UISlider ProgressBar;
	
	public GameObject achievementCardsGroup;

    [Header("Achievement Based Leveling")]
    [SerializeField] private AchievementLevelDisplay ablDisplay;
    [SerializeField] private AchievementNextLevelDisplay ablNextDisplay;

	/// <summary>
	/// Set only at the end of UpdatePlayerProfile; the click handlers read it.
	/// </summary>
	private PlayerProfile player;
	/// <summary>
	/// Follow state as last drawn. It keeps the follow and following buttons from repeating their
	/// request.
	/// </summary>
	private bool isFollowing;

	private void Start ()
	{
		// OnPlayerProfileUpdate is the handler's notification name and matches the method below.
		NotificationCenter.DefaultCenter.AddObserver (this, "OnPlayerProfileUpdate");
		UIEventListener.Get(FollowButton).onClick += OnFollowPlayer;
		UIEventListener.Get(FollowingButton).onClick += OnFollowingPlayer;
		UIEventListener.Get(backButton).onClick += OnBackButton;
		UIEventListener.Get(settingsButton).onClick += OnSettingsButton;
		UIEventListener.Get(avatarSlot.gameObject).onClick += OnAvatarButton;
	}

	private void OnEnable ()
	{
		// Redraws from the handler's current profile each time the header is enabled; does nothing
		// before a profile is loaded.
		if (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null) {
			return;
		}
		UpdatePlayerProfile (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile);
	}

	public void OnPlayerProfileUpdate (Notification notif)
	{
		if (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null) {
			return;
		}
		UpdatePlayerProfile (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile);
	}

	private void UpdatePlayerProfile (PlayerProfile profile)
	{
		PlayerNameLabel.text = profile.name;
		PlayerLocationLabel.text = profile.Location;
		LevelLabel.text = profile.level.ToString ();
        // xpNeeded has a floor of 0.01 so the division never divides by zero, and the ratio has a
        // floor of 0.01 so the bar never shows empty. Example: 250 XP of 1000 gives 0.25, and 0 XP
        // gives 0.01.
        decimal xpNeeded = System.Math.Max(Economy.xpNeeded, .01m);
		ProgressBar.sliderValue = Convert.ToSingle(System.Math.Max(profile.experience/xpNeeded, .01m));

        if( FD.IsAvailable<AchievementLevelingManager>() ) {
            ablDisplay.Profile = profile;
            ablDisplay.UpdateProfile(-1);
            ablNextDisplay.UpdateProfile(profile);
            // The next-level display and its flyout appear only on the player's own profile; for
            // another player the display is set again below from the social state.
            ablNextDisplay.FlyoutEnabled = profile.me;
            NGUITools.SetActive(ablDisplay.gameObject, true);
            NGUITools.SetActive(ablNextDisplay.gameObject, profile.me);
        } else {
            NGUITools.SetActive(ablDisplay.gameObject, false);
            NGUITools.SetActive(ablNextDisplay.gameObject, false);
        }

		avatarSlot.SetAvatarSprite(profile);
		
		NGUITools.SetActive(OtherPlayerBtns, SocialManager.Instance.SocialEnabled(!profile.me));
		// The edit button and achievement cards show only on the player's own profile.
		NGUITools.SetActive(editButton, profile.me);
		NGUITools.SetActive(achievementCardsGroup, profile.me);
		NGUITools.SetActive(settingsButton, SocialManager.Instance.SocialEnabled());
		
		if (!profile.me) {
			// Friends also count as followed, because IsFollowing checks both.
			isFollowing = MonoSingleton<UIPlayerProfileHandler>.Instance.IsFollowing(profile.MemberId);
			NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
			NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
            NGUITools.SetActive(ablNextDisplay.gameObject, !SocialManager.Instance.SocialEnabled());
		}
		player = profile;
	}

	/// <summary>
	/// Draws what is known before the full profile arrives: the name and avatar, and for the
	/// player's own member the level and XP bar from App.Player with the same floors as
	/// UpdatePlayerProfile. Social buttons, the edit button and the achievement display stay hidden
	/// until the full redraw.
	/// </summary>
	public void PreloadPlayerProfile (PlayerMember member) {
		if (member != null) {
			PlayerNameLabel.text = member.name;
			avatarSlot.SetAvatarSprite(member);
			if (member.me) {
				LevelLabel.text = App.Player.level.ToString();
				decimal xpNeeded = System.Math.Max(Economy.xpNeeded, .01m);
				ProgressBar.sliderValue = Convert.ToSingle(System.Math.Max(App.Player.experience / xpNeeded, .01m));
			}
		}
		NGUITools.SetActive(settingsButton, SocialManager.Instance.SocialEnabled(false));
		NGUITools.SetActive(OtherPlayerBtns, SocialManager.Instance.SocialEnabled(false));
		NGUITools.SetActive(editButton, false);
        NGUITools.SetActive(ablDisplay.gameObject, false);
	}

	void WriteOnFriendsWall ()
	{
		MonoSingleton<UIPlayerProfileHandler>.Instance.ShowWallPostPopUp(player);
	}

	void OnFollowPlayer(GameObject sender) {
		if (isFollowing) {
            return;
        }
		// The buttons switch as soon as the request is sent, without waiting for a response.
		SocialManager.Instance.FollowMember(player.MemberId);
		isFollowing = true;
		NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
		NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
	}

	void OnFollowingPlayer(GameObject sender) {
		if (!isFollowing) {
            return;
        }
		SocialManager.Instance.UnfollowMember(player.MemberId);
		isFollowing = false;
		NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
		NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
	}

	private void OnSettingsButton(GameObject sender) {
		// The player's own profile opens the blocked players list; another player's profile opens
		// the block popup.
		if (player.me) {
			UIPlayerProfileHandler.popUpManager.ShowPopUp<BlockedPlayersListPopup>();
		}else{
			UIPlayerProfileHandler.popUpManager.ShowPopUp<BlockPlayerPopup>();
		}

	}

	private void OnAvatarButton(GameObject sender) {
		if (player == null || UIPlayerProfileHandler.popUpManager == null) {
			return;
		}
		// Only the player's own avatar opens the profile editor.
		if (player.me) {
			UIPlayerProfileHandler.popUpManager.ShowPopUp<EditPlayerProfile>();			
		}
	}

	private void OnBackButton (GameObject sender)
	{
		// Back goes through the handler to the navigation tracker's back action.
		MonoSingleton<UIPlayerProfileHandler>.Instance.GoBack ();
	}
}
