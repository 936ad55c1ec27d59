/*
 * Keeps one persistent loader, found or created on first use, whose avatar atlas points to the
 * current color theme's atlas, and maps avatar indices to sprite names. Setup builds the atlas
 * first, then fills the name list from its sprites. Both steps return early once done, so Awake
 * and Instance can each call Setup without duplicating work. A missing theme atlas is logged, but
 * an empty atlas component is still added.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class AvatarAtlasLoader : MonoBehaviour
{
	public UIAtlas AvatarsAtlas
	{
		get
		{
			return avatarAtlas;
		}
	}
	
	public List<string> AvatarList
	{
		get
		{
			return avatarList;
		}
	}
	
	private UIAtlas avatarAtlas;
	private List<string> avatarList = new List<string>();

	private void Setup()
	{
		LoadAvatarsForGame();
		PopulateAvatarsList();
	}

	private void LoadAvatarsForGame()
	{
		if(avatarAtlas != null)
		{
			return;
		}
		
		avatarAtlas = gameObject.AddComponent<UIAtlas>();
		if(GameColorTheme.currentGameColorTheme.avatarsAtlas)
		{
			UIAtlas loadedAtlas = GameColorTheme.currentGameColorTheme.avatarsAtlas;
			avatarAtlas.replacement = loadedAtlas;
		}
		else
		{
			Debug.LogError("No avatar atlas defined in GameColorTheme", GameColorTheme.currentGameColorTheme);
		}
	}
	
	/// <summary>
	/// Index -5 yields "fb-5"; -1, and any index at or past the list length, yield an empty string;
	/// index 2 returns the third listed sprite name.
	/// </summary>
	public string GetSpriteFromIndex(decimal index)
	{
		if(index < -1)
		{
			return "fb-" + Math.Abs(index);
		}
		
		if (index >= avatarList.Count)
		{
			return string.Empty;
		}
		
		if(index < 0)
		{
			return string.Empty;
		}
		
		return avatarList[Convert.ToInt32(index)];
	}

	private void PopulateAvatarsList()
	{
		if(avatarList.Count > 0)
		{
			return;
		}
		
		for(int av = 0; av < avatarAtlas.spriteList.Count; av++)
		{
			avatarList.Add(avatarAtlas.spriteList[av].name);
		}
		
		// The "bigstar" sprite is left out of the avatar names.
		avatarList.Remove("bigstar");
	}
	
	public static void LoadFacebookPicture(UISprite avatarSprite, string fbid)
	{
		FacebookPlugin.ReplaceAvatarWithProfilePic(avatarSprite, fbid);
	}
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Setup();
	}
	
	private static AvatarAtlasLoader _instance;
	public static AvatarAtlasLoader	Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(AvatarAtlasLoader)) as AvatarAtlasLoader;
				
				if(_instance == null)
				{
					_instance = new GameObject("AvatarAtlasLoader").AddComponent<AvatarAtlasLoader>();
				}

				_instance.Setup();
			}
			
			return _instance;
		}
	}

}
