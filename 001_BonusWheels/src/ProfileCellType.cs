/// <summary>
/// Cell kinds for profile views; PLAYER is the only member.
/// </summary>
public enum ProfileCellType
{
	PLAYER
}
