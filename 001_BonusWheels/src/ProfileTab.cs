// The profile's tabs, in the order of the side buttons.
public enum ProfileTab
{
	Profile,
	WallPost
}
