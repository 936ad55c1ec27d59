using UnityEngine;

public static class SlotsResources
{
	/// <summary>
	/// Loads a game specific resource file from the base gameResourcesPath location.
	/// Files passed in should specify child paths that compliment the gameResourcesPath.
	/// This load function will also work for non-game specific assets provided they also
	/// respect the idea of having a gameResourcePath? Since they are locatad elsewhere
	/// this class is mildly usefull but should not be followed exclusivly. 
	/// 
	/// genericResourcesPath returns resources that all games derive from or pump towards
	/// per game.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="fileName">File name.</param>
	/// <param name="extension">Extension.</param>
	public static T Load<T>(string fileName, string extension = ".prefab", bool errorLog = true) where T : Object
	{

		if (typeof(T) == typeof(Texture))
		{
			T ret = null;
			ret = Resources.Load(BackgroundsPath + fileName, typeof(T)) as T;
			return ret;
		}

		T retVal;
		string filePath = string.Empty;
		filePath =gameResourcesPath + fileName;
		retVal = Resources.Load(filePath, typeof(T)) as T;

		if (errorLog && retVal == null && errorLog 
		    && retVal == null)
		{
			Debug.LogError("SlotsResources: Could not load "+filePath);
		}

		return retVal;
	}
	public static T[] LoadAll<T>(string path, string extension = ".prefab") where T : Object
	{
		string filePath = string.Empty;
		filePath = gameResourcesPath + path;
		return Resources.LoadAll<T>(filePath);
	}

	public static string GameSpecificTexturePath {
		get { return "Assets/Game/Art/Machines/MachineAtlases/" + App.Configuration.appConfig.gamePathName + "/"; }
	}
	public static string BackgroundsPath {
		get{ return "game/" + App.Configuration.appConfig.gamePathName + "/" ;}
	}

	public static string gameResourcesPath {
		get{ return "game/" + App.Configuration.appConfig.gamePathName + "/" ;}
	} 
	public static string genericResourcesPath {
		get {return "game/Generic/";}
	}
}
