using System;
using System.Collections.Generic;
using System.Linq;
using pririto.storage;


public class PlayerProfile : PlayerMember
{
	// reserved keys must match DateLog.cs which handles all dishing out stuff
	public const string BestBalanceKey = "balance";
	public const string BiggestWinKey = "win";
	
	// reserved keys used when encoding/decoding
	public const string locationKey = "location";  // text describing where I live
	public const string vipPointsKey = "vip_points"; // how many points I've accumulated
	
	public const string currentBalanceKey = "current_balance"; // balance I'm using to play, comes from game - not club profile
	
	public const string monthlyKey = "monthly";
	public const string lifetimeKey = "total_received_donations";

	public const string clubNameKey = "club_name";
	public const string clubPublicIdKey = "club_public_id";
	public const string clubRankKey = "club_previous_rank";
	public const string clubMemberRankKey = "member_previous_rank";
	
	public const string levelKey = "level";
	public const string experienceKey = "experience";
	
	public const string achievementLevelKey = "achievement_level";
	
	// ami
	public const string myMebershipIdKey = "my_m_id";
	public const string ambassadorPointsKey = "amb_points";
	public const string ambassadorLinkCodeKey = "amb_code";
	public const string ambassadorIdKey = "amb";
	public const string ambLastCollectedUTCKey = "amb_collected";

	// vars
	private string location = "Slotsville, USA";
	private DateTime lastUpdate = DateTime.MinValue;

	private List<WallPost> wallPosts = new List<WallPost>();
	private List<Donor> lifetimeDonors = new List<Donor>();
	private List<Donor> monthlyDonors = new List<Donor>();

	private Dictionary<String, Relations> relations = new Dictionary<String, Relations>();	
	
	// min constructor
	public PlayerProfile() : base() { }
		
	public PlayerProfile(string memberId) : base() { this.memberId = memberId; }
		
	public PlayerProfile(PlayerMember member) : base(member) { }
	
	
	// propertees /////////////////////
	
	public decimal bestBalance { get; set; }
	public decimal biggestWin { get; set; }
	public decimal currentBalance { get; set; }
	public int vipPoints { get; set; }
	
	public string Location
	{
		get
		{
			return location;
		}
		set
		{
			if (String.IsNullOrEmpty(value.Trim()))
			{
				value = "Slotsville, USA"; // default version if none found
			}
			location = value;
		}
	}
	
	
	public int level { get; set; }
	public decimal experience { get; set; }
		
	public string myMemberId { get; private set; }
	public int ambassadorPoints{ get; set; }
	public string ambassadorLinkCode { get; private set; }
	public string ambassadorId { get; private set; }
	public DateTime ambLastCollectedUTC { get; private set; }
	
	
	// how much money did the local player donate in aggregate during the month?
	//  -- this includes everyone who has donated across all the players donatied to
	public decimal monthlyDonationReceivedByPlayer {get;set;}
	public decimal lifetimeDonationReceivedByPlayer { get; set; }
	
	
	public DateTime LastUpdate
	{	get { return lastUpdate; }
		set	{ lastUpdate = value;	}
	}

	public bool needToUpdate { get; set; }
		
		
	public string ClubName {get;set;}
	public string ClubPublicId {get;set;}
	public int ClubRank {get;set;}
	public int ClubMvp {get;set;}
	
	
	/// <summary>
	/// Gets the followers count
	/// </summary>
	public int followersCount
	{
		get 
		{
			return CalculateList(delegate(Relations relation) { return relation.IsFollowingMe; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey), false
				).Count;
		}
	}
	
