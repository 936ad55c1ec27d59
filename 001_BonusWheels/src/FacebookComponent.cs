// The Facebook SDK's part of the app: the plugin starts with the app.
public class FacebookComponent : AppComponent
{
	public FacebookComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
	}

	public override void onStartApp()
	{
		FacebookPlugin.init(GAME_OBJECT_NAME, gameName);
	}
}
