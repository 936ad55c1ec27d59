/*
 * Rebuilds the list on every enable and after each unblock from the cached "me" profile, dropping
 * null entries.
 */
using UnityEngine;
using System.Collections.Generic;

// The members the player blocked; tapping one unblocks that member.
public class BlockedPlayersListPopup : PlayerPlateList
{
	void OnEnable()
	{
		Refresh();
	}

	private void Refresh()
	{
		PlayerProfile me = SocialManager.Instance.GetCachedProfile("me");
		List<PlayerMember> blocked = new List<PlayerMember>();
		// With no cached profile, the list shows empty.
		if (me != null)
		{
			blocked = me.blocked.FindAll(m => m != null);
		}
		ShowMembers(blocked, Unblock);
	}

	private void Unblock(PlayerMember member)
	{
		SocialManager.Instance.UnblockMember(member.MemberId);
		Refresh();
	}
}
