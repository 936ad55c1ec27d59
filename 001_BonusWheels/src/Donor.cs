/*
 * Represents a donation attached to a player. The base player fields are copied from a member
 * obtained through SocialManager, and one decimal amount is read from whichever donation key is
 * present. LoadData expects a member id under the donor key, while LoadFromLocal expects the
 * nested member dictionary that encode writes.
 */
using System;
using System.Collections.Generic;
using pririto.storage;

public class Donor : PlayerMember
{
	public const string lifetimeKey = "lifetime";
	public const string monthlyKey = "monthly";
	public const string uncollectedKey = "uncollected";
	public const string donorKey = "donor";
	
	public Donor ()
	{
	}
	
	public decimal donation { get; set; }
	public bool isCollected{ get; set; }

	public override void LoadData (JsonDictionary data)
	{		
		// load in our base class data from the cached donor
		var otherObj = data.getString(donorKey, string.Empty);
		if (otherObj != null)
		{
			LoadData(MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedMember(otherObj, true));
		}
		
		// Keys are checked in the order lifetime, monthly, uncollected, and only the first one
		// found is read; e.g. with monthly 5 and uncollected 3 both present, donation becomes 5
		// and isCollected is left unchanged.
		if (data.Contains(lifetimeKey))
		{
			donation = data.getDecimal(lifetimeKey, 0);
		}
		else if (data.Contains(monthlyKey))
		{
			donation = data.getDecimal(monthlyKey, 0);
		}
		else if (data.Contains(uncollectedKey))
		{
			donation = data.getDecimal(uncollectedKey, 0);
			isCollected = false;
		}
	}
	
	public void LoadFromLocal(JsonDictionary data)
	{
		if (data.Contains(donorKey))
		{
			PlayerMember donor = MonoSingletonSelfGenerating<SocialManager>.Instance.AddPlayerMember(data.getJsonDictionary(donorKey));
			LoadData(donor);
		}
		
		if (data.Contains(lifetimeKey))
		{
			donation = data.getDecimal(lifetimeKey, 0);
		}
		else if (data.Contains(monthlyKey))
		{
			donation = data.getDecimal(monthlyKey, 0);
		}
		else if (data.Contains(uncollectedKey))
		{
			donation = data.getDecimal(uncollectedKey, 0);
			isCollected = false;
		}
	}
	
	public override Dictionary<string, object> encode ()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(donorKey, base.encode());

		// The amount is always written under the uncollected key, so reading it back through
		// LoadFromLocal takes the uncollected branch and sets isCollected to false.
		data.Add(uncollectedKey, donation.ToString());
		
		return data;
	}
}