	/// <summary>
	/// Gets the following count
	/// </summary>
	public int followingCount
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.IFollow; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey), false).Count;
		}
	}
		
	/// <summary>
	/// Gets the friends count
	/// </summary>
	public int friendsCount
	{
		get
		{
			return CalculateList(
				delegate(Relations relation)
					{return relation.IsMyFriend;},
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey), false).Count;
		}
	}
	
	/// <summary>
	/// Gets the recruits count
	/// </summary>
	public int recruitsCount
	{
		get
		{
			return CalculateList(delegate (Relations relation) { return relation.IsMyRecruit; },
								 MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey), false
								 ).Count;
		}
	}
	
	/// <summary>
	/// Gets the followers
	/// </summary>
	/// <value>
	/// The followers
	/// </value>
	public List<PlayerMember> followers
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.IsFollowingMe; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey));
		}
	}
		
	/// <summary>
	/// Gets the following
	/// </summary>
	/// <value>
	/// The following.
	/// </value>
	public List<PlayerMember> following
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.IFollow; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey));
		}
	}
	
	/// <summary>
	/// Gets the friends
	/// </summary>
	/// <value>
	/// The friends
	/// </value>
	public List<PlayerMember> friends {
		get {
			return CalculateList(delegate(Relations relation) { return relation.IsMyFriend; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey));
		}
	}
	
	/// <summary>
	/// Gets the blocked.
	/// </summary>
	/// <value>
	/// The blocked.
	/// </value>
	public List<PlayerMember> blocked
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.IBlocked; });
		}
	}
	
	/// <summary>
	/// Gets the recruits
	/// </summary>
	public List<PlayerMember> recruits
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.IsMyRecruit; }, 
				MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile(meKey));
		}
	}
	
	/// <summary>
	/// Gets the members blocking me.
	/// </summary>
	/// <value>
	/// The blockers.
	/// </value>
	public List<PlayerMember> blockers
	{
		get
		{
			return CalculateList(delegate(Relations relation) { return relation.BlockingMe; });
		}
	}

	/// <summary>
	/// Gets or sets the wall posts.
	/// </summary>
	/// <value>
	/// The wall posts.
	/// </value>
	public List<WallPost> WallPosts
	{
		get { return wallPosts; }
		set { wallPosts = value; }
	}

	/// <summary>
	/// Gets or sets the life time donors.
	/// </summary>
	/// <value>
	/// The life time donors.
	/// </value>
	public List<Donor> LifeTimeDonors
	{
		get { return lifetimeDonors; }
		set { lifetimeDonors = value; }
	}

	/// <summary>
	/// Gets or sets the monthly donors.
	/// </summary>
	/// <value>
	/// The monthly donors.
	/// </value>
	public List<Donor> MonthlyDonors
	{
		get { return monthlyDonors;	}
		set { monthlyDonors = value; }
	}
	
	
	public override void LoadData(JsonDictionary data)
	{
		// load in our base class data first
		base.LoadData(data);
		
		// now unpack the essential data for this object
		bestBalance = data.getDecimal(BestBalanceKey, 0); 
		biggestWin = data.getDecimal(BiggestWinKey, 0);
		
		// location
		Location = data.getString(locationKey, String.Empty);
		vipPoints = data.getInt(vipPointsKey, 0);
		currentBalance = data.getDecimal(currentBalanceKey, 0);
		
		monthlyDonationReceivedByPlayer = data.getDecimal(monthlyKey, 0);
		
		ClubName = data.getString(clubNameKey, String.Empty);
		ClubPublicId = data.getString(clubPublicIdKey, string.Empty);
		ClubRank = data.getInt(clubRankKey, 0);
		ClubMvp = data.getInt(clubMemberRankKey, 0);
		
		level = data.getInt(levelKey, 0);
		experience = data.getDecimal(experienceKey, 0);
		
		lifetimeDonationReceivedByPlayer = data.getDecimal(lifetimeKey, 0);
		
		// ami
		ambassadorPoints = data.getInt(ambassadorPointsKey, 0);
		ambassadorLinkCode = data.getString(ambassadorLinkCodeKey, String.Empty);
		ambassadorId = data.getString(ambassadorIdKey, String.Empty);
		
		// we could not have a link code but we'd always have a member key, so favor the link code first
		myMemberId = String.IsNullOrEmpty(ambassadorLinkCode) ? data.getString(myMebershipIdKey, String.Empty) : ambassadorLinkCode;
	}	
