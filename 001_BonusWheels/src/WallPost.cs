/*
 * A wall message whose player fields come from the cached member named under the poster key, plus
 * its message text and integer timestamp.
 */
using pririto.storage;

public class WallPost : PlayerMember
{
	// reserved keys usec when encoding/decoding
	public const string messageKey = "message";
	public const string timestampKey = "timestamp";
	public const string posterKey = "poster";

	public WallPost ()
	{
	}
	
	
	public string message { get; set; }
	public int timestamp { get; set; }
	
	public override void LoadData(JsonDictionary data)
	{		
		// load in our base class data from the cached poster
		var otherObj = data.getString(posterKey, string.Empty);
		// With no poster id the player fields are left as they were, because the base LoadData is
		// not called here.
		if (!string.IsNullOrEmpty(otherObj))
		{
			LoadData(MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedMember(otherObj, true));
		}

		message = data.getString(messageKey, string.Empty);
		timestamp = data.getInt(timestampKey, 0);	
	}
	
	public override string ToString()
	{
		return string.Format("[WallPost Message:{0} TimeStamp {1}]", message, timestamp);
	}
}
