/// <summary>
/// The four actions, GET through DELETE, for social requests.
/// </summary>
public enum SocialAction
{
	GET,
	CREATE,
	UPDATE,
	DELETE
}