#region	relationship API
	public void ClearBlocks()
	{
		foreach (var relation in relations.Values)
			relation.IBlocked = false;
	}
	
	public void ClearBlockingMe()
	{
		foreach (var relation in relations.Values)
			relation.BlockingMe = false;
	}
	
	public void ClearFollowers()
	{
		foreach (var relation in relations.Values)
			relation.IsFollowingMe = false;
	}

	/// <summary>
	/// Clears the following.
	/// </summary>
	public void ClearFollowing()
	{
		foreach (var relation in relations.Values)
			relation.IFollow = false;
	}

	/// <summary>
	/// Clears my recruits.
	/// </summary>
	public void ClearRecruits()
	{
		foreach (var relation in relations.Values)
			relation.IsMyRecruit = false;
	}

	/// <summary>
	/// Clears the relations.
	/// </summary>
	public void ClearRelations()
	{
		relations.Clear();
	}

	public void SetBlocked(string memberId, bool value)
	{
		Relations relation = FindOrCreateRelations(memberId);
		relation.IBlocked = value;
	}

	/// <summary>
	/// Sets my following status.
	/// </summary>
	/// <param name="memberId">Member id.</param>
	/// <param name="value">Value.</param>
	public void SetFollowing(string memberId, bool value)
	{
		Relations relation = FindOrCreateRelations(memberId);
		relation.IFollow = value;
	}

	public void SetIsFollowingMe(string memberId, bool value)
	{
		Relations relation = FindOrCreateRelations(memberId);
		relation.IsFollowingMe  = value;
	}
	
	/// <summary>
	/// Sets my recruiting status.
	/// </summary>
	/// <param name="memberId">Member id.</param>
	/// <param name="value">Value.</param>
	public void SetMyRecruit(string memberId, bool value)
	{
		Relations relation = FindOrCreateRelations(memberId);
		relation.IsMyRecruit = value;
	}

	public void SetIsBlockingMe(string memberId, bool value)
	{
		Relations relation = FindOrCreateRelations(memberId);
		relation.BlockingMe = value;
	}
	
	/// <summary>
	/// Determines whether the this instance can see player with the specified memberId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is visible the specified memberId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='memberId'>
	/// Member identifier.
	/// </param>
	public bool IsVisible(string memberId)
	{
		if (IsBlockedMember(memberId)) 
			return false;
		
		if (IsBlockingMe(memberId))
			return false;	
		
		return true;
	}
	
	/// <summary>
	/// Determines whether the the profile relations is blocked with the specified memberId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is blocked the specified memberId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name="memberId">Member identifier.</param>
	public bool IsBlockedMember(string memberId)
	{
		if (!relations.ContainsKey(memberId))
			return false;
		
		return relations[memberId].IBlocked;
	}
	
	/// <summary>
	/// Determines whether is blocking me by the specified memberId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is blocking me the specified memberId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name="memberId">Member identifier.</param>
	public bool IsBlockingMe(string memberId)
	{
		if (!relations.ContainsKey(memberId))
			return false; 
		
		return relations[memberId].BlockingMe;
	}
	
	/// <summary>
	/// Determines whether is following member the specified memberId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the profile is following the specified memberId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name="memberId">The memberId to check if we are following</param>
	public bool IsFollowingMember(string memberId)
	{
		if (!relations.ContainsKey(memberId))
			return false;
		
		return relations[memberId].IFollow;
	}

	public bool IsFollowerMember(string memberId)
	{
		if(!relations.ContainsKey(memberId))
			return false;
		
		return relations[memberId].IsFollowingMe;
	}
	
	/// <summary>
	/// Determines whether the the profile is a friend with the specified memberId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is friend the specified memberId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name="memberId">Member id.</param>
	public bool IsFriend(string memberId)
	{
		if (!relations.ContainsKey(memberId))
			return false;
		
		return relations[memberId].IsMyFriend;
	}

	public string GetRelation(string memberId)
	{
		if (!relations.ContainsKey(memberId))
		{
			return "Other";
		}

		if (IsFriend(memberId))
			return "friends";
		else if (IsFollowingMember(memberId))
			return "following";
		else if (IsFollowerMember(memberId))
			return "follower";
		else
			return "Other";
	}

	private Relations FindOrCreateRelations(string memberId)
	{
		#region read in the relations list of a memberId
		if (relations.ContainsKey(memberId))
		{
			return relations[memberId];			
		}

		Relations relation = new Relations();
		relations[memberId] = relation;
		#endregion
		return relations[memberId];			
	}

	/// <summary>
	/// Calculates the list.
	/// </summary>
	/// <returns>
	/// The list.
	/// </returns>
	/// <param name='evaluation'>
	/// Returns true or false indicating the filter requirements were met.
	/// </param>
	/// <param name='fullDefinitions'>
	/// Should members be returns with all data populated by default, pass false if you only want member ids (so just a cheap pointer to data elsewhere).
	/// </param>
	private List<PlayerMember> CalculateList(RelationEvaluation evaluation,
		PlayerProfile viewer = null,
		bool fullDefinitions = true)
	{
		var filteredRelations = relations.Where(r => evaluation(r.Value));

		var output = new List<PlayerMember>();
		
		// now create a list of pointers to full member objects from the cache
		//	so we have full objects that we can then reutnr in this list we generate
		var cache = MonoSingletonSelfGenerating<SocialManager>.Instance;
		filteredRelations.Select(r => r.Key).ToList().ForEach(delegate(string memberId) 
		{ 
			var member = cache.GetCachedMember(memberId, fullDefinitions);
			
			// checks players visibility
			if (viewer != null && !viewer.IsVisible(memberId))
				return;
			
			output.Add(member);
		});
		return output;
	}
	
	/// <summary>
	/// Relations list tester.
	/// </summary>
	private delegate bool RelationEvaluation(Relations relation);

#endregion	
	
	// nice formated description of our contents
	public override string ToString()
	{              
		return string.Format("[PlayerProfile id:{0} avatar:{1} name:{2} fbid:{3}]", this.MemberId, this.Avatar, this.name, this.fbid);
	}
	
	private void DumpRelations()
	{
	}

}
