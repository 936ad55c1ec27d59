using UnityEngine;

// Activity on the player's own profile that arrived since the profile was last fetched: wall posts newer than the
// newest one seen before (marked new for the wall's list) and followers beyond the count seen before.
public class ProfileStats
{
	private const string KEY_LAST_WALL_POST = "profile_stats_last_wall_post";
	private const string KEY_FOLLOWERS = "profile_stats_followers";

	private int newWallPosts;
	private int newFollowers;

	public int NewActivity
	{
		get { return newWallPosts + newFollowers; }
	}

	public void UpdatePlayerStats()
	{
		PlayerProfile me = MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile("me");
		if (me == null)
		{
			return;
		}

		int lastSeenPost = PlayerPrefs.GetInt(KEY_LAST_WALL_POST, 0);
		int newestPost = lastSeenPost;
		newWallPosts = 0;
		foreach (WallPost post in me.WallPosts)
		{
			post.isNew = post.timestamp > lastSeenPost;
			if (post.isNew)
			{
				newWallPosts++;
			}
			newestPost = Mathf.Max(newestPost, post.timestamp);
		}

		int followers = me.followersCount;
		newFollowers = Mathf.Max(0, followers - PlayerPrefs.GetInt(KEY_FOLLOWERS, 0));

		PlayerPrefs.SetInt(KEY_LAST_WALL_POST, newestPost);
		PlayerPrefs.SetInt(KEY_FOLLOWERS, followers);
	}

	public void ClearStats()
	{
		newWallPosts = 0;
		newFollowers = 0;
	}
}
