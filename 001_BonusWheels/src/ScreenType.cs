/// <summary>
/// Kinds of screen; Profile is the only value.
/// </summary>
public enum ScreenType
{
	Profile
}
