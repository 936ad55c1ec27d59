/*
 * The labels fill from the club manager on enable, after each club sync response and after
 * collecting; close only deactivates the panel.
 */
using UnityEngine;

// The day's club report: the player's club, its rank and points, the player's contribution, and the club rewards
// waiting to be collected.
public class UIClubsDailyReport : MonoBehaviour
{
	[SerializeField] private UILabel clubNameLabel;
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel contributionLabel;
	[SerializeField] private UILabel rewardsLabel;
	[SerializeField] private GameObject collectButton;
	[SerializeField] private GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick += OnCollect;
		UIEventListener.Get(closeButton).onClick += OnClose;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubSyncResponse");
	}

	void OnEnable()
	{
		// A sync is requested each time the panel opens; the panel shows the cached data at once
		// and again on OnClubSyncResponse.
		ClubManager.Instance.sync(false);
		Refresh();
	}

	private void OnClubSyncResponse()
	{
		Refresh();
	}

	private void Refresh()
	{
		ClubInfo club = ClubManager.userClubInfo;
		// Without a club the name shows the localized no-club text and the rank stays empty.
		clubNameLabel.text = club == null ? Localization.Localize("no_club", "No club yet") : club.name;
		rankLabel.text = club == null ? string.Empty : Ordinal.GetOrdinalFormat(club.rank);
		contributionLabel.text = ClubManager.Instance.LocalClubContribution.ToString(Game.numberFormatInt);
		rewardsLabel.text = ClubManager.numRewards.ToString();
		// Collect shows only when at least one reward is waiting.
		NGUITools.SetActive(collectButton, ClubManager.numRewards > 0);
	}

	private void OnCollect(GameObject sender)
	{
		ClubManager.Instance.CollectRewards();
		Refresh();
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
