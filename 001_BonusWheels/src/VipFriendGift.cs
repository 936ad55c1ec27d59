// VIP points that a friend gave the player.
public class VipFriendGift
{
	public string memberId;
	public string name;
	public int vipPoints;
}
