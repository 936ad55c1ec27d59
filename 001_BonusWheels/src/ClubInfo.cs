/*
 * Builds a club from the server's JSON, with empty-string and zero defaults for missing fields.
 * Each member entry becomes a PlayerMember, and the one flagged me becomes userMemberInfo. If none
 * is flagged, a new member is filled from the social manager's player properties, flagged me and
 * appended, so userMemberInfo is never null afterwards.
 */
using System.Collections.Generic;
using pririto.storage;

// A club as the server describes it, with the player's own entry among its members.
public class ClubInfo
{
	public string publicId;
	public string name;
	public int rank;
	public decimal points;
	public List<PlayerMember> members = new List<PlayerMember>();
	public PlayerMember userMemberInfo;

	public ClubInfo(JsonDictionary data)
	{
		publicId = data.getString("public_id", string.Empty);
		name = data.getString("name", string.Empty);
		rank = data.getInt("rank", 0);
		points = data.getDecimal("points", 0);
		// A missing member list is read as empty, which leads to the added player entry below.
		List<object> memberList = data.getList("members") ?? new List<object>();
		foreach (object memberData in memberList)
		{
			PlayerMember member = new PlayerMember((Dictionary<string, object>)memberData);
			members.Add(member);
			// If more than one entry is flagged me, the last one is kept.
			if (member.me)
			{
				userMemberInfo = member;
			}
		}
		if (userMemberInfo == null)
		{
			userMemberInfo = new PlayerMember();
			MonoSingletonSelfGenerating<SocialManager>.Instance.SetPlayerProperties(userMemberInfo);
			userMemberInfo.me = true;
			members.Add(userMemberInfo);
		}
	}
}
