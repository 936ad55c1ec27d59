using UnityEngine;

// The player's friends to donate to: tapping one makes a share of the player's winnings go to that friend (see
// DonationsManager); tapping the friend already chosen stops the donations.
public class DonateListFlyout : PlayerPlateList
{
	[SerializeField] private UILabel donatingLabel;

	void OnEnable()
	{
		PlayerProfile me = SocialManager.Instance.GetCachedProfile("me");
		ShowMembers(me == null ? null : me.friends, OnFriendTapped);
		UpdateDonatingLabel();
	}

	private void OnFriendTapped(PlayerMember friend)
	{
		DonationsManager.donatingTo = DonationsManager.donatingTo == friend.MemberId ? null : friend.MemberId;
		UpdateDonatingLabel();
		Close();
	}

	private void UpdateDonatingLabel()
	{
		PlayerMember friend = DonationsManager.isDonating ? SocialManager.Instance.GetCachedMember(DonationsManager.donatingTo, false) : null;
		donatingLabel.text = friend == null ? string.Empty : string.Format(Localization.Localize("donating_to", "Donating to {0}"), friend.name);
	}
}
