using UnityEngine;

// Scene loading for the game, and whether the app is quitting; the start scene holds one, kept across loads.
public class SLCWrapper : PersistentGameObject
{
	public static bool isQuitting = false;

	public static void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	void OnApplicationQuit()
	{
		isQuitting = true;
	}
}
