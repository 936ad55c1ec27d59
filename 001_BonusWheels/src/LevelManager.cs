/*
 * Keeps the catalog of slot machine level definitions, narrows it to the levels the lobby may
 * show, tracks the current and last played machine, and runs the fade and tween transition into
 * the game scene. Awake registers the singleton and calls RebuildLevelsList. That call copies the
 * inspector array once into a static snapshot, then refills levels with only visible, enabled,
 * version-OK entries while filling the name lookup and the download list. SetCurrentLevel
 * configures the slots engine, jackpot and boosted spins and stores the name in PlayerPrefs.
 * StartTransitionToLevel then fades and schedules LoadLevelDelayed, which loads the scene. The
 * transitionStarted flag blocks another SetCurrentLevel or transition until LoadLevelDelayed runs,
 * and the static queries all read through Instance.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class LevelManager : PersistentGameObject // of note, inherits from MonoBehaviour
{
	/// <summary>
	/// The filename of game scene
	/// </summary>
	[Tooltip("The filename of game scene")]
	public string sceneToLoad = "SlotsGame";

	/// <summary>
	/// How many days before a future 'coming soon' machine is shown. Default: 21
	/// </summary>
	[Tooltip("How many days before a future 'coming soon' machine is shown. Default: 21")]
	public int daysBeforeReleaseIsShown = 21;
	
	public enum MiniGame
	{
		None,
		Stairway,
		Catch,
		Hunt,
		Match,
		Wheel,
		Scratch,
		Tap,
		Luck,
	}
	
	/// <summary>
	/// -1 means no override: allLevelsCount then reports the current length of levels.
	/// </summary>
	private int _allLevelsCount = -1;
	
	/// <summary>
	/// Static, so the selection outlives any one LevelManager object; the CurrentLevel getter fills
	/// it lazily.
	/// </summary>
	private static LevelDefinition _currentLevel;
	
	private static LevelDefinition _lastLevel;
	public bool lockLevelsFromServerData = false;
	public bool manualLoad = false;
	public const string LastLevelPlayedKey = "LastLevelPlayed";

	/// <summary>
	/// Static snapshot of the full inspector array, taken on the first rebuild. Every later rebuild
	/// filters from this copy again, so levels hidden earlier can come back once their flags
	/// change.
	/// </summary>
	private static LevelDefinition[] cachedLevels;
	/// <summary>
	/// After RebuildLevelsList this holds only lobby-visible levels, so indexes into it, as in
	/// getMachineColor(int) and GetLevelIndex, refer to the filtered order.
	/// </summary>
	public LevelDefinition[] levels;

	public static string previousLevelPlayed = string.Empty;	
	
	public static bool wasNewMachineBonus = false;

	public bool fadeFromLastLevelColor = true;
	public float loadLevelDelay = 0.33f;
	public UISprite fullScreenFade;
	private LevelAtlasLoader levelAtlasLoader;
	public UIPanel gameTitlePanel;
	public UILabel gameTitleLabel;
	public UITweener[] tweensToReverseOnLevelLoad;
	public Transform[] activateOnLevelLaunch;
	public WinMessage lockedMessage;
	[Tooltip("Show hidden levels in editor, levels that are hidden by date or outdated client version will be shown")]
	public bool showHiddenLevelsInEditor = true;	// Show hidden levels in editor, levels that are hidden by date or outdated client version will be shown
	public GameObject machineInfoPanel;
	public UILabel machineInfoPriceLabel;
	public UILabel machineInfoLinesLabel;

	public int DLC_Version = 2;

	/// <summary>
	/// On first read with nothing set, falls back to the name saved in PlayerPrefs, or to the first
	/// lobby level when none was saved.
	/// </summary>
	public static LevelDefinition CurrentLevel {
		get { 
			if (_currentLevel == null)
			{
				_currentLevel = GetDefaultLevel();
			}
			return _currentLevel; 
		}
		set { _currentLevel = value; }
	}
	
	public static LevelDefinition LastLevel {
		get {
			return _lastLevel;
		}
	}

	public static string currentLevelName { get{return CurrentLevel.levelName;} }

	public int allLevelsCount {
		get {
			if (_allLevelsCount == -1)
			{
				return levels.Length;
			}
			return _allLevelsCount;
		}
	}

	[Tooltip("A List of names that game will download, so we can display the gamelogos that are built into the client. New download machines don't need to be on this, they will use a generic placeholder if they are not on this list")]
	public string[] predictedDownloadNames;

	private int predictedDownloadNameIndex = 0;
	/// <summary>
	/// Set by StartTransitionToLevel and cleared in LoadLevelDelayed; while set, SetCurrentLevel
	/// returns false.
	/// </summary>
	private bool transitionStarted = false;
	private SlotsEngine slotsEngine;

	/// <summary>
	/// Starts as an empty delegate, so RebuildLevelsList can invoke it without a null check.
	/// </summary>
	public static System.Action onRebuildLevelList = delegate(){};	// General holder for when the level cache is flushed and rebuilt.
	/// <summary>
	/// Name-keyed lookup of lobby-visible levels. When two definitions share a name, the first one
	/// added is kept.
	/// </summary>
	Dictionary<string, LevelDefinition> easyMachines = new Dictionary<string, LevelDefinition>();
	public Dictionary<string, LevelDefinition> EasyMachines {
		get {
			// An empty dictionary triggers a rebuild, so a read right after ClearCachedLevels
			// repopulates it. If no level passes the filters, every read rebuilds again.
			if (easyMachines.Keys.Count <= 0)
			{
				RebuildLevelsList();
			}
			return easyMachines;
		}
	}

	/// <summary>
	/// Maps a level name to the bundle version to fetch.
	/// </summary>
	Dictionary<string, int> machinesToDownload = new Dictionary<string, int>();
	public Dictionary<string, int> MachinesToDownload {
		get{return machinesToDownload;}
	}

	List<LevelDefinition> allMachines = new List<LevelDefinition>();
	public List<LevelDefinition> AllMachines {
		get{return allMachines;}
	}

	private static LevelManager _instance = null;

	/// <summary>
	/// Three gates: the name must be in the lobby lookup, the level must be available now, and a
	/// download-only level must already be loaded at its bundle version.
	/// </summary>
	public static bool IsMachineTrulyAvailable(string machineName)
	{
		if (!LevelManager.Instance.EasyMachines.ContainsKey(machineName))
			return false;

		LevelDefinition LD = LevelManager.Instance.EasyMachines[machineName];
		if (!LD.IsAvailableRightNow)
			return false;
		if (!LD.downloadOnly)
			return true;	// the machine was always in the asset bundle that the client components were built with, so as long as the clent is using that asset bundle we are good

		if (LoadRemoteAsset.Instance.AssetLoaded(LD.levelName, LD.bundleVersion))
			return true;	// if we made it this far, we know this machine is available because 1) it's not locked, and 2) it was downloaded.
		else
			return false;
	}
	
	/// <summary>
	/// Same gates without the name lookup, so it also accepts definitions that are not in the lobby
	/// lookup.
	/// </summary>
	public static bool IsMachineTrulyAvailable(LevelDefinition LD)
	{
		if (!LD.IsAvailableRightNow)
			return false;
		if (!LD.downloadOnly)
			return true;	// the machine was always in the asset bundle that the client components were built with, so as long as the clent is using that asset bundle we are good
		
		if (LoadRemoteAsset.Instance.AssetLoaded(LD.levelName, LD.bundleVersion))
			return true;	// if we made it this far, we know this machine is available because 1) it's not locked, and 2) it was downloaded.
		else
			return false;
	}

	public static bool StillHaveLockedMachines()
	{
		if (Instance == null)
			return false;
		
		foreach (KeyValuePair<string, LevelDefinition> entry in LevelManager.Instance.EasyMachines)
		{
			if (entry.Value.IsStillLocked)
				return true;
		}		
		
		return false;
	}

	/// <summary>
	/// Compares only unlock levels. For example, a player at level 10 and any machine with
	/// unlockLevel 12 gives true.
	/// </summary>
	public static bool StillHaveLockedMachinesByLevel()
	{
		if (Instance == null)
			return false;

		foreach (KeyValuePair<string, LevelDefinition> entry in Instance.EasyMachines)
		{
			if (App.Player.level < entry.Value.unlockLevel)
				return true;
		}		
		
		return false;
	}

	public static bool StillHaveVipLockedMachines()
	{
		// Counts machines whose VIP requirement is above the player's current VIP level and that
		// the player has not unlocked already. It reads the field directly, so an empty lookup is
		// not rebuilt here.
		if ((from x in Instance.easyMachines.Values where x.vipReqLevel > DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, (int)GameConstants.VipEvents.NONE) && !App.Player.Properties.VipUnlockedMachines.Contains(x.levelName) select x).Count() == 0)
			return false;

		return true;
	}
	
	public static string GetRandomVipLockedMachineName()
	{
		// Same filter as above, but through EasyMachines. Random.Range with ints excludes the
		// upper bound, so with 3 hits the pick is 0, 1 or 2.
		var hits = (from x in Instance.EasyMachines.Values where x.vipReqLevel > DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, (int)GameConstants.VipEvents.NONE) && !App.Player.Properties.VipUnlockedMachines.Contains(x.levelName) select x).ToList();
		if (hits.Count < 1)
			return null;

		int rndmPick = Random.Range(0, hits.Count);
		return hits[rndmPick].levelName;
	}

	/// <summary>
	/// Walks the filtered levels array rather than the lookup, so the result keeps lobby order.
	/// </summary>
	public List<LevelDefinition> GetTruelyAvailableMachines()
	{
		List<LevelDefinition> machines = new List<LevelDefinition>();
		for (int idx = 0; idx < levels.Length; idx++)
		{
			LevelDefinition machine = levels[idx];
			if (LevelManager.IsMachineTrulyAvailable(machine))
			{
				machines.Add(machine);
			}
		}
		return machines;
	}

	/// <summary>
	/// The first LevelManager to wake becomes the singleton. Rebuilding here makes levels,
	/// EasyMachines and the download list ready before Start runs.
	/// </summary>
	protected override void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}

		slotsEngine = SlotsEngine.Instance;
		
		RebuildLevelsList();
		
	}
	
	/// <summary>
	/// Builds the cached levels based upon levels that appear enabled
	/// Filters out all levels that don't have their state flags set, filters them into the same LevelDefinition[] which
	/// ensures that the game shows all the same levels as the online UI store.
	/// </summary>
	public void RebuildLevelsList()
	{
		// The snapshot comes from whichever object rebuilds first. Later rebuilds ignore the
		// current inspector array and restart from this copy.
		if (cachedLevels == null)
		{
			cachedLevels = new LevelDefinition[levels.Length];
			levels.CopyTo(cachedLevels, 0);
		}

		// Collects the levels that pass the lobby filters below and becomes the new levels array.
		List<LevelDefinition> lockedLists = new List<LevelDefinition>();
		Instance.allMachines.Clear();
		// Resets the singleton's array to the full snapshot, so filtering always starts from every
		// level.
		Instance.levels = new LevelDefinition[cachedLevels.Length];
		cachedLevels.CopyTo(Instance.levels, 0);
		for (int idx = 0; idx < Instance.levels.Length; idx++)
		{
			if (Instance.levels[idx] == null)
				continue;
			// Runs for every non-null level, hidden ones included, before any date-based check
			// reads it.
			Instance.levels[idx].SetupTimeDate();
			Instance.allMachines.Add(Instance.levels[idx]);
			string LDname = Instance.levels[idx].levelName;
			// On company devices every download-only level is queued, even hidden ones, and a
			// duplicate name is only logged. On other devices only lobby-visible levels are
			// queued, further down.
			if (AllowedDevices.CompanyDevice() && Instance.levels[idx].downloadOnly)
			{
				if (machinesToDownload.ContainsKey(LDname))
				{
					D.LogClientError("EB", "default", this, LDname, " was already in machinesToDownload ");
				}
				else
				{
					machinesToDownload.Add(LDname, Instance.levels[idx].bundleVersion);
				}
			}

			// Lobby filter: a level needs showInLobby, enabled and isVersionOK all true to be
			// kept.
			if (Instance.levels[idx] == null || !Instance.levels[idx].showInLobby || !Instance.levels[idx].enabled || !Instance.levels[idx].isVersionOK)	// !showInLobby is the new catalog hidden flag
			{
				continue;
			}
			lockedLists.Add(Instance.levels[idx]);

			if (Instance.levels[idx].downloadOnly && !machinesToDownload.ContainsKey(LDname))
			{
				machinesToDownload.Add(LDname, Instance.levels[idx].bundleVersion);
			}

			// easyMachines is not cleared here, so entries from earlier rebuilds stay unless
			// ClearCachedLevels ran first.
			if (!easyMachines.ContainsKey(LDname))
				easyMachines.Add(Instance.levels[idx].levelName, Instance.levels[idx]);
		}

		// For example, a snapshot of 5 entries with one null and one hidden level leaves levels
		// with 3 entries.
		levels = new LevelDefinition[lockedLists.Count];
		lockedLists.CopyTo(levels);
		// Listeners run only after levels and the lookups are updated.
		onRebuildLevelList();
	}

	/// <summary>
	/// Lookup order is the cached reference, then a scene search, then instantiating the prefab
	/// from Resources. Instance stays null when all three fail.
	/// </summary>
	public static LevelManager Instance {
		get {
			if (_instance == null) {
				//backup for some screwy cases, but should be found in every game
				_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
			}
			if (_instance == null)
			{
				GameObject go = GetLevelManagerPrefab();
				if (go == null)
				{
					D.LogClientError("Error: Could not find LevelManager_" + SlotsApp.game + " prefab in /Resources. This is not good.");
				}
				else
				{
					GameObject inst = Instantiate(go) as GameObject;
					if (inst == null)
					{
						D.LogClientError("Error: Could create LevelManager_" + SlotsApp.game + ". This is not good.");
					}
					else
					{
						_instance = inst.GetComponent<LevelManager>();
					}
				}
			}

			return _instance;
		}
	}	
	
	public static GameObject GetLevelManagerPrefab()
	{
		// The prefab name is "LevelManager_" plus the game path name, and the result may be null.
		GameObject go = SlotsResources.Load<GameObject>("LevelManager_" + SlotsApp.GamePathName, ".prefab", true);
		return go;
	}
	
	public void Start()
	{
		// Starts fully opaque in the current level's reel background color and fades to clear.
		// With loadLevelDelay 0.33 the fade waits 0.0825 s and then lasts 0.33 s.
		if (fullScreenFade == true) {
			NGUITools.SetActive(fullScreenFade.gameObject, true);
			
			if (fadeFromLastLevelColor && CurrentLevel != null)
			{
				fullScreenFade.color = CurrentLevel.reelsBG;
			}
			
			fullScreenFade.color = new Color(fullScreenFade.color.r, fullScreenFade.color.g, 
				fullScreenFade.color.b, 1);
			TweenAlpha tween = TweenAlpha.Begin(fullScreenFade.gameObject, loadLevelDelay, 0f);
			tween.delay = loadLevelDelay / 4;
		}
		
		if (!gameTitlePanel)
			return;
		NGUITools.SetActive(gameTitlePanel.gameObject, false);
	}
	
	private void SaveLastPlayedLevel()
	{
		if (CurrentLevel == null)
		{
			return;
		}
		PlayerPrefs.SetString(LastLevelPlayedKey,CurrentLevel.levelName);
	}
	
	private LevelDefinition LoadLastPlayedLevel()
	{
		string lastLevel = PlayerPrefs.GetString(LastLevelPlayedKey,string.Empty);
		LevelDefinition lastLevelDef = string.IsNullOrEmpty(lastLevel) ? null : GetLevelDefinition(lastLevel);
		// GetLevelDefinition already returns the first lobby level for an unknown name, so the
		// fallback here covers the case where nothing was saved.
		return lastLevelDef ?? Instance.levels[0];
	}
	
	public static LevelDefinition GetDefaultLevel()
	{
		return Instance.LoadLastPlayedLevel();
	}
	
	public bool SetCurrentLevel(string level, bool setLastLevel = true)
	{
		// An unknown name resolves to the first lobby level through GetLevelDefinition, so the
		// machine still switches and an error is logged.
		return SetCurrentLevel(GetLevelDefinition(level), setLastLevel);
	}
	
	public bool SetCurrentLevel(LevelDefinition level, bool setLastLevel = true) {
		if (App.Player == null) {
			D.LogClientError("LevelManager - Can't SetCurrentLevel:: Player is null");
			return false;
		}
		if (level == null) {
			D.LogClientError("LevelManager - Can't SetCurrentLevel:: level is null");
			return false;
		}
		
		if (transitionStarted) {
			return false;
		}
		
		// The tracker receives the previous last level before it is overwritten. With setLastLevel
		// false, only CurrentLevel changes.
		SlotsGameSessionEventTracker.lastLevel = _lastLevel;
		if (setLastLevel == true)
		{
			_lastLevel = level;
		}
		CurrentLevel = level;
		
		SaveLastPlayedLevel();

		// The jackpot is recomputed from the level name and seed only when the high-roller check,
		// which falls back to false, reports not enabled.
		if (!FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false))
		{
			Game.currentJackpot = JackPots.GetJackpotFromLevelName(currentLevelName, level.jackpotSeed, false);
		}
		
		// Setup slots machine
		if (slotsEngine == null)
		{
			slotsEngine = SlotsEngine.Instance;
		}
		
		slotsEngine.SetMachine(CurrentLevel.machineType, CurrentLevel.factoryMode, (decimal)CurrentLevel.price);
		slotsEngine.hasKeys = SlotsApp.game == GlobalGameNames.GameNames.jungle;
		Game.levelName = currentLevelName;
		
		wasNewMachineBonus = false;
		// A machine counts as new when the player has no total for it or a total of 0 or less. New
		// machines get at least 15 boosted spins, so a value of 20 stays 20.
		if ((!App.Player.Properties.MachineTotals.ContainsKey(currentLevelName)) || (App.Player.Properties.MachineTotals[currentLevelName] <= 0))
		{
			// bet as high as possible for new machines the first time
			SlotsRNGGod.boostedSpins = Mathf.Max(15, SlotsRNGGod.boostedSpins);
			wasNewMachineBonus = true;
		}
		else
		{
			// On a known machine a value of exactly 15 is reset to 0, which drops a leftover
			// new-machine boost while other values are kept.
			if (SlotsRNGGod.boostedSpins == 15)
			{
				SlotsRNGGod.boostedSpins = 0;
			}
		}

		bool started = false;
		if (LevelAtlasLoader.Instance != null)
		{
			started = LevelAtlasLoader.Instance.LoadAtlases(null);
		}
		
		// Reports whether atlas loading started. It is false when no LevelAtlasLoader exists, even
		// though the level was already set.
		return started;
	}

	/// <summary>
	/// Clears the cached machinesToDownload and easyMachines lists
	/// </summary>
	public void ClearCachedLevels()
	{
		// The next EasyMachines read finds the lookup empty and rebuilds both dictionaries.
		Instance.machinesToDownload.Clear();
		Instance.easyMachines.Clear();
	}

	public void StartTransitionToLevel() {
		if (transitionStarted) {
			return;
		}

		transitionStarted = true;

		//make sure we're not calling this twice.
		CancelInvoke();
		// The scene loads 0.1 s after the fade window. With 0.33 the fade runs from 0.11 s to
		// 0.275 s and the load comes at 0.43 s.
		Invoke("LoadLevelDelayed", loadLevelDelay + 0.1f);

		LevelAtlasLoader.loadedFromMenu = true;

		if (fullScreenFade == true) {
			NGUITools.SetActive(fullScreenFade.gameObject, true);
			fullScreenFade.color = CurrentLevel.reelsBG;
			fullScreenFade.color = new Color(fullScreenFade.color.r, fullScreenFade.color.g, 
				fullScreenFade.color.b, 0);
			// Opposite of Start: the fade goes from clear to opaque in the level color, so the
			// screen is covered before the scene changes.
			TweenAlpha tween = TweenAlpha.Begin(fullScreenFade.gameObject, loadLevelDelay / 2f, 1f);
			tween.delay = loadLevelDelay / 3f;
			tween.ignoreTimeScale = false;
		}

		if (machineInfoPanel && machineInfoPriceLabel)
		{
			NGUITools.SetActive(machineInfoPanel, true);
			decimal machinePrice = slotsEngine.machinePrice;
			machineInfoPriceLabel.text = machinePrice.ToString(Game.numberFormatInt); // -- money label needs an expection because we want no decimal space
			if (machineInfoLinesLabel) {
				machineInfoLinesLabel.text = slotsEngine.machine.numberOfLines.ToString();
			}
		}

		// The localized title only shows for non-English languages, halfway through the delay.
		if (gameTitlePanel && Localization.instance.currentLanguage != "en") {
			Invoke("ShowGameTitleSubtitle", loadLevelDelay / 2f);
		}

		// Each tween plays backward over half the delay, so it closes at about the time the fade
		// finishes.
		foreach (var tween in tweensToReverseOnLevelLoad)
		{
			if (tween != null)
			{
				tween.delay = 0f;
				tween.duration = loadLevelDelay / 2f;
				tween.Play(false);
			}
		}

		foreach (var tform in activateOnLevelLaunch)
		{
			if (tform != null)
			{
				NGUITools.SetActive(tform.gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Searches the filtered array. A missing name logs and returns 0, which looks the same as a
	/// match at the first position.
	/// </summary>
	public int GetLevelIndex(string levelName) 
	{
		for (int idx = 0; idx < levels.Length; idx++) 
		{
			if (levels[idx].levelName == levelName) 
			{
				return idx;
			}
		}
		
		D.LogClientError("Could not find level " + levelName);
		return 0;
	}
	
	/// <summary>
	/// Searches the unfiltered snapshot, so hidden levels count as contained.
	/// </summary>
	public bool ContainsLevel(string levelName)
	{
		for (int idx = 0; idx < cachedLevels.Length; idx++) 
		{
			if (cachedLevels[idx].levelName == levelName) 
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A miss logs and returns the first lobby level instead of null.
	/// </summary>
	public LevelDefinition GetLevelDefinition(string levelName) 
	{
		if (EasyMachines.ContainsKey(levelName))
			return EasyMachines[levelName];

		D.LogClientError("Could not find level " + levelName);
		return levels[0];
	}

	public void ShowGameTitleSubtitle() {
		NGUITools.SetActive(gameTitlePanel.gameObject, true);
		gameTitleLabel.text = Localization.Localize(currentLevelName, "", false);
		gameTitlePanel.alpha = 0f;
		// The title fades from alpha 0 to 1 over 0.15 s.
		TweenAlpha.Begin(gameTitlePanel.gameObject, 0.15f, 1f);
	}
	
	public void LoadLevelDelayed() {
		transform.parent = null;
		SLCWrapper.LoadLevel(sceneToLoad);
		
		TrackFirstMachinePlayed();
		
		// Clearing the flag after the load call lets SetCurrentLevel and StartTransitionToLevel
		// run again.
		transitionStarted = false;
	}
	
	void TrackFirstMachinePlayed()
	{
		// Track the first machine played by user
		TrackingComponent tracking = App.GetComponent (typeof(TrackingComponent)) as TrackingComponent;
		// Only a level-1 player with no experience yet counts, so the super property records the
		// first machine opened before any spin earns experience.
		if (tracking != null && tracking.Amplitude != null && 
			App.Player.level == 1 && App.Player.experience < 1) {
			
			tracking.Amplitude.superProperty (
				Events.PROPERTY_FIRST_MACHINE_PLAYED, Game.levelName);
		}
	}
	
	public static LevelDefinition getLevelDefinition(string levelName)
	{
		// An empty name returns null at once, without logging.
		if (levelName.Length < 1)
		{
			return null; // triggers warnings and time out popups... not behavior we want
		}

		// Outside play mode, the search covers the filtered array and falls back to its first
		// entry.
		if (!Application.isPlaying)
		{
			foreach (var level in Instance.levels)
			{
				if (level.levelName == levelName)
				{
					return level;
				}
			}
			return Instance.levels[0];
		}
		else
		{
            // this should be enough but if it doesn't work fall back to iterate
		    if (Instance.EasyMachines.ContainsKey(levelName))
		    {
		        return Instance.EasyMachines[levelName];
		    }
            else
            {
                // In play mode, a miss in the lookup falls back to the unfiltered snapshot, so
                // hidden levels can still be found. A miss in both returns null.
                foreach (var level in cachedLevels)
                {
                    if (level.levelName == levelName)
                    {
                        return level;
                    }
                }
            }
			
			Debug.LogError("LevelManager.getLevelDefinition(). Couldn't find level " + levelName);

			return null;
		}

	}

	public static bool isMachineComingsoon(string levelName)
	{
		LevelDefinition level = getLevelDefinition(levelName);
		return level != null && isMachineComingsoon(level);
	}
	
	public static bool isMachineComingsoon(LevelDefinition level)
	{		
		// Only timed-release levels can be coming soon, and they stay so up to and including the
		// release moment.
		if (level.isTimedRelease)
		{
			System.DateTime currentTime = DateTimeCheat.Now;
			
			if (currentTime <= level.releaseDateTime)
			{
				return true;
			}
		}
		return false;
	}

	public static bool isMachineExpired(string levelName)
	{
		return isMachineExpired(getLevelDefinition(levelName));
	}
	
	public static bool isMachineExpired(LevelDefinition level)
	{	
		// Only limited-time levels expire, starting at the expiration moment itself.
		if (level.isLimitedTime)
		{
			System.DateTime currentTime = DateTimeCheat.Now;
			
			if (currentTime >= level.expirationDateTime)
			{
				return true;
			}
		}
		return false;
	}
	
	public static bool isMachineNew(string levelName)
	{
		LevelDefinition level = getLevelDefinition(levelName);
		return level != null && isMachineNew(level);
	}	

	public static bool isMachineNew(LevelDefinition level)
	{
		// -336 hours is 14 days. A level released 3 days ago gives -72 and counts as new, while a
		// future release gives a positive value and does not. The isTimedRelease flag is not
		// checked.
		double hoursTillRelease = level.releaseDateTime.Subtract(DateTimeCheat.Now).TotalHours;
		if (hoursTillRelease > -336 && hoursTillRelease < 0)
		{
			return true;
		}

		return false;
	}
	
	public static string getNewlyUnlockedMachine(int playerLevel)
	{
		if (Instance == null)
		{
			D.LogClientError("Found getNewlyUnlockedMachine bug! LevelManager.Instance is null");
		}
		// Returns the first level in lobby order whose unlockLevel equals the player level
		// exactly, skipping game events. Null entries are logged and passed over.
		for (int i = 0; i < Instance.levels.Length; i++)
		{
			if (Instance.levels[i] == null)
			{
				D.LogClientError("Found getNewlyUnlockedMachine bug! LevelManager.Instance.levels[" + i + "] == null");
			}
			else if (Instance.levels[i].unlockLevel == playerLevel && !Instance.levels[i].isGameEvent)
            {
                return Instance.levels[i].levelName;
            }
		}
		return null;
	}
	
	public static string getNextToBeUnlockedMachine(int playerLevel)
	{
		if (Instance == null)
		{
			D.LogClientError("Found getNextToBeUnlockedMachine bug! LevelManager.Instance is null");
		}
		// Returns the first level in array order with unlockLevel above the player level, which is
		// not necessarily the lowest such unlock level. Game events are not skipped here.
		for (int i = 0; i < Instance.levels.Length; i++)
		{
			if (Instance.levels[i] == null)
			{
				D.LogClientError("Found getNextToBeUnlockedMachine bug! LevelManager.Instance.levels[" + i + "] == null");
			}
			else if (Instance.levels[i].unlockLevel > playerLevel)
            {
                return Instance.levels[i].levelName;
            }
		}
		return null;
	}

	public static Color getMachineColor(string machineName)
	{
		// Uses the reel background color, so an unknown name yields the first lobby level's color.
		LevelDefinition levelDef = LevelManager.Instance.GetLevelDefinition(machineName);
		return levelDef.reelsBG;
	}

	public static Color getMachineColor(int machineNumber)
	{
		// Indexes the filtered array and reads a different field, machineLevelColor, than the name
		// overload.
		return LevelManager.Instance.levels[machineNumber].machineLevelColor;
	}
	
	private void PrintOutAllLevels(){
		for (int i=0; i < levels.Length ; i++){
			if (levels[i] == null)
			{
				D.LogClientError("NA", "default", null, "level[",i,"] is null");
			}
			else
			{
				D.LogClientError("NA", "default", null, "level[",i,"].levelName is ",levels[i].levelName);
			}
		}
	}
	
	LevelDefinition FindLevelDefInArray(string levelName, List<LevelDefinition> localLevels)
	{
		foreach (LevelDefinition level in localLevels)
		{
			if (level.levelName == levelName)
			{
				return level;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Replaces the entry in levels that has the same level name.
	/// </summary>
	/// <param name='levelDefinition'>
	/// SlotBaseLevel LevelDefinition.
	/// </param>
	public void SetLevelDefinition(LevelDefinition levelDefinition)
	{
		if (levelDefinition != null)
		{
			int index = GetLevelIndex(levelDefinition.levelName);
			if (levels[index].levelName == levelDefinition.levelName)
				levels[index] = levelDefinition;
		}
		else
		{
			D.LogClientError("NA", "default", null, "Null level definition set sent");
		}
	}
	
#region manually add levels at start of game
	//***** special cases and code for dynamically adding levels at startup
	private void DebugLevelPriceList(){
		string str = string.Empty;
		
		for (int i=0; i < levels.Length ; i++){
			str = str + i + ") " + levels[i].levelName + " $" + levels[i].price + "\n";
		}
	}
	
	/// <summary>
	/// The duplicate check compares references, so a different object with the same name is still
	/// appended. The array grows by one and the lookups are left unchanged.
	/// </summary>
	private void AddLevelToArray(LevelDefinition levelDef)
	{
		for (int i=0; i < levels.Length ; i++){
			if (levels[i] == levelDef)
			{
				return;
			}
		}
		
		LevelDefinition[] newLevels = new LevelDefinition[levels.Length + 1];
		System.Array.Copy(levels, newLevels, levels.Length);
		newLevels[newLevels.Length - 1] = levelDef;
		levels = new LevelDefinition[newLevels.Length];
		System.Array.Copy(newLevels, levels, newLevels.Length);
	}
#endregion
}
