/*
 * On enable, asks for the donations of the profile being viewed, or of "me". The answer arrives
 * through OnDonations, which shows the donors, with a failed request showing an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

// The members who gave the profile's owner the most this month; tapping one opens that member's profile.
public class TopDonorsFlyout : PlayerPlateList
{
	protected override void Awake()
	{
		base.Awake();
		// Subscribed once in Awake, so repeated enables add no extra handlers.
		SocialDelegator.Get(this).onDonations += OnDonations;
	}

	void OnEnable()
	{
		bool other = UIPlayerProfileHandler.IsOtherPlayerMode;
		SocialDelegator.Get(this).GetDonations(other ? MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.MemberId : "me");
	}

	private void OnDonations(bool success, PlayerProfile profile)
	{
		List<PlayerMember> donors = new List<PlayerMember>();
		if (success)
		{
			List<Donor> sorted = new List<Donor>(profile.MonthlyDonors);
			// Comparing b to a sorts from the largest donation down.
			sorted.Sort((a, b) => b.donation.CompareTo(a.donation));
			donors.AddRange(sorted.ConvertAll(d => (PlayerMember)d));
		}
		ShowMembers(donors, ShowProfile);
	}

	private void ShowProfile(PlayerMember member)
	{
		Close();
		UIPlayerProfileHandler.ShowPlayerProfile(member);
	}
}
