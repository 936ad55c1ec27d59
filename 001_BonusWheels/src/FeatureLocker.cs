/*
 * Singleton that decides whether configured features are unlocked for the current player and tells
 * listening FeatureCreepers to recheck. IsFeatureUnlocked checks platform exclusions first, then a
 * persisted PlayerPrefs unlock, then player level and purchase history joined by AND or OR. It
 * writes the result back to PlayerPrefs. The instance caches the player level and reacts to
 * data-ready, level-up and purchase notifications. Level-up and purchase compare the new unlock
 * states with the saved ones to queue features that just unlocked, which produce popups only while
 * the lobby is loaded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FeatureLocker : PersistentGameObject
{
	private FeatureLockerConfig _featureLockerConfig = null;
	/// <summary>
	/// Resolved from the app configuration on first access and cached afterwards.
	/// </summary>
	private FeatureLockerConfig featureLockerConfig
	{
		get
		{
			if (null == _featureLockerConfig)
			{
				_featureLockerConfig = App.Configuration.gameConfig.featureLockerConfig;
			}
			return _featureLockerConfig;
		}
	}

	public List<LockedFeature> FeatureList
	{
		get
		{
			return featureLockerConfig.featureList;
		}
	}

	/// <summary>
	/// Listeners get true to reparse and validate their feature, false to only recheck the lock.
	/// </summary>
	public delegate void CheckFeatures(bool init);
	public static event CheckFeatures CheckFeatureCreepers;

	/// <summary>
	/// Stored in PlayerPrefs under the feature name plus "_Locked", e.g. "CLUBS_Locked"; 1 means
	/// last seen unlocked.
	/// </summary>
	private const int LockedInt = 0;
	private const int UnlockedInt = 1;

	/// <summary>
	/// Cached player level, refreshed in Awake (when storage exists), Start, data-ready and
	/// level-up; IsFeatureUnlocked compares against it whenever an instance exists.
	/// </summary>
	private int playerLevel = 0;
	private bool wasPurchaserBefore = false;

	static private FeatureLocker mInstance = null;
	/// <summary>
	/// Found by scene search on first access and cached; stays null while no FeatureLocker exists.
	/// </summary>
	public static FeatureLocker Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (FeatureLocker)FindObjectOfType(typeof(FeatureLocker));
			}

			return mInstance;
		}
	}

	[Serializable]
	public class LockedFeature
	{
		public string featureName = string.Empty;
		public FeatureLockerConfig.FeatureNames featureNameEnum;
		public int unlockLevel;
		/// <summary>
		/// OR: meeting either the level or the purchase requirement suffices. AND: both are needed.
		/// </summary>
		public FeatureLockerConfig.PurchaseRequiredLogic purchaseLogic;
		public bool purchaseRequired;
		/// <summary>
		/// Matching the current platform reports locked before any other check.
		/// </summary>
		public List<RuntimePlatform> lockedPlatformList;
		/// <summary>
		/// When true, a stored unlocked flag keeps the feature unlocked even if level or purchase
		/// checks would now fail.
		/// </summary>
		public bool persistPreviouslyUnlocked = true;
	}

	/// <summary>
	/// Last computed state per configured feature; CheckFeatureStates compares against it to spot
	/// features that just unlocked.
	/// </summary>
	private Dictionary<FeatureLockerConfig.FeatureNames, bool> FeatureUnlockedStates = new Dictionary<FeatureLockerConfig.FeatureNames, bool>();

	static public bool FeatureExists(string featureName)
	{
		return FeatureExists(FeatureLockerConfig.TranslateStringToFeatureName(featureName));
	}

	/// <summary>
	/// NONE always counts as existing. Otherwise the instance's list is searched, and with no
	/// instance the result is false, with an error log.
	/// </summary>
	static public bool FeatureExists(FeatureLockerConfig.FeatureNames featureName)
	{
		if (featureName == FeatureLockerConfig.FeatureNames.NONE)
			return true;

		if (Instance != null)
		{
			return Instance.HasFeature(featureName);
		}
		else
		{
			Debug.LogError("[WARNING] No Instance of FeatureLocker present for FeatureExists() check. Returning false for " + featureName);
			return false;
		}
	}

	/// <summary>
	/// Scratch fields shared by every IsFeatureUnlocked call and overwritten on each; their values
	/// carry no meaning between calls.
	/// </summary>
	static private LockedFeature ifu_gc_lockedFeature = null;
	static private RuntimePlatform ifu_gc_currentPlatform = Application.platform;
	static private bool ifu_gc_meetsLevelRequirement = false;
	static private bool ifu_gc_meetsPurchaseRequirement = false;
	static private bool ifu_gc_returnValue = false;

	/// <summary>
	/// This overload defaults returnFalseIfNotFound to false, while the enum overload defaults it
	/// to true.
	/// </summary>
	static public bool IsFeatureUnlocked(string featureName, int defaultUnlockLevel, bool returnFalseIfNotFound = false)
	{
		return IsFeatureUnlocked(FeatureLockerConfig.TranslateStringToFeatureName(featureName), defaultUnlockLevel, returnFalseIfNotFound);
	}

	/// <summary>
	/// Example: unlockLevel 10, purchaseRequired true, logic OR, player level 5 with a past
	/// purchase. The level check fails and the purchase check passes, so the call returns true and
	/// stores 1. With AND it returns false and stores 0.
	/// </summary>
	static public bool IsFeatureUnlocked(FeatureLockerConfig.FeatureNames featureName, int defaultUnlockLevel = 0, bool returnFalseIfNotFound = true)
	{
		if (featureName == FeatureLockerConfig.FeatureNames.NONE)
			return true;

		// When returnFalseIfNotFound is false, an unknown feature falls through to a synthetic
		// entry built from defaultUnlockLevel.
		if (!FeatureExists(featureName) && returnFalseIfNotFound)
		{
			return false;
		}

		ifu_gc_lockedFeature = null;
		if (Instance != null)
		{
			ifu_gc_lockedFeature = Instance.GetFeatureFromName(featureName);
		}

		if (ifu_gc_lockedFeature == null)
		{
			if (returnFalseIfNotFound)
			{
				return false;
			}

			// The synthetic entry has no platform list, no purchase requirement, AND logic and
			// persistence on, so only the stored flag and defaultUnlockLevel decide.
			ifu_gc_lockedFeature = new LockedFeature();
			ifu_gc_lockedFeature.featureName = featureName.ToString();
			ifu_gc_lockedFeature.featureNameEnum = featureName;
			ifu_gc_lockedFeature.unlockLevel = defaultUnlockLevel;
		}
		
		ifu_gc_currentPlatform = Application.platform;

		if (ifu_gc_lockedFeature.lockedPlatformList != null)
		{
			foreach (RuntimePlatform otherPlatform in ifu_gc_lockedFeature.lockedPlatformList)
			{
				if (otherPlatform == ifu_gc_currentPlatform)
				{
					// A platform lock returns before the PlayerPrefs write, leaving the stored
					// flag as it was.
					return false;
				}
			}
		}

		// A persisted unlock returns without re-evaluating or rewriting the flag, so it stays
		// unlocked for as long as persistence is on for that feature.
		if (ifu_gc_lockedFeature.persistPreviouslyUnlocked && WasFeatureUnlockedPreviously(featureName)) //If you are forced to update the app, let previously-unlocked-features remain unlocked
		{
			return true;
		}

		ifu_gc_meetsLevelRequirement = false;
		// With no instance, the live player level is read instead of the cached one.
		if (null != Instance)
		{
			ifu_gc_meetsLevelRequirement = Instance.PlayerLevel >= ifu_gc_lockedFeature.unlockLevel;
		}
		else
		{
			ifu_gc_meetsLevelRequirement = App.Player.level >= ifu_gc_lockedFeature.unlockLevel;
		}

		ifu_gc_meetsPurchaseRequirement = false;
		if (ifu_gc_lockedFeature.purchaseRequired)
		{
			ifu_gc_meetsPurchaseRequirement = PlayerIsPurchaser;
		}
		else
		{
			ifu_gc_meetsPurchaseRequirement = true;
		}

		ifu_gc_returnValue = false;

		if (ifu_gc_lockedFeature.purchaseLogic == FeatureLockerConfig.PurchaseRequiredLogic.OR)
		{
			ifu_gc_returnValue = ifu_gc_meetsLevelRequirement || ifu_gc_meetsPurchaseRequirement;
		}
		else
		{
			ifu_gc_returnValue = ifu_gc_meetsLevelRequirement && ifu_gc_meetsPurchaseRequirement;
		}

		//Always store results in playerprefs so that if forced update, the user is able to keep previously-unlocked(where thats feasible) features
		PlayerPrefs.SetInt(featureName.ToString() + "_Locked", ifu_gc_returnValue ? UnlockedInt : LockedInt);

		return ifu_gc_returnValue;
	}

	/// <summary>
	/// Reads the flag written by IsFeatureUnlocked; a missing key counts as locked.
	/// </summary>
	static public bool WasFeatureUnlockedPreviously(FeatureLockerConfig.FeatureNames featureName)
	{
		return PlayerPrefs.GetInt(featureName.ToString() + "_Locked", LockedInt) == UnlockedInt;
	}

	public int PlayerLevel
	{
		get
		{
			return playerLevel;
		}
	}

	static public bool PlayerIsPurchaser
	{
		get
		{
			// Any positive purchase total qualifies; the value is read live each time.
			return App.Player.TotalPurchase > 0;
		}
	}

	/// <summary>
	/// When a different instance is already cached, this whole GameObject is destroyed. Otherwise
	/// it registers for notifications and seeds the unlock states.
	/// </summary>
	protected override void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			base.Awake();
			NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
			NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
			NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");

			if(App.Storage != null)
			{
				playerLevel = App.Player.level;
			}

			UpdateFeatureStates(); //To check temporary PlayerPreference property upon loading app run
		}
	}

	/// <summary>
	/// Recomputes states once other objects have run Awake, taking the level from the player when
	/// one exists.
	/// </summary>
	void Start()
	{
		if (App.Player != null)
		{
			playerLevel = App.Player.level;
		}

		wasPurchaserBefore = PlayerIsPurchaser;

		UpdateFeatureStates();
	}

	/// <summary>
	/// Only refreshes states, so a data load never queues unlock popups; creepers get an init
	/// broadcast to validate and apply.
	/// </summary>
	void OnDataReady()
	{
		playerLevel = App.Player.level;
		UpdateFeatureStates();
		if (CheckFeatureCreepers != null)
		{
			CheckFeatureCreepers(true);
		}
	}

	/// <summary>
	/// CheckFeatureStates must compare against the states saved before the level change and only
	/// then refresh them, or nothing would be queued.
	/// </summary>
	void OnLevelUp()
	{
		playerLevel = App.Player.level;
		CheckFeatureStates();
		TryShowingUnlockPopups();
		if (CheckFeatureCreepers != null)
		{
			CheckFeatureCreepers(false);
		}
	}

	void OnPurchaseCompleted()
	{
		if (!wasPurchaserBefore)
		{
			wasPurchaserBefore = true;
		}

		CheckFeatureStates();
		TryShowingUnlockPopups();

		if (CheckFeatureCreepers != null)
		{
			CheckFeatureCreepers(false);
		}
	}

	protected bool HasFeature(FeatureLockerConfig.FeatureNames feature)
	{
		bool found = false;

		foreach (LockedFeature lockedFeature in FeatureList)
		{
			if (lockedFeature.featureNameEnum == feature)
			{
				found = true;
				break;
			}
		}

		return found;
	}

	/// <summary>
	/// Linear search that returns the first matching entry, or null; later duplicates are ignored.
	/// </summary>
	public LockedFeature GetFeatureFromName(FeatureLockerConfig.FeatureNames featureName)
	{
		LockedFeature foundFeature = null;

		for (int i = 0; i < FeatureList.Count; i++)
		{
			if (FeatureList[i].featureNameEnum == featureName)
			{
				foundFeature = FeatureList[i];
				break;
			}
		}

		return foundFeature;
	}

	/// <summary>
	/// Features seen going from locked to unlocked whose popup hasn't been attempted in the lobby
	/// yet.
	/// </summary>
	private List<FeatureLockerConfig.FeatureNames> RecentlyUnlockedFeatures = new List<FeatureLockerConfig.FeatureNames>();

	/// <summary>
	/// Queues a feature only if it was recorded as locked, now reports unlocked and isn't already
	/// queued. A feature absent from FeatureUnlockedStates is skipped, so a first sighting never
	/// queues.
	/// </summary>
	void CheckFeatureStates()
	{
		for (int i = 0; i < FeatureList.Count; i++)
		{
			if (FeatureUnlockedStates.ContainsKey(FeatureList[i].featureNameEnum)
				&& FeatureUnlockedStates[FeatureList[i].featureNameEnum] == false
				&& FeatureLocker.IsFeatureUnlocked(FeatureList[i].featureNameEnum, 0, true)
				&& !RecentlyUnlockedFeatures.Contains(FeatureList[i].featureNameEnum))
			{
				RecentlyUnlockedFeatures.Add(FeatureList[i].featureNameEnum);
			}
		}

		UpdateFeatureStates();
	}

	void UpdateFeatureStates()
	{
		for (int i = 0; i < FeatureList.Count; i++)
		{
			if (!FeatureUnlockedStates.ContainsKey(FeatureList[i].featureNameEnum))
			{
				// Each evaluation may also rewrite the feature's PlayerPrefs flag inside
				// IsFeatureUnlocked.
				FeatureUnlockedStates.Add(FeatureList[i].featureNameEnum, IsFeatureUnlocked(FeatureList[i].featureNameEnum, 0, true));
			}
			else
			{
				FeatureUnlockedStates[FeatureList[i].featureNameEnum] = IsFeatureUnlocked(FeatureList[i].featureNameEnum, 0, true);
			}
		}
	}

	/// <summary>
	/// Scene loads recheck states, so features queued earlier can show their popup once the lobby
	/// is loaded.
	/// </summary>
	void OnLevelWasLoaded()
	{
		CheckFeatureStates();
		TryShowingUnlockPopups();
	}

	void TryShowingUnlockPopups()
	{
		if (RecentlyUnlockedFeatures.Count <= 0)
			return;

		// Outside the lobby the queue is kept for a later attempt.
		if (GameLevelLoadLogic.GetCurrentLoadedScene() != GameLevelLoadLogic.GameScene.Lobby)
		{
			return; //can only occur while in lobby
		}

		foreach (FeatureLockerConfig.FeatureNames fName in RecentlyUnlockedFeatures)
		{
			// Only CLUBS opens a popup; other queued features are dropped when the list is
			// cleared.
			if (fName == FeatureLockerConfig.FeatureNames.CLUBS)
			{
				ConnectionlessPopupManager.EnableWindow<ClubsUnlockedPopup>(115, true);
			}
		}

		RecentlyUnlockedFeatures.Clear();
	}
}
