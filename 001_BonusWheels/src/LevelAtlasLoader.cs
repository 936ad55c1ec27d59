/*
 * Loads a level's symbols atlas and sets it as the replacement of levelReferenceAtlas, so sprites
 * using the shared reference atlas draw that level's symbols. LoadAtlases takes the level from
 * LevelManager.CurrentLevel or from a given LevelDefinition. It destroys any atlas object it
 * loaded before, then loads the new one from a downloaded asset bundle or from local resources and
 * keeps it across scene loads. LoadTextureFromBundle looks up single textures the same two ways,
 * trying local resources first. The static Instance finds the scene's loader the first time it is
 * asked for.
 */
using UnityEngine;

public delegate void SetupReferenceTextureComplete();

public class LevelAtlasLoader : MonoBehaviour
{
	public static bool loadedFromMenu = false;
	public UIAtlas levelReferenceAtlas;
	[SerializeField] private GameObject atlasContainerObject = null;
	
	public SlotGameDefaultLevelSettings defaultLevelInEditor;

	/// <summary>
	/// Taken from Screen when the component is constructed, not in Awake.
	/// </summary>
	private int lastScreenHeight = Screen.height;
	private int lastScreenWidth = Screen.width;

	public static bool portraitScreen;
	private ScreenOrientation lastScreenOrientation;


	public static LevelAtlasLoader Instance
	{
		get
		{
			if(_instance == null)
			{
				// Found with FindObjectOfType on first access and cached; if none exists it logs
				// and returns null, and it searches again on the next access.
				_instance = FindObjectOfType(typeof(LevelAtlasLoader)) as LevelAtlasLoader;
				if(_instance == null)
					Debug.Log("No LevelAtlasLoader present in " + Application.loadedLevelName);
			}
			return _instance;
		}
	}
	
