using System;
using System.Collections.Generic;

using pririto.storage;

// Represents player or cached player objects
public class PlayerMember : IProfileCellData 
{
	// reserved keys used when encoding/decoding
	public const string avatarKey = "avatar";
	public const string fbidKey = "fbid";
	
	public const string meKey = "me";
	
	public const string memberIdKey = "m_id";
	public const string nameKey = "name";
	public const string vipKey = "vip";
	public const string vipPointsGiftedKey = "vip_points_gifted";
	
	public const string achievementLevelKey = "achievement_level";
	
	// private secret id
	protected string memberId;
	
	// init values
	private int avatar = -1;
	
	
	// default constructor used to create objects
	public PlayerMember() { }
	
	// create copy from this one
	public PlayerMember(PlayerMember otherMember) 
	{
		LoadData(otherMember);
	}
	
	// create from raw data
	public PlayerMember(Dictionary<string, object> data)
	{
		LoadData(data);
	}
	
	// create from raw data
	public PlayerMember(JsonDictionary data)
	{
		LoadData(data);
	}
	
	// pull data from another player and populate
	protected void LoadData(PlayerMember otherMember)
	{
		Avatar = otherMember.avatar;
		fbid = otherMember.fbid;
		me = otherMember.me;
		memberId = otherMember.memberId;
		name = otherMember.name;
		vip = otherMember.vip;
		vipPointsRewarded = otherMember.vipPointsRewarded;
		AchievementLevel = otherMember.AchievementLevel;
	}
	
	// create an object from raw data
	public void LoadData(Dictionary<string, object> dataInput)
	{
		var data = new JsonDictionary(dataInput);
		LoadData(data);		
	}
	
	// populate from a json object which supports more advanced load metrics
	public virtual void LoadData(JsonDictionary data)
	{
		fbid = data.getString(fbidKey, string.Empty);
		me = data.getBool(meKey);
		memberId = data.getString(memberIdKey, string.Empty);	
		Avatar = data.getInt(avatarKey, 0);
		name = data.getString(nameKey, string.Empty);
		vip = Math.Max(data.getInt(vipKey, 0), 1);
		vipPointsRewarded = data.getInt(vipPointsGiftedKey, 0);
		AchievementLevel = data.getInt(achievementLevelKey, 0);
		
		// needed during transition from hard me ids to seperate secret id math
		if (me) 
			memberId = meKey;
	}
	
	// download or file encode this object
	// needs to match DateLog.cs format of sending down aome info
	public virtual Dictionary<string, object> encode()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add(PlayerMember.avatarKey, Avatar);
		data.Add(PlayerMember.fbidKey, fbid);
		data.Add(PlayerMember.meKey, me);
		data.Add(PlayerMember.memberIdKey, memberId);
		data.Add(PlayerMember.nameKey, name);
		data.Add(PlayerMember.vipKey, vip);

		return data;
	}
	
	public virtual PlayerMember Clone()
	{
		var newMember = new PlayerMember();
		newMember.Avatar = Avatar;
		newMember.fbid = fbid;
		newMember.me = me;
		newMember.memberId = memberId;
		newMember.name = name;
		newMember.vip = vip;
		return newMember;
	}
	
	public override bool Equals(object obj) 
	{
            if (obj == null)
                return false;
         
            var member = obj as PlayerMember;
            if (member == null)
                return false;
         
            return string.Equals(this.MemberId, member.MemberId);
	}
	public bool Equals(PlayerMember member) 
	{
            if (member == null)
                return false;
         
            return string.Equals(this.MemberId, member.MemberId);
	}
	
	public override int GetHashCode()
	{
		return MemberId == null ? 0 : MemberId.GetHashCode();
	}
	
	// getter / setters ////////////////////////////////
	
	public int Avatar
	{
		get
		{
			return avatar;
		}
		set
		{
			if (value != -1)
            {
				avatar = value;
            }
			if (avatar != -1)
            {
				return;
            }
			
			avatar = DefaultAvatarsHandler.GetAvatarIdByPlayerId(memberId);
		}
	}	
	
	public string fbid { get; set; }
	public bool me { get; set; }	
	
	// do not expose the secret id variable directly

	public string MemberId
	{
		get 
		{
			if (!string.IsNullOrEmpty(memberId))
			{
				return memberId;	
			}
			if (me)
			{
				return meKey;
			}
			return null;
		}
	}

	public string name { get; set; }
	public int vip { get; set; }
	public int vipPointsRewarded { get; set; }
	
	#region IProfileCellData implementation
	public ProfileCellType cellType
	{
		get 
		{
			return ProfileCellType.PLAYER;
		}
	}
	public bool isNew{ get; set; }
	#endregion
	
	public int AchievementLevel { get; set; }
	
	public override string ToString()
	{              
		return string.Format("[PlayerMember me: {0} id:{1} avatar:{2} name:{3} fbid:{4}]", me, memberId, Avatar, name, fbid);
	}
}
