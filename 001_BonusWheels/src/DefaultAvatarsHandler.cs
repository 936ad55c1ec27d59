// A member who never chose an avatar gets one of the first avatars of the atlas, always the same for the same id.
public static class DefaultAvatarsHandler
{
	private const int DefaultAvatarCount = 10;

	public static int GetAvatarIdByPlayerId(string memberId)
	{
		if (string.IsNullOrEmpty(memberId))
		{
			return 0;
		}
		int sum = 0;
		foreach (char c in memberId)
		{
			sum += c;
		}
		return sum % DefaultAvatarCount;
	}
}
