/*
 * Reports that it must run on the main thread and, in its main-thread initialization, starts the
 * game services plugin.
 */
using UnityEngine;
using pririto.storage;
using pririto.plugins;

/// <summary>
/// Component for Applications.
/// </summary>
public class GooglePlayServicesComponent : AppComponent
{
	public GooglePlayServicesComponent (string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "GooglePlayServicesComponent";
	}

	public override bool RunInMainThread {
		get {
			return true;
		}
	}

	public override void initializeOnMainThread ()
	{
		GameServicesPlugin.Init();
	}
}
