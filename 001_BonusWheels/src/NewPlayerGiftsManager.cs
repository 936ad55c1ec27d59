using UnityEngine;
using System.Collections.Generic;

// New players the server lets this player send a welcome gift to (filled from the new_player_gifts answer).
public class NewPlayerGiftsManager : MonoBehaviour
{
	private List<PlayerMember> playersToGift = new List<PlayerMember>();

	public List<PlayerMember> PlayersToGift
	{
		get { return playersToGift; }
		set { playersToGift = value; }
	}
}
