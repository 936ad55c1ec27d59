/*
 * Coordinates the player profile screen as a singleton. LoadPlayerProfile checks the request, asks
 * SocialDelegator for the profile, turns on the profile camera, registers a navigation screen,
 * preloads the header from cached member data and shows a loading screen. GetProfileResponse then
 * stores currentProfile and, at the end of the frame, hides the loading screen and posts
 * OnPlayerProfileUpdate so views such as the header redraw. Social responses arrive through
 * NotificationCenter; each one refreshes or reloads the profile, or on failure closes it behind a
 * no-connection popup. Tab selection, wall posts, donation collection and tracking also go through
 * here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Class that comunicates with UIPlayerProfileHeader and PlayerProfile objects and handles changes of Ui menu
/// </summary>
public class UIPlayerProfileHandler : MonoSingleton<UIPlayerProfileHandler>
{
	/// <summary>
	/// The name when is updated the right Player's profile.
	/// </summary>
	public const string OnPlayerProfileUpdate = "OnPlayerProfileUpdate";
    /// <summary>
    /// Notification name for the VIP gift popup; it matches OnShowVipNotificationPopup, registered
    /// in Awake.
    /// </summary>
    public const string OnShowVipNotificationPopupNotification = "OnShowVipNotificationPopup";

    [SerializeField] private CameraOperator camOperator;
    [SerializeField] private Camera profileCamera;
    [SerializeField] private PlayerProfilePopupManager profilePopUpManager;
    [SerializeField] private GameObject rootGameObject;
    [SerializeField] private GameObject loadingScreen;
    [SerializeField] private GameObject currencyPlayerStats;
	public ProfileTabController tabController;

	/// <summary>
	/// Member whose wall was last posted to; OnWallPostResponse reloads this profile after a
	/// successful update.
	/// </summary>
	private string pendingMemberId;
	public PlayerProfile currentProfile { get; private set; }
	private UIPlayerProfileHeader profileHeader;
	private NavigationScreen currentScreen;

	/// <summary>
	/// Throws instead of returning a default when no tab controller has been found yet.
	/// </summary>
	public ProfileTab currentTab {
		get {
			if (tabController == null)
				throw new Exception("Trying to get current tab when ProfileTabController doesn't exist yet");
			return tabController.CurrentTab;
		}
	}
	
	private readonly System.Collections.Generic.List<string> ProfileNavigation = new System.Collections.Generic.List<string>();

	
	// Stats
	private int lastTimestampWallPost = 0;
	private int newWallPosts = 0;
	private int newFollowers = 0;
	private int newFriends = 0;
	public bool lastWallPostFromThankYou = false;

	
	/// <summary>
	/// False when no handler instance or no loaded profile exists; otherwise true when the loaded
	/// profile is not the player's own.
	/// </summary>
	public static bool IsOtherPlayerMode {
		get {
			if (MonoSingleton<UIPlayerProfileHandler>._Instance == null || MonoSingleton<UIPlayerProfileHandler>._Instance.currentProfile == null)
				return false;
			return !MonoSingleton<UIPlayerProfileHandler>._Instance.currentProfile.me;
		}
	}

	public static PlayerProfilePopupManager popUpManager { get {return MonoSingleton<UIPlayerProfileHandler>.Instance.profilePopUpManager;} }

	/// <summary>
	/// Logs an error when PlayerProfileOnDemand has no instance, but still returns the singleton.
	/// </summary>
	public static UIPlayerProfileHandler GetInstance() {
		if (PlayerProfileOnDemand.Instance == null) {
			Debug.LogError ("Failed to instantiate PlayerProfile.");
		}
		return MonoSingleton<UIPlayerProfileHandler>.Instance;
	}

	// This method updates the UI
	private IEnumerator UpdateCurrentPlayerProfile() {
		if (currentProfile == null) {
			yield break;
		}
		// Returns at once when no profile is loaded. Otherwise it waits until the end of the frame
		// before hiding the loading screen and notifying listeners.
		yield return new WaitForEndOfFrame ();
		NGUITools.SetActive(loadingScreen, false);
		NotificationCenter.DefaultCenter.PostNotification (this, OnPlayerProfileUpdate);
	}

	/// <summary>
	/// Closes the profile and removes its screen from the navigation tracker before showing the
	/// popup.
	/// </summary>
	private void ShowNoConnectionPopUp()
	{
        ClosePlayerProfile();
        MonoSingleton<NavigationTracker>.Instance.ClearProfileScreen();

        NoConnectionPopup.ShowPopup("PlayerProfile", null);
	}


	void Awake()
	{
		// Each registered name matches a public handler below that takes a Notification. The
		// profile camera starts off until a profile is loaded.
		SocialDelegator.Get(this).onProfile += GetProfileResponse;
		NotificationCenter.DefaultCenter.AddObserver (this, "OnFollowsResponse");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnWallPostResponse");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnBlockedResponse");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDonationsResponse");
        NotificationCenter.DefaultCenter.AddObserver(this, OnShowVipNotificationPopupNotification);

        NGUITools.SetActive(profileCamera.gameObject, false);
	}

	public void GetProfileResponse (bool success, PlayerProfile profile)
	{
		if (success) {
			currentProfile = profile;
			StartCoroutine(UpdateCurrentPlayerProfile());
		} else {
			// On failure, the no-connection popup appears after a 1 second delay.
			Invoke("ShowNoConnectionPopUp", 1);
		}
	}

	public void OnFollowsResponse( Notification n )
	{
		// Each response handler expects a bool under "success"; false closes the profile and shows
		// the no-connection popup.
		if (!(bool)n.data ["success"]) {
			ShowNoConnectionPopUp();
			return;
		}
		StartCoroutine (UpdateCurrentPlayerProfile ());
	}
	
	public void OnDonationsResponse( Notification n )
	{
		if (!(bool)n.data ["success"]) {
			ShowNoConnectionPopUp();
			return;
		}
		StartCoroutine (UpdateCurrentPlayerProfile ());
	}

	public void OnBlockedResponse( Notification n )
	{
		if (!(bool)n.data ["success"]) {
			ShowNoConnectionPopUp();
			return;
		}
		var request = (SocialRequest)n.data["request"];
		if( request.action == SocialAction.UPDATE )
		{
			// A completed block update clears navigation and reopens the player's own profile on
			// the Profile tab.
			ProfileNavigation.Clear();
			ShowPlayerProfile();
		}
	}

	public void OnWallPostResponse( Notification n )
	{
		if (!(bool)n.data ["success"]) {
			ShowNoConnectionPopUp();
			return;
		}
		// PublishWallPost sets this flag for posts from the "Donations" entry point, so their
		// responses neither reload nor refresh the profile.
		if (lastWallPostFromThankYou) {
			return;
		}
		var request = (SocialRequest)n.data["request"];
		if( request.action == SocialAction.UPDATE )
		{
			if(pendingMemberId == null) { return; }
			// Reloads the wall owner's profile on the WallPost tab.
			LoadPlayerProfile(pendingMemberId, ProfileTab.WallPost);
		}
		else if(request.action == SocialAction.DELETE)
		{
			if (currentProfile == null)
				return; // Response can arrive after clearing wall and closing profile
			StartCoroutine (UpdateCurrentPlayerProfile ());
		}
	}

    public void OnShowVipNotificationPopup(Notification notification)
    {
        VipGiftInfoPopup popup = popUpManager.ShowPopUp<VipGiftInfoPopup>();
        popup.Gift = (VipFriendGift)notification.data["gift"];
    }

	public void UpdatePlayerProperties()
	{
		SocialManager.Instance.UpdatePlayerProfile();
		StartCoroutine(UpdateCurrentPlayerProfile());
	}

	public static void ShowPlayerProfile(string memberId = null, ProfileTab tab = ProfileTab.Profile)
	{
		if( GetInstance() == null ) return;
		MonoSingleton<UIPlayerProfileHandler>.Instance.LoadPlayerProfile(memberId, tab);
	}

	public static void ShowPlayerProfile(PlayerMember member)
	{
		if( GetInstance() == null ) return;
		MonoSingleton<UIPlayerProfileHandler>.Instance.LoadPlayerProfile(member.MemberId, ProfileTab.Profile, member);
	}

	public void LoadPlayerProfile(string memberId = null, ProfileTab tab = ProfileTab.Profile, PlayerMember member = null)
	{
		if( SocialManager.Instance == null ) {
			return;
		}
		// A null or empty id means the player's own profile, "me".
		memberId = String.IsNullOrEmpty(memberId) ? "me" : memberId;

		// Blocked members are ignored without any message. An unreachable API instead closes the
		// profile and shows the no-connection popup.
		if (SocialManager.Instance.IsBlockedPlayer (memberId)) {
			 return;
		}
		
		if ((App.ApiRequester == null) || (!App.ApiRequester.Reachable())) {
			ShowNoConnectionPopUp ();
			return;
		}

		// The request goes out before the UI switches over; its answer arrives in
		// GetProfileResponse.
		SocialDelegator.Get(this).GetProfile(memberId);
		EnableProfileCamera();
		// Navigation records the Profile tab here; OnTabSelected updates it when a tab is chosen.
		currentScreen = MonoSingleton<NavigationTracker>.Instance.AddScreen(ScreenType.Profile, memberId, ProfileTab.Profile);

		// When no member is passed, the header is preloaded from the cache. For "me" with nothing
		// cached, a new member is filled from the player's own properties.
		if (member == null) {
			member = SocialManager.Instance.GetCachedMember(memberId, false);
			if (member == null && memberId == "me") {
				member = new PlayerMember();
				SocialManager.Instance.SetPlayerProperties(member);
			}
		}
		if (profileHeader == null) {
			// Found once among the root's direct children, then cached.
			profileHeader = GetProfileElement("ProfileHeader").GetComponent<UIPlayerProfileHeader>();
		}
		profileHeader.PreloadPlayerProfile(member);
		SelectTab(tab);
		// Tabs are hidden and the loading screen shown until UpdateCurrentPlayerProfile hides the
		// loading screen.
		tabController.HideAllTabs();
		NGUITools.SetActive(loadingScreen, true);
	}

	public void ShowWallPostPopUp (PlayerMember member, string defaultMessage = "", string entryPoint = "Profile") {
		// No popup is shown for the player's own member.
		if (member.me) {
			return;
		}

		profilePopUpManager.ShowPopUp<WriteOnWall>().PlayerDetails(member, defaultMessage, entryPoint);
	}


	
	// POST on wall

	public void PublishWallPost(string memberId, string message, string entryPoint)
	{
		// Records the target, and whether the post came from donations, before sending;
		// OnWallPostResponse reads both. Tracking is also computed before the post is sent.
		lastWallPostFromThankYou = (entryPoint == "Donations");
		pendingMemberId = memberId;
		TrackWallPost (memberId, entryPoint);
		SocialManager.Instance.WallPost(memberId, message);
	}

	public void DeleteWallPost (string memberId, int timestamp)
	{
		SocialManager.Instance.DeleteWallPost(memberId, timestamp);
		// Refreshes at once; the DELETE response refreshes again if the profile is still open.
		StartCoroutine (UpdateCurrentPlayerProfile ());
	}


	//DONATIONS
	public void CollectDonations()
	{
		SocialManager.Donations.collectDonations();
		UpdatePlayerStats();
		StartCoroutine(UpdateCurrentPlayerProfile());	
	}

	public bool IsFollowing (string memberId)
	{
		var me = SocialManager.Instance.GetCachedProfile("me");
		if (me == null) {
            return false;
        }
		// False when the player's own profile is not cached. Friends count as followed.
		return me.IsFollowingMember(memberId) || me.IsFriend(memberId);
	}
	
	// CURRENCY POP-UP MENU
	public void ShowAndUpdateCurrency(){ 
		NGUITools.SetActive (currencyPlayerStats, true);
	}
	
	public void UpdatePlayerStats () {
		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");
	}
	
	private void HideCurrencyStats(){
		NGUITools.SetActive (currencyPlayerStats, false);
	}

	// Tracking
	private void TrackWallPost (string memberId, string entryPoint)
	{
		var me = SocialManager.Instance.GetCachedProfile("me");
		var otherUser = SocialManager.Instance.GetCachedProfile(memberId);

		// Nothing is tracked when the player's own profile is not cached. If the other member's
		// profile is missing, "posted to user before" is false.
		if (me == null) {
			return;
		}
		string relation = me.GetRelation(memberId);
		bool userPostedOnMyWall = false;
		userPostedOnMyWall = me.WallPosts.Count( wallpost => wallpost.MemberId == memberId ) > 0;

		bool userReceivedPostOnHisWall = false;
		if (otherUser != null) {
			userReceivedPostOnHisWall = otherUser.WallPosts.Count( wallpost => wallpost.MemberId == "me" ) > 0;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("relationship", relation);
		data.Add("posted to user before", userReceivedPostOnHisWall);
		data.Add("posted on my wall", userPostedOnMyWall);
		data.Add("entry point", entryPoint);
		App.Tracker.track(Events.PROFILE_WALLPOST, data, false);
	}

	private void EnableProfileCamera() {
		// Only the change from closed to open resets navigation and turns the camera on; loads
		// while the profile is already shown skip this.
		if (!profileCamera.isActiveAndEnabled) {
			ProfileNavigation.Clear();
			
			camOperator.TurnOn();
			NGUITools.SetActive(profileCamera.gameObject, true);
		}
	}


	public void GoBack() {
		MonoSingleton<NavigationTracker>.Instance.ExecuteBackAction(null);
	}

	public void SelectTab(ProfileTab selectTab) {
		if (tabController == null) {
			tabController = GetProfileElement("ProfileSideButtons").GetComponent<ProfileTabController>();
			// The callback is subscribed only when the controller is looked up here, so it is
			// attached once.
			tabController.GetComponent<TabButtonsController>().onTabSelected += OnTabSelected;
		}
		tabController.SelectTab(selectTab);
	}


	public void UpdateTabStats() {
		if (tabController == null) {
			tabController = GetProfileElement("ProfileSideButtons").GetComponent<ProfileTabController>();
		}
		tabController.UpdateProfileStats();
	}

	private void OnTabSelected(int index) {
		if (currentScreen == null) {
			return;
		}
		// Assumes the tab button order matches the ProfileTab values. Ignored when no screen is
		// registered yet.
		currentScreen.tab = (ProfileTab)index;
	}

	public void ClosePlayerProfile() {
		// Does nothing when the profile camera is not active, so repeated closes have no effect.
		if (!profileCamera.isActiveAndEnabled) {
			return;
		}
		camOperator.TurnOff();
		NotificationCenter.DefaultCenter.PostNotification (this, "OnClosePlayerProfile");

		ResourceCleaner.Instance.Release();
	}
	
	/// <summary>
	/// Returns the first direct child of rootGameObject whose name contains the given text, or
	/// null. Deeper descendants are not searched.
	/// </summary>
	public GameObject GetProfileElement(string gameObjectName) {
		Transform rootTransform = rootGameObject.transform;
		for (int i=0; i < rootTransform.childCount; i++) {
			var child = rootTransform.GetChild(i).gameObject;
			if (child.name.Contains(gameObjectName)) {
				return child;
			}
		}
		return null;
	}
}
