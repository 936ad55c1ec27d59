/// <summary>
/// A part of the application: App creates one of each at start (gameName from the settings, gameObjectName the
/// App object's name, to which native plugins send their messages) and tells it about the app's life.
/// </summary>
public class AppComponent : AppServices
{
	protected string componentName;
	protected readonly string gameName;
	protected readonly string GAME_OBJECT_NAME;
	protected new readonly App App = new App();

	public AppComponent(string gameName, string gameObjectName)
	{
		this.gameName = gameName;
		GAME_OBJECT_NAME = gameObjectName;
		componentName = GetType().Name;
	}

	/// <summary>
	/// Whether App calls initializeOnMainThread once the scene has started.
	/// </summary>
	public virtual bool RunInMainThread
	{
		get { return false; }
	}

	/// <summary>
	/// Called when the app starts, after the player is loaded.
	/// </summary>
	public virtual void onStartApp()
	{
	}

	public virtual void initializeOnMainThread()
	{
	}

	/// <summary>
	/// Called after the game server's first answer in this run has been handed to the player and the knobs.
	/// </summary>
	public virtual void onInitialServerUpdate()
	{
	}

	/// <summary>
	/// Called after each later answer of the game server.
	/// </summary>
	public virtual void onServerUpdate()
	{
	}

	public virtual void onApplicationPause(bool pauseStatus)
	{
	}
}
