/*
 * Wraps the Facebook SDK for the game: init gets a native Android plugin object and starts
 * FB.Init, and its callback either runs the post-login steps or leaves login as the available
 * task. After login, the player's id is captured, basic info is written to the player's profile,
 * and up to fifty invitable friend ids are cached. PerformTask then acts on whichever task is
 * available, login or invite. Profile pictures are fetched per fbid through ImageRequest. Two
 * static dictionaries tie each fbid to its pending request and to the UITextures waiting for it,
 * and the avatar methods below all edit those shared lists.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using pririto.storage;
using pririto.net;


public class FacebookPlugin {

	public const string TASK_NONE 		= "task_none";
	public const string TASK_LOGIN 		= "task_login";
	public const string TASK_INVITE		= "task_invite";

	/// <summary>
	/// What PerformTask does next: TASK_LOGIN until a login succeeds, then TASK_INVITE for the rest
	/// of the session; nothing here sets it back to TASK_NONE.
	/// </summary>
	private static string _AvailableTask = TASK_NONE;
	/// <summary>
	/// Starts as TASK_LOGIN even before any login; appRequestComplete moves it to TASK_INVITE once
	/// an invite is sent, and callers may overwrite it through the public setter.
	/// </summary>
	private static string _LastCompleted = TASK_LOGIN;

	public const string OnFacebookPluginUpdate = "OnFacebookPluginUpdate";

	static bool initialized = false;

	static string gameObjectName;
	// game name is used for sharing, and determines whether slots-specific "earn chips" messages are added
	static string gameName;

	static string _userFbid = string.Empty;
	static string _userFbName = string.Empty;
	static AndroidJavaObject plugin;

	/// <summary>
	/// UITextures waiting for each fbid's picture; RevertProfilePicToAvatar searches every list
	/// because it is not given the fbid.
	/// </summary>
	static Dictionary<string, List<UITexture>> avatarTexturesByFbid = new Dictionary<string, List<UITexture>>();
	/// <summary>
	/// One ImageRequest per fbid; the first request stored for an fbid is kept, and later requests
	/// for it are created but not stored.
	/// </summary>
	static Dictionary<string, ImageRequest> imageRequestsByFbid = new Dictionary<string, ImageRequest>();

	/// <summary>
	/// Filled asynchronously by getFriends and null until that call succeeds, in which case
	/// PerformTask sends the invite with no preset recipients.
	/// </summary>
	static string[] friendsIdsArray;

	public static List<string> loginPermissions = new List<string>() { "email", "user_friends" };
	public static bool isInitialized
	{
		get { return initialized; }
	}


	public static string AvailableTask
	{
		get { return _AvailableTask; }
	}

	public static string LastCompletedTask
	{
		get { return _LastCompleted; }
		set { _LastCompleted = value; }
	}

	public static string userFbid
	{
		get
		{
			// The live session id wins; otherwise the id saved on the player from an earlier login
			// is returned, so callers still get an id when no session is active.
			if(!string.IsNullOrEmpty(_userFbid)) { return _userFbid; }

			if(!string.IsNullOrEmpty(App.Player.Properties.offline_fb_id)) { return App.Player.Properties.offline_fb_id; }
			return null;
		}
	}


	public static void init(string gameObjectName, string gameName)
	{
		// Repeated calls are ignored once initialized; if the native plugin instance is null,
		// initialized stays false and a later call tries again.
		if(initialized) { return; }

		FacebookPlugin.gameObjectName = gameObjectName;
		FacebookPlugin.gameName = gameName;

		AndroidJavaClass jc = new AndroidJavaClass("com.pririto.plugins.FacebookPlugin");
		plugin = jc.CallStatic<AndroidJavaObject>("instance");
		if(plugin == null) { return; }

		// initComplete runs when the SDK is ready, but initialized is set right away without
		// waiting for it.
		Facebook.Unity.FB.Init(initComplete, null, App.Configuration.appConfig.facebook_app_id);

		initialized = true;
	}
		
	
	static void initComplete()
	{
		if(Facebook.Unity.FB.IsLoggedIn)
		{ 
			OnLoginActions();
		}
		else
		{ 
			_AvailableTask = TASK_LOGIN;
		}
		App.Tracker.track("FB" + Events.APP_LAUNCHED);
	}


	static void loginComplete(Facebook.Unity.ILoginResult result)
	{
		if(Facebook.Unity.FB.IsLoggedIn)
		{
			OnLoginActions();
		}
	}


	static void OnLoginActions() 
	{
		// Must be set before GetBasicInfo, which returns at once on an empty id.
		_userFbid = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
		_LastCompleted = TASK_LOGIN;
		_AvailableTask = TASK_INVITE;
		// GetBasicInfo and getFriends both answer asynchronously, and their callbacks may arrive
		// in either order.
		GetBasicInfo();
		getFriends();
	}


	public static void PerformTask()
	{
		switch(_AvailableTask)
		{
			case TASK_NONE: { break; }

			// The result goes to loginComplete, which acts only if the SDK then reports a session;
			// otherwise TASK_LOGIN stays available.
			case TASK_LOGIN: { Facebook.Unity.FB.LogInWithReadPermissions(loginPermissions, loginComplete); break; }

			case TASK_INVITE:
			{
				List<string> taskMessages = new List<string>();
				taskMessages.Add("Only my true friends will click this. Are you one of them?");
				taskMessages.Add("My top 5: cats, cats, cats, cats, and this game!");
				taskMessages.Add("I found out how you can earn millions of credits using one weird trick! Can you?");
				taskMessages.Add("Click here to see why 10 A-list celebrities will love this game!");
				taskMessages.Add("You’ll never believe what I found in this game! Click here to find out!");
				taskMessages.Add("What kind of friend are you really? Click here to find out!");
				taskMessages.Add("Don’t abandon me! Come back to " + gameName + " now!");
				taskMessages.Add("I wish we could go to Vegas together, but playing " + gameName + " is the next best thing!");

				// Case-sensitive match. The base pool has eight messages, so Random.Range(0, 8)
				// picks an index from 0 to 7 because the int overload excludes the upper bound;
				// with "Slots" the pool grows to ten.
				if(gameName.Contains("Slots"))
				{
					taskMessages.Add("If you have time to look at Facebook right now, you have time for a few spins! Play " + gameName + "!");
					taskMessages.Add("Even cats love these Slot Machines! Find out why here!");
				}

				// Preset recipients are used only once getFriends has filled the array; otherwise
				// null is passed as the recipient list.
				if(friendsIdsArray != null && friendsIdsArray.Length > 0)
				{
					Facebook.Unity.FacebookDelegate<Facebook.Unity.IAppRequestResult> callback = appRequestComplete;
					Facebook.Unity.FB.AppRequest(taskMessages[Random.Range(0, taskMessages.Count)], friendsIdsArray, null, null, null, string.Empty, string.Empty, callback);
				}
				else
				{
					Facebook.Unity.FacebookDelegate<Facebook.Unity.IAppRequestResult> callback = appRequestComplete;
					Facebook.Unity.FB.AppRequest(taskMessages[Random.Range(0, taskMessages.Count)], null, null, null, null, string.Empty, string.Empty, callback);
				}
					
				break;
			}
		}
	}

	static void appRequestComplete(Facebook.Unity.IAppRequestResult result)
	{
		string errorString = string.Empty;
		// Checked in order: no result, raw text containing "error" anywhere, then the SDK error
		// field; the first match is logged and nothing else happens.
		if(result == null || result.RawResult == null)
		{
			errorString = "No response from FB.AppRequest";
		}
		else if(result.RawResult.Contains("error"))
		{
			errorString = result.RawResult;
		}
		else if(!string.IsNullOrEmpty(result.Error))
		{
			errorString = result.Error;
		}

		if(string.IsNullOrEmpty(errorString))
		{
			JsonDictionary results = new JsonDictionary(Json.Deserialize(result.RawResult) as Dictionary<string, object>);
			// Only a response with a "to" entry counts as a sent invite. Split always returns at
			// least one element, so any "to" value marks the invite done and credits a challenge
			// action.
			if(results.Contains("to"))
			{
				string recipients = results.getString("to", string.Empty);
				string[] recipientArray = recipients.Split(',');
				if(recipientArray != null && recipientArray.Length > 0)
				{
					_LastCompleted = TASK_INVITE;
					if(MonoSingletonSelfGenerating<ChallengeTracker>.Instance != null)
					{
						MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
					}
				}
			}
		}
		else
		{
			D.LogClientError("FbSDK appRequestComplete result.Error: " + errorString);
		}
	}
	
	
	public static void GetBasicInfo()
	{
		if(string.IsNullOrEmpty(_userFbid)) { return; }

		string apiQuery = System.Uri.EscapeUriString("/me?fields=first_name,last_name,picture");
		Facebook.Unity.FB.API(apiQuery, Facebook.Unity.HttpMethod.GET, 
							(Facebook.Unity.IGraphResult result) =>
							{
								if(!string.IsNullOrEmpty(result.Error))
								{
									Debug.LogError(string.Format("FBSDK {0} error: {1}", apiQuery, result.Error));
								}
								else
								{
									JsonDictionary userInfo = new JsonDictionary(Json.Deserialize(result.RawResult) as Dictionary<string, object>);

									if(userInfo == null)
				                    {
										Debug.LogError("FB response did not contain suitable JSONDictionary structure");
				                        NotificationCenter.DefaultCenter.PostNotification(null, OnFacebookPluginUpdate);
				                        return;
                                    }

									string first_name = userInfo.getString("first_name", string.Empty);
									string last_name = userInfo.getString("last_name", string.Empty);
									// The last name is cut to its initial, so first name "X" with
									// last name "Yz" gives "X Y."; with no last name, Trim drops
									// the trailing space and leaves "X".
									last_name = string.IsNullOrEmpty(last_name) ?
										last_name : last_name.Substring(0, 1) + ".";

									string name = string.Format("{0} {1}", first_name, last_name).Trim();
									if(!string.IsNullOrEmpty(name))
									{
										App.Player.Properties.profile_name = name;
										App.Player.Properties.Save();
									}

									// Stays false when the picture or data objects are missing, so
									// a response without them counts as a real photo.
									bool isSilouette = false;
									if(userInfo.getDictionary("picture") != null)
									{
										if(userInfo.getDictionary("picture").ContainsKey("data"))
										{
											JsonDictionary pictureInfo = userInfo.getJsonDictionary("picture").getJsonDictionary("data");
											isSilouette = pictureInfo.getBool("is_silhouette");
										}
									}

									// Only a non-silhouette picture links the avatar to Facebook:
									// profile_avatar_id becomes -2 and offline_fb_id keeps the id
									// for userFbid's fallback. Both are set after the Save call
									// above, so they are written only when the properties are
									// saved again.
									if(!string.IsNullOrEmpty(_userFbid) && !isSilouette)
									{
										App.Player.Properties.profile_avatar_id = -2;
										App.Player.Properties.offline_fb_id = _userFbid;
									}
									
									// Sent on both the success path and the malformed-response
									// path, so listeners always get a chance to refresh.
									NotificationCenter.DefaultCenter.PostNotification(null, OnFacebookPluginUpdate);
								}
							}

							);
	}


	static void getFriends()
	{
		Facebook.Unity.FB.API("/me/invitable_friends", Facebook.Unity.HttpMethod.GET, 
							(Facebook.Unity.IGraphResult result) =>
							{
								if(!string.IsNullOrEmpty(result.Error))
								{
									D.LogClientError("FbSDK Get Friends response.Error: " + result.Error);
									return;
								}

								Dictionary<string, object> fbResult = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

								if(!fbResult.ContainsKey("data")) { return; }

								List<object> data = fbResult["data"] as List<object>;
								string allIDs = string.Empty;

								// Ids are joined with commas and split again, one entry per
								// friend; an empty data list leaves allIDs empty and returns,
								// keeping any earlier array.
								foreach (object c in data)
								{
									Dictionary<string, object> profile = c as Dictionary<string, object>;
									allIDs += profile["id"] + ",";
								}
								
								if(allIDs.Length <= 0) { return; }
								// Drops the trailing comma, so "a,b," becomes "a,b" and splits
								// into two ids.
								allIDs = allIDs.Substring(0, allIDs.Length - 1);
								string[] friendsArray = allIDs.Split(',');
								
								// max length per API documentation
								if(friendsArray.Length <= 50)
								{
									friendsIdsArray = new string[friendsArray.Length];
									System.Array.Copy(friendsArray, friendsIdsArray, friendsArray.Length);
								}
								else
								{
									// With more friends than fifty, every index from 0 to n-1 goes
									// into a RandomSet and fifty rolls fill the array; for
									// example, 120 friends yields fifty entries drawn from those
									// 120 indices.
									friendsIdsArray = new string[50];
									RandomSet allLuckyFriends = new RandomSet();
									for(int c = 0; c < friendsArray.Length; c++)
									{ allLuckyFriends.add(c); }
									
									// roll to randomize
									for(int c = 0; c < friendsIdsArray.Length; c++)
									{ friendsIdsArray[c] = friendsArray[allLuckyFriends.roll()]; }
								}
							}
							);
	}
	

	static void unlockAchievement()  {}


	public static void requestAppUserId()
	{
		if(!initialized) return;
	}


	public static void ShareDialog()
	{
		if(!initialized) { return; }

		// The tick count makes every share URL different. It is joined with "&", so the configured
		// image path is expected to already carry a query string.
		string viralImage = App.Configuration.appConfig.GetServerURL() + App.Configuration.gameConfig.facebookViralImage + 
			"&v=" + System.DateTime.UtcNow.Ticks.ToString();

		// The share runs through the native plugin rather than the SDK; it gets the game object
		// name along with the link and image URLs, and its bool result is ignored.
		plugin.Call<bool>("shareDialog", gameObjectName, App.Configuration.gameConfig.facebookRecommenderUrl, viralImage);
		
	}


	public static void MessageDialog()
	{
	}
	
	
	public static void ReplaceAvatarWithProfilePic(UISprite avatarSprite, string fbid)
	{
		if(avatarSprite == null) { return; }
		// The sprite is hidden and the picture is drawn one depth above it in the same spot.
		avatarSprite.enabled = false;

		UITexture fbTexture = null;
		// The picture is a sibling named fbprofilepic under the sprite's parent, so each parent
		// holds at most one picture, and later calls reuse it by finding that name.
		Transform existingPicTransform = avatarSprite.gameObject.transform.parent.Find("fbprofilepic");

		if(existingPicTransform == null)
		{
			var profileGO = new GameObject();
			profileGO.name = "fbprofilepic";
			profileGO.layer = avatarSprite.gameObject.layer;
			fbTexture = profileGO.AddComponent<UITexture>();
			fbTexture.shader = Shader.Find("Unlit/Transparent Colored");
			fbTexture.depth = avatarSprite.depth + 1;
			profileGO.transform.parent = avatarSprite.gameObject.transform.parent;
			profileGO.transform.localScale = new Vector3(avatarSprite.gameObject.transform.localScale.x, avatarSprite.gameObject.transform.localScale.y, avatarSprite.gameObject.transform.localScale.z);
			profileGO.transform.localPosition = new Vector3(avatarSprite.gameObject.transform.localPosition.x, avatarSprite.gameObject.transform.localPosition.y, avatarSprite.gameObject.transform.localPosition.z);
		}
		else
		{
			fbTexture = existingPicTransform.gameObject.GetComponent<UITexture>();
			NGUITools.SetActive(existingPicTransform.gameObject, true);
			// Clearing the reused texture keeps a previous picture from showing while the new one
			// loads.
			fbTexture.mainTexture = null;
		}

		if(!avatarTexturesByFbid.ContainsKey(fbid))
		{
			avatarTexturesByFbid.Add(fbid, new List<UITexture>());
		}

		List<UITexture> avatarRefs = avatarTexturesByFbid[fbid];
		// Prevents the same texture from being registered twice when a view asks again for the
		// same fbid.
		if(!avatarRefs.Contains(fbTexture))
		{
			avatarRefs.Add(fbTexture);
		}
		
		string profileUrl = "https://graph.facebook.com/" + fbid + "/picture?width=256&height=256";
		string filename = "fbavatar_" + fbid;
		ImageRequest fbImageRequest = null;

		// Reserves a null slot; the check at the end fills it only if it is still null, so the
		// first request for an fbid is the one kept.
		if(!imageRequestsByFbid.ContainsKey(fbid))
		{
			imageRequestsByFbid.Add(fbid, fbImageRequest);
		}
		bool isPlayer = App.Player.Properties.offline_fb_id == fbid;

		// A new request is built on every call. On failure it reverts this sprite and destroys its
		// picture object.
		fbImageRequest = new ImageRequest(profileUrl, filename, onImageRequestPP, 
							delegate() { RevertProfilePicToAvatar(avatarSprite, true); }, 
							getFromDisk:false, getThumbnail:false, repeat:true, isPlayer:isPlayer);

		if(imageRequestsByFbid[fbid] == null)
		{
			imageRequestsByFbid[fbid] = fbImageRequest;
		}
	}

	static void onImageRequestPP(string filename, Texture2D image)
	{
		// Strips the prefix added in ReplaceAvatarWithProfilePic, so "fbavatar_123" becomes the
		// key "123".
		string fbid = filename.Replace("fbavatar_", string.Empty);
		List<UITexture> avatarRefs;
		if(!avatarTexturesByFbid.TryGetValue(fbid, out avatarRefs)) { return; }
		// goes in reverse order to avoid trouble in removing objects in collection we are iterating
		int size = avatarRefs.Count;
		for(int c=size-1; c>=0 ;c--)
		{
			if (avatarRefs[c] == null)
			{
				avatarRefs.Remove(avatarRefs[c]);
			}
			else
			{
				avatarRefs[c].mainTexture = image;
			}
		}
		// Once the image has been delivered the list is emptied, so views that show this fbid
		// later must register again.
		avatarRefs.Clear();
	}

	// careful not to try to remove a FB Pic UITexture in use by another Avatar Sprite
	public static void ClearImageRequest(UISprite avatarSprite, string fbid)
	{
		// Only unregisters this sprite's texture from the waiting list; the picture object and the
		// request stay in place.
		if(!avatarTexturesByFbid.ContainsKey(fbid)) return;

		Transform tr = avatarSprite.gameObject.transform.parent.Find("fbprofilepic");
		if(tr != null)
		{
			UITexture fbTexture = tr.gameObject.GetComponent<UITexture>();
			if(fbTexture == null) { return; }
			List<UITexture> avatarRefs = avatarTexturesByFbid[fbid];
			avatarRefs.Remove(fbTexture);
		}
	}

	public static void UpdateProfilePicTextures()
	{
		List<string> removeKeys = new List<string>();
		// Polls the pending requests; finished fbids are gathered first and removed after the
		// loop, because a Dictionary cannot be changed while it is being enumerated.
		foreach(KeyValuePair<string, ImageRequest> kv in imageRequestsByFbid)
		{
			string fbid = kv.Key;
			ImageRequest completed = kv.Value;
			if(completed.completed && avatarTexturesByFbid.ContainsKey(fbid))
			{
				Debug.LogError("Finished Loading FB Profile Pic for FBID: " + fbid);
				List<UITexture> avatarRefs = avatarTexturesByFbid[fbid];

				foreach(UITexture avatarRef in avatarRefs)
				{
					avatarRef.mainTexture = completed.imageTexture;
				}

				removeKeys.Add(fbid);
			}
		}


		foreach(string key in removeKeys)
		{
			// Cleanup runs before each entry is dropped, and the texture list for the fbid is
			// discarded with it.
			imageRequestsByFbid[key].Cleanup();
			imageRequestsByFbid.Remove(key);
			avatarTexturesByFbid.Remove(key);
		}
	}

	public static void RevertProfilePicToAvatar(UISprite avatarSprite, bool destroyUITexture = false)
	{
		if(avatarSprite == null) { return; }
		avatarSprite.enabled = true;

		Transform tr = avatarSprite.gameObject.transform.parent.Find("fbprofilepic");
		if(tr != null)
		{
			UITexture fbTexture = tr.gameObject.GetComponent<UITexture>();

			// IMPORTANT TO REMOVE ANY DEAD/RECYCLED AVATARS AS WE CANT LEAVE AN OBJECT IN USE/ACTIVE 
			// AWAITING UNLOAD/TEXTURE UPDATE BEFORE LETTING GO OF IT ON VIEW REFRESH
			if(fbTexture != null)
			{
				// Removes the texture from every fbid list so that a late image cannot land on a
				// recycled view.
				foreach(List<UITexture> avatarRefs in avatarTexturesByFbid.Values)
				{
					if(avatarRefs.Contains(fbTexture))
					{
						avatarRefs.Remove(fbTexture);
					}
				}
			}


			fbTexture.mainTexture = null;
			// A destroyed picture is rebuilt by the next ReplaceAvatarWithProfilePic, while a
			// deactivated one is found by name and reactivated.
			if(destroyUITexture)
			{
				UnityEngine.Object.Destroy(tr.gameObject);
			}
			else
			{
				NGUITools.SetActive(tr.gameObject, false);
			}
		}
	}
}
