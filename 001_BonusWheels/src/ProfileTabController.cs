/*
 * Keeps only the current tab's page active. Tab button clicks and SelectTab both set CurrentTab
 * and then call ShowPage. HideAllTabs blanks every page until the next profile update clears
 * pagesHidden. UpdateProfileStats reads the handler's current profile to set the bubble and the
 * counter.
 */
using UnityEngine;

// The profile's side tabs: each tab button (through TabButtonsController) shows its page once the profile is loaded;
// the buttons carry counters and new-activity bubbles.
[RequireComponent(typeof(TabButtonsController))]
public class ProfileTabController : MonoBehaviour
{
	/// <summary>
	/// Pages are indexed by the ProfileTab value, so their order must match the enum.
	/// </summary>
	[SerializeField] private GameObject[] tabPages = new GameObject[2];

	private TabButtonsController buttons;
	private bool pagesHidden;

	public ProfileTab CurrentTab { get; private set; }

	void Awake()
	{
		buttons = GetComponent<TabButtonsController>();
		buttons.onTabSelected += OnTabSelected;
		NotificationCenter.DefaultCenter.AddObserver(this, UIPlayerProfileHandler.OnPlayerProfileUpdate);
	}

	public void SelectTab(ProfileTab tab)
	{
		CurrentTab = tab;
		// SelectTab can be called before Awake has run, so the buttons component is fetched here
		// if it is still missing.
		if (buttons == null)
		{
			buttons = GetComponent<TabButtonsController>();
		}
		buttons.SelectTab((int)tab);
		// While pagesHidden is set, ShowPage does nothing, so a tab chosen after HideAllTabs only
		// appears after the next profile update.
		ShowPage();
	}

	public void HideAllTabs()
	{
		pagesHidden = true;
		foreach (GameObject page in tabPages)
		{
			NGUITools.SetActive(page, false);
		}
	}

	public void UpdateProfileStats()
	{
		PlayerProfile profile = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile;
		if (profile == null || buttons == null)
		{
			return;
		}
		// New posts are only counted on the player's own profile. The bubble goes on the Profile
		// tab, while the WallPost tab shows the total post count.
		int newPosts = profile.me ? profile.WallPosts.FindAll(p => p.isNew).Count : 0;
		buttons.UpdateBubbleIcon((int)ProfileTab.Profile, newPosts);
		buttons.UpdateCounterTabLabel((int)ProfileTab.WallPost, profile.WallPosts.Count.ToString());
	}

	private void OnTabSelected(int index)
	{
		CurrentTab = (ProfileTab)index;
		ShowPage();
	}

	private void OnPlayerProfileUpdate()
	{
		pagesHidden = false;
		ShowPage();
		UpdateProfileStats();
	}

	private void ShowPage()
	{
		if (pagesHidden)
		{
			return;
		}
		for (int i = 0; i < tabPages.Length; i++)
		{
			NGUITools.SetActive(tabPages[i], i == (int)CurrentTab);
		}
	}
}
