/*
 * Shows the update prompt after the initial server update and again after every later one, passing
 * it a config dictionary; subclasses override the virtual properties to supply that config, the
 * rating credit reward and the day and launch thresholds.
 */
using UnityEngine;

/// <summary>
/// Component for Applications.
/// </summary>
public class AppRaterComponent : AppComponent
{
	public AppRaterComponent (string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "AppRaterComponent";
	}

	public override void onStartApp ()
	{
		
	}

	public override void onInitialServerUpdate ()
	{
		ShowUpdatePrompt();
	}

	public override void onServerUpdate ()
	{
		ShowUpdatePrompt();
	}

	private void ShowUpdatePrompt()
	{
		UpdatePrompt.Init(UpdatePromptConfig);
	}

	public virtual pririto.storage.JsonDictionary UpdatePromptConfig {
		get {
			// Each read builds a new empty dictionary, so nothing stored in a returned instance
			// carries over.
			return new pririto.storage.JsonDictionary();
		}
	}

	public virtual int CreditsForRating {
		get { 
			return 500;
		}
	}

	public virtual int DaysUntilPrompt {
		get {
			return 1;
		}
	}

	public virtual int LaunchesUntilPrompt {
		get {
			return 2;
		}
	}
}
