/*
 * Opens the achievement flyout at one of three anchor points and relays achievement events as
 * delayed OnUpdate notifications. ShowFlyout loads the prefab and the per-anchor layouts on first
 * use. It then either creates the flyout under the given parent or falls back to the
 * connectionless popup window. The showingFlyout flag blocks further flyouts until an
 * OnCloseAchievementFlyout notification clears it. OnServerUpdate and OnTaskCompleted
 * notifications each start a coroutine that posts OnUpdate one second later; task completions keep
 * their original sender and data.
 */
using UnityEngine;
using System.Collections;

public class AchievementLevelUIHandler : MonoSingletonSelfGenerating<AchievementLevelUIHandler>
{
	public enum FlyoutPoint { Lobby, Profile, Banner }

	public const string OnUpdate = "OnUpdate";

	private GameObject flyoutPrefab;
	private bool showingFlyout = false;
	private LogicTransform[] flyoutSetup = null;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCloseAchievementFlyout");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerUpdate");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnTaskCompleted");
	}

	public void ShowFlyout(GameObject parent, FlyoutPoint currentPoint)
	{
		// A second request is ignored while a flyout is open, even for a different anchor point.
		if (showingFlyout == true)
		{
			return;
		}

		if (flyoutPrefab == null)
		{
			LoadFlyoutConfig();
		}

		showingFlyout = true;

		// The popup window is used when no parent is given, or when the prefab could not be loaded
		// even after LoadFlyoutConfig.
		AchievementFlyout flyout = parent == null || flyoutPrefab == null ? 
			ConnectionlessPopupManager.GetWindow<AchievementFlyout>() : NGUITools.AddChild(parent, flyoutPrefab).GetComponent<AchievementFlyout>();
		// The FlyoutPoint value indexes flyoutSetup directly, so the enum order Lobby, Profile,
		// Banner must match entries 0, 1 and 2 in LoadFlyoutConfig.
		flyout.SetupContent(flyoutSetup[(int)currentPoint]);

		// Show window
		if (parent == null || flyoutPrefab == null)
		{
			ConnectionlessPopupManager.EnableWindow<AchievementFlyout>(128);
		}
		else
		{
			NGUITools.SetActive(flyout.gameObject, true);
		}
	}

	private void OnServerUpdate()
	{
		StartCoroutine(SilentUpdate());
	}
	private void OnTaskCompleted(Notification notif)
	{
		StartCoroutine(SilentUpdate(new Notification(notif.sender, OnUpdate, notif.data)));
	}

	private IEnumerator SilentUpdate(Notification notif = null)
	{
		yield return new WaitForSeconds(1f);
		if (notif != null)
		{
			NotificationCenter.DefaultCenter.PostNotification(notif);
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification(this, OnUpdate);
		}
	}

	void LoadFlyoutConfig()
	{
		flyoutPrefab = SlotsResources.Load<GameObject>("MonolithWindows/AchievementFlyout", ".prefab", true);
		// There is one layout per FlyoutPoint. Only the Banner entry (2) enables the close button
		// and disables the pointer.
		flyoutSetup = new LogicTransform[3];
		flyoutSetup[0] = new LogicTransform("Monolith", new Vector3(162, -280, 0), new Vector3(1, 1, 1), false, true, new Vector3(-184, 272, 0));
		flyoutSetup[1] = new LogicTransform("NGUI2D_PlayerProfile", new Vector3(510, -300, 0), new Vector3(1, 1, 1), false, true, new Vector3(110, 272, 0));
		flyoutSetup[2] = new LogicTransform("Monolith", new Vector3(110, -70, 0), new Vector3(1.25f, 1.2f, 1.25f), true, false, new Vector3(110, 272, 0));
	}

	void OnCloseAchievementFlyout()
	{
		showingFlyout = false;
	}
}

/// <summary>
/// Layout data handed to AchievementFlyout.SetupContent: the target layer name, position and scale,
/// flags for a close button and a pointer, and a tab position.
/// </summary>
public class LogicTransform
{
	public Vector3 scale;
	public Vector3 position;
	public string layer;
	public bool withCloseButton;
	public bool withPointer;
	public Vector3 tabPosition;

	public LogicTransform(string layer, Vector3 position, Vector3 scale, bool withCloseButton, bool withPointer, Vector3 tabPosition)
	{
		this.layer = layer;
		this.position = position;
		this.scale = scale;
		this.withCloseButton = withCloseButton;
		this.withPointer = withPointer;
		this.tabPosition = tabPosition;
	}
}
