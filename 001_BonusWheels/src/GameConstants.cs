public static class GameConstants
{
	// A VIP event picks the VIP economy that levels are read in; with none running it is the current one.
	public enum VipEvents
	{
		NONE = 2
	}
}
