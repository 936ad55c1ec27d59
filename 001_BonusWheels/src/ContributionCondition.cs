/// <summary>
/// The reasons a contribution of club points is made: a level up or a big win.
/// </summary>
public enum ContributionCondition
{
	LEVEL_UP,
	BIG_WIN
}
