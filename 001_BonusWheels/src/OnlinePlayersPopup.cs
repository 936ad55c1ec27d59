/*
 * Each enable asks SocialDelegator for the online list. The answer handler, subscribed once in
 * Awake, fills the count and rebuilds the plates. A failed request shows the empty label with a
 * blank count.
 */
using UnityEngine;
using System.Collections.Generic;

// The members online now; tapping one opens that member's profile.
public class OnlinePlayersPopup : PlayerPlateList
{
	[SerializeField] private UILabel countLabel;

	protected override void Awake()
	{
		base.Awake();
		SocialDelegator.Get(this).onOnlinePlayers += OnOnlinePlayers;
	}

	void OnEnable()
	{
		SocialDelegator.Get(this).GetOnlinePlayers();
	}

	private void OnOnlinePlayers(bool success, List<PlayerMember> players)
	{
		countLabel.text = success ? SocialManager.Instance.OnlineMembersCount.ToString() : string.Empty;
		ShowMembers(success ? players : null, ShowProfile);
	}

	private void ShowProfile(PlayerMember member)
	{
		Close();
		UIPlayerProfileHandler.ShowPlayerProfile(member);
	}
}
