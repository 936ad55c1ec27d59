// A row of a ranked player list: place, name and avatar sprite ("fb-<fbid>" for a Facebook picture).
public class PlayerRank
{
	public int Index { get; set; }
	public string PlayerName { get; set; }
	public string AvatarName { get; set; }

	public PlayerRank(int index, PlayerMember member)
	{
		Index = index;
		PlayerName = member.name;
		AvatarName = member.Avatar == AvatarSlot.FacebookAvatar && !string.IsNullOrEmpty(member.fbid)
			? "fb-" + member.fbid
			: AvatarAtlasLoader.Instance.GetSpriteFromIndex(member.Avatar);
	}
}
