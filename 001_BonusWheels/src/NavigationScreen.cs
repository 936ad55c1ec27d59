// A screen the player went through, kept so that Back can return to it.
public class NavigationScreen
{
	public ScreenType type;
	public string memberId;
	public ProfileTab tab;

	public NavigationScreen(ScreenType type, string memberId, ProfileTab tab)
	{
		this.type = type;
		this.memberId = memberId;
		this.tab = tab;
	}
}
