// What the profile's owner and one other member are to each other.
public class Relations
{
	public bool IFollow { get; set; }
	public bool IsFollowingMe { get; set; }
	public bool IBlocked { get; set; }
	public bool BlockingMe { get; set; }
	public bool IsMyRecruit { get; set; }

	// Friends follow each other.
	public bool IsMyFriend
	{
		get { return IFollow && IsFollowingMe; }
	}
}
