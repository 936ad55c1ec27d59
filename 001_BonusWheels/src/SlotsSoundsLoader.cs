/*
 * Loads the current game's sounds prefab from Resources without blocking, then creates one copy of
 * it, and keeps both the loader and that copy alive across scene loads. Start begins the request.
 * Update checks it each frame until it is done, then instantiates the asset, logs how long the
 * load took and disables itself.
 */
using System;
using UnityEngine;

public class SlotsSoundsLoader : MonoBehaviour
{
	private ResourceRequest request;

	private DateTime start_time;

	private bool initialized;

	private bool loaded;

	private static SlotsSoundsLoader _instance;

	/// <summary>
	/// Creates a host GameObject on first access when no instance exists. Awake then runs on the
	/// new component and marks it persistent.
	/// </summary>
	public static SlotsSoundsLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("SlotsSoundsLoader (self-instantiated)");
				_instance = gameObject.AddComponent<SlotsSoundsLoader>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		if (!loaded)
		{
			start_time = DateTime.UtcNow;
			// The game name fills {0} twice, so "x" gives "game/x/SlotsSounds_x".
			string path = string.Format("game/{0}/SlotsSounds_{0}", App.Configuration.appConfig.gamePathName);
			request = Resources.LoadAsync(path);
		}
	}

	private void Update()
	{
		if (request == null)
		{
			Debug.LogError("SlotsSoundLoader request is null");
			// Disabling stops Update from logging this error every frame.
			base.enabled = false;
		}
		else if (request.isDone && !initialized)
		{
			Debug.Log("\"If I decide to be an idiot, then I will be an idiot on my own accord.\"");
			// Set before instantiating so the copy is made only once, even if the disable below is
			// undone.
			initialized = true;
			GameObject gameObject = UnityEngine.Object.Instantiate(request.asset) as GameObject;
			gameObject.name = "SlotsSounds (instanced)";
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			Debug.Log("VVVVVVV SlotsSounds :: Loaded in " + (DateTime.UtcNow - start_time).TotalMilliseconds + "ms");
			base.enabled = false;
			loaded = true;
		}
	}
}
