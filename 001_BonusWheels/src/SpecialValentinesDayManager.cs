/*
 * After a server sync, shows a seasonal gift popup when today's local date matches a fixed date
 * and the player's SeasonGift is 1 or less. Collecting sets SeasonGift to 2, saves, flushes data
 * to the server and shows the gift panel. Once a level load is announced, clicks are ignored.
 */
using System;
using UnityEngine;

public class SpecialValentinesDayManager : MonoBehaviour
{
	public GameObject valentinesDayPopup;

	public UIButton collectButton;

	public UIPanel giftPanel;

	private bool levelIsLoading;

	private DateTime valentinesDay = new DateTime(2014, 2, 14, 6, 0, 0, DateTimeKind.Local);

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	private void OnServerSync()
	{
		if (collectButton != null)
		{
			// Removing the handler before adding it keeps repeated syncs from stacking click
			// handlers.
			UIEventListener.Get(collectButton.gameObject).onClick -= onCollectClicked;
			UIEventListener.Get(collectButton.gameObject).onClick += onCollectClicked;
		}
		// Only year, month and day are compared, so the time part of the stored value has no
		// effect.
		if (valentinesDay.Year == DateTime.Now.Year && valentinesDay.Day == DateTime.Now.Day && valentinesDay.Month == DateTime.Now.Month && App.Player.Properties.SeasonGift <= 1)
		{
			OtherWindowsManager.Instance.ShowWindow(valentinesDayPopup);
		}
	}

	private void onCollectClicked(GameObject sender)
	{
		if (!levelIsLoading)
		{
			App.Player.Properties.SeasonGift = 2;
			App.Player.SaveState();
			DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
			NGUITools.SetActive(giftPanel.gameObject, true);
		}
	}

	private void OnLevelLoadingSoon()
	{
		levelIsLoading = true;
	}
}
