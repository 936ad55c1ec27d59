/*
 * Shows or hides its GameObject according to whether a FeatureLocker feature is unlocked. Awake
 * subscribes to FeatureLocker's CheckFeatureCreepers event, and the handler unsubscribes in
 * OnDestroy or as soon as the feature reports unlocked. An init call, from Start or the data-ready
 * broadcast, parses featureName and validates it, removing the GameObject if the feature isn't
 * configured; later calls only rerun the lock check. hidesInstead inverts visibility, and
 * doNotDisable leaves activation untouched.
 */
using UnityEngine;

public class FeatureCreeper : MonoBehaviour
{
	/// <summary>
	/// Spaces become underscores when parsed, and unrecognized text yields NONE.
	/// </summary>
	public string featureName = string.Empty;
	/// <summary>
	/// Overwritten from featureName on every init call, so a value set only here is replaced.
	/// </summary>
	public FeatureLockerConfig.FeatureNames featureNameEnum = FeatureLockerConfig.FeatureNames.NONE;

	/// <summary>
	/// False: active only while unlocked. True: active only while locked.
	/// </summary>
	public bool hidesInstead = false;
	[Tooltip ("True by default. NGUTool.SetActive is recursive while NGUITools.SetActiveSelf is not")]
	public bool recursivelySetActive = true;
	private int unlockLevel = 0;
	private bool purchaseRequired = false;
	private bool alreadyUnlocked = false;

	private bool isReady = false;
	private bool isGameScene = false;
	public bool doNotDisable = false;
	private bool hasSetUp = false;

	void Awake()
	{
		RegisterCheck();
	}

	void Start()
	{
		isGameScene = Game.currentScene == Game.GameScenes.game;

		if (unlockLevel == 0)
		{
			FeatureCheck(true);
		}
	}

	void OnDestroy()
	{
		UnregisterCheck();
	}

	void RegisterCheck()
	{
		FeatureLocker.CheckFeatureCreepers += FeatureCheck;
	}

	void UnregisterCheck()
	{
		FeatureLocker.CheckFeatureCreepers -= FeatureCheck;
	}

	void SetUp(FeatureLockerConfig.FeatureNames fName)
	{
		if (hasSetUp)
		{
			return;
		}

		// FeatureExists reports true for NONE and false when no FeatureLocker instance exists, so
		// a missing locker also removes the GameObject.
		if (!FeatureLocker.FeatureExists(fName))
		{
			Debug.LogWarning(gameObject.name + "'s bound featureName ("+ fName + ") was not found in the FeatureLocker. Disabling the FeatureCreeper if NONE, destroying object if something other than NONE");
			if (fName == FeatureLockerConfig.FeatureNames.NONE)
			{
				Destroy(this);
			}
			else
			{
				Destroy(gameObject);
			}

			return;
		}

		FeatureLocker.LockedFeature lockedFeature = FeatureLocker.Instance.GetFeatureFromName(fName);

		// Until this is set, CheckLock returns at once, so activation is untouched before the
		// first successful init.
		hasSetUp = true;
	}

	/// <summary>
	/// init is true from Start and the data-ready broadcast, false from level-up and purchase
	/// broadcasts; only init calls reparse and validate the name.
	/// </summary>
	void FeatureCheck(bool init = false)
	{
		if (init)
		{
			featureNameEnum = FeatureLockerConfig.TranslateStringToFeatureName(featureName);
			SetUp(featureNameEnum);
		}
		CheckLock();
	}

	void CheckLock()
	{
		// Once unlocked, the object is never re-locked by this component, even if a later check
		// would report locked.
		if (alreadyUnlocked || !hasSetUp) return;

		bool lockedFlag = true;

		// Passing true makes a feature missing from the config count as locked.
		if (FeatureLocker.IsFeatureUnlocked(featureNameEnum, 0, true))
		{
			alreadyUnlocked = true;
			UnregisterCheck();
			lockedFlag = false;
		}

		if (lockedFlag)
		{
			if (!doNotDisable)
			{
				if(recursivelySetActive)
					NGUITools.SetActive(gameObject, hidesInstead);
				else
					NGUITools.SetActiveSelf(gameObject, hidesInstead);
			}
		}
		else
		{
			if (!doNotDisable)
			{
				if (recursivelySetActive)
					NGUITools.SetActive(gameObject, !hidesInstead);
				else
					NGUITools.SetActiveSelf(gameObject, !hidesInstead);
			}
		}
	}
}