	private static LevelAtlasLoader _instance = null;
	
	
	public void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		lastScreenOrientation = Screen.orientation;
	}
	
	public bool LoadAtlases(LevelDefinition levelDefinitionToLoad = null)
	{
		string symbolsAtlasSuffix = "_symbols";
		string levelName 		= string.Empty;
		string backgroundSetName	= string.Empty;
		bool downloadOnly		= false;
		
		if(levelDefinitionToLoad == null)
		{
			levelName 			= LevelManager.CurrentLevel.levelName;
			backgroundSetName 	= LevelManager.CurrentLevel.backgroundSetName;
			downloadOnly		= LevelManager.CurrentLevel.downloadOnly;
			// Only the current-level path saves the level name under this PlayerPrefs key.
			PlayerPrefs.SetString("amp_prop_lmp", levelName);
		}
		else
		{
			levelName 	= levelDefinitionToLoad.levelName;
			// An explicit definition gets a background set name built from the level name, so
			// "Foo" gives "Foo_BG".
			backgroundSetName = levelName + "_BG";
			downloadOnly = levelDefinitionToLoad.downloadOnly;
		}
		
		if(atlasContainerObject != null)
		{
			// Removes the previous level's atlas object and replacement before loading, so two
			// levels' atlases are not held at once.
			ClearReplacementAtlases();
		}

		// The bundle is named after the level and the asset is levelName + "_symbols", so level
		// "Foo" loads "Foo_symbols" from bundle "Foo".
		atlasContainerObject = LoadAsset(levelName, levelName + symbolsAtlasSuffix, downloadOnly);
		if(atlasContainerObject)
			DontDestroyOnLoad(atlasContainerObject);

		// A container that fails to load is only logged and the method goes on to return true;
		// false comes only when the container loads but gives no replacement atlas or no texture.
		if(!atlasContainerObject)
		{		
			Debug.LogError("Could not load atlas " + levelName + "_symbols");
		}
		else
		{
			levelReferenceAtlas.replacement = atlasContainerObject.GetComponent(typeof(UIAtlas)) as UIAtlas;

			if(null == levelReferenceAtlas.replacement || null == levelReferenceAtlas.texture)
			{
				Debug.LogError("'" + levelName + "' atlas or texture is null!");
				return false;
			}
		}

		return true;
	}

	public void ClearReplacementAtlases()
	{
		// Destroyed at once rather than at frame end, so Resources.UnloadUnusedAssets below can
		// free its texture and material.
		DestroyImmediate(atlasContainerObject);
		levelReferenceAtlas.replacement = null;
		levelReferenceAtlas.spriteMaterial = null;
		Resources.UnloadUnusedAssets();
	}


	GameObject LoadAsset(string bundleName, string assetName, bool downloadOnly, bool errorOnNull = true)
	{
		GameObject result = null;
		
		// The download path builds the atlas at run time: the text metadata and the texture share
		// the asset name in the bundle, and a new GameObject gets a UIAtlas with a material made
		// from the unlit transparent shader.
		if( downloadOnly )
		{
			AssetBundle bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);
			if (bundle == null)
			{
				if (errorOnNull) 
				{
					Debug.LogWarning("Loading " + assetName + " stopped because the assetBundle "+ bundleName + " was not found.");
				}
				// A missing bundle returns null, with a warning unless errorOnNull is false, and
				// LoadAtlases then logs its own error.
				return null;
			}

			string  atlasMetaData 	= bundle.LoadAsset<TextAsset>(assetName).text;
			GameObject go = new GameObject();
			go.name = assetName + "_GO";
			UIAtlas atlas = go.AddComponent<UIAtlas>();
			
			Shader shader = Resources.Load("Shaders/Unlit - Transparent Colored", typeof(Shader)) as Shader;
			if( null != shader )
			{
				atlas.spriteMaterial = new Material(shader);
			}
			atlas.spriteMaterial.mainTexture = bundle.LoadAsset<Texture2D>(assetName) as Texture;
			UIAtlasSerialization.SetSpriteDataFromSerializedData(atlas, atlasMetaData);
			
			return go;
		}
		// The local path instantiates a copy of the prefab and gives it the same "_GO" suffix as
		// the download path.
		result = SlotsResources.Load<GameObject>(assetName, ".prefab", true);
		
		GameObject gameObject = Instantiate(result) as GameObject;
		gameObject.name = assetName + "_GO";
		
		
		return gameObject;
	}

	public Texture LoadTextureFromBundle(string bundleName, string textureName, bool isDownloadable)
	{
		// Tries a local path first, e.g. game GreatBlueII and texture "reels/bg" give
		// "atlas/GreatBlueII/reels/bg".
		string resourcePath = "atlas/" + SlotsApp.game.ToString() + "/" + textureName;
		
		Texture resultTexture = Resources.Load( resourcePath ) as Texture;
		if (null != resultTexture)
		{
			return resultTexture;
		}
		
		if ((resultTexture == null) && isDownloadable)
		{
			// The bundle is searched by the last path segment only, so "reels/bg" becomes "bg".
			string[] subStrings = textureName.Split('/');
			
			if (subStrings.Length > 1)
			{
				textureName = subStrings[subStrings.Length-1];
			}
			
			AssetBundle bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);
			if (bundle == null)
			{
				Debug.Log("LoadTextureFromBundle "+ bundleName + " stopped because asset bundle is null.");
			}
			else
			{
				Texture texture = bundle.LoadAsset<Texture>(textureName);
				
				if (texture != null)
				{
					return texture;
				}
			}
		}
		
		// Reached only when no texture is found in either place, so it returns null.
		return resultTexture;
	}

	private string GetAtlasErrorMessage(LevelDefinition machine)
	{
		string errorMsg = string.Empty;

		if (machine.downloadOnly)
		{
			string atlasDlcInfo = LoadRemoteAsset.Instance.GetMetaInfo(machine.levelName);
			if (string.IsNullOrEmpty(atlasDlcInfo))
			{
				atlasDlcInfo = "No DLC Info in package";
			}

			// The [ffcc00]…[-] markers are NGUI colour tags, so the heading shows in yellow when
			// the text goes into a UILabel.
			errorMsg += "[ffcc00]Downloadable Atlas is null.[-]\n* Check the device log for serialization layout error\n* Check if the information below is correct.\n[ffcc00]DLC_Info:[-]\n" + atlasDlcInfo;
		}
		else
		{
			errorMsg += "The atlas is null! This is a local (not download machine) - check that the LevelDefinition has a valid symbols atlas plugged in. Try using 'Find & Connect Assets' if its not connected properly.";
		}

		return errorMsg;
	}

	private string GetTextureErrorMessage(LevelDefinition machine)
	{
		string errorMsg = "[ffcc00]Texture or material in atlas is null.[-]\n";

		if (machine.downloadOnly)
		{
			string atlasDlcInfo = LoadRemoteAsset.Instance.GetMetaInfo(machine.levelName);
			if (string.IsNullOrEmpty(atlasDlcInfo))
			{
				atlasDlcInfo = "No DLC Info in package";
			}

			errorMsg += "Check the material & textures connections are correct.\nCheck if the information below is correct.\n[ffcc00]DLC_Info:[-]\n" + atlasDlcInfo; 
		}
		else
		{
			// For local machines the message names the level's "_symbols" atlas, the same asset
			// that LoadAtlases loads.
			errorMsg += "Check the material & textures connections in '" + machine.levelName + "_symbols atlas.\n";
		}

		return errorMsg;
	}

	/// <summary>
	/// Serializable so defaultLevelInEditor can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class SlotGameDefaultLevelSettings
	{
		public bool disableSymbolSwapInEditor;
	}
}
