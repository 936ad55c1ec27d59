/*
 * Builds and maintains a grid of machine buttons. When a slider controller announces itself, one
 * hidden display is created per name in LevelManager.Instance.EasyMachines, and bundle downloads
 * may be started. Each button's state is then computed, the displays are activated and the slider
 * is centered. States are recomputed on focus, on data-ready notifications and after downloads,
 * and the last state per machine drives both the button display and the grid sort order. Level
 * launches go through LaunchLevel and are gated by levelIsLoading and allowMachineLaunching. A
 * scene transition stops all coroutines and async batches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Scheduler;
using UnityEngine;
using System.Linq;
using Com.BehaviorTree;

/// <summary>
/// Constructs a ScrollingCylinder and then fills it with MachineDisplayRoots
/// The MachineDisplayRoots then need to check the states associated with their machines
/// and alert the ScrollingCylinder when they are updating, adding them to a list of states
/// Then at a desired priority level, the ScrollingCylinder will update all the buttons depending on their states
/// </summary>
public class MachineStateManager_03 : MonoSingleton<MachineStateManager_03>, SceneInitComponent
{
	/// <summary>
	/// Passed as the last argument to every MultiAsync call below, which covers button creation,
	/// state checks, display activation and download queuing.
	/// </summary>
	private const int YieldBatchSize = 3;

	[Tooltip ("The camera that will be used to view the machines. Not Required, only used to disallow clicking on partially visible Machines.")]
	public Camera viewingCamera;										// The camera used for preventing interaction with Machines that have moved off the screen
	/// <summary>
	/// Set true by LaunchLevel once a transition has started; from then on clicks, tournament
	/// launches and BYOC launches return early.
	/// </summary>
	private bool levelIsLoading;
	/// <summary>
	/// Set after the first state pass; OnDataReady ignores notifications until then.
	/// </summary>
	public bool machinesCreated;
	/// <summary>
	/// Reported by IsComplete to the scene load progress this component registers with in Awake.
	/// </summary>
	public bool finishedPopulating;
	
	[SerializeField]
	[Tooltip ("The machine button prefab to use for this game.")]
	private MachineDisplayRoot_03 machineDisplayPrefab;
	private MachineButtonSliderController sliderController;

	/// <summary>
	/// Start turns this off; PopulateMachineButtons turns it back on only after the first state
	/// pass.
	/// </summary>
	private bool allowMachineLaunching = true;

	// GENERATION AND INITIAL MACHINE DISPLAY --------------------------------
	private Dictionary<string, MachineDisplayRoot_03> machineButtons
		= new Dictionary<string, MachineDisplayRoot_03> ();									// watch out!  child machine button's pivot points should be upper left corner...

	/// <summary>
	/// Keyed by machine/level name; each value is the display created for that name.
	/// </summary>
	public Dictionary<string, MachineDisplayRoot_03> MachineButtons {
		get { return machineButtons; }
	}

	/// <summary>
	/// Holds the most recent display created by CreateMachineButton.
	/// </summary>
	private MachineDisplayRoot_03 newMachineDisplay;
	private MachineButton machineButton;
	private DateTime machineDisplayStart;
	private double machineDisplaysUpdatedTimeTaken;
	private int machineDisplaysCountedInAverageUpdate;
	private DateTime machinePrefabStart;
	private double machinePrefabInstantiationTimeTaken;
	private int machinePrefabsInstantiated;

	private void Awake()
	{
		CacheInstance();
		// Registering here makes IsComplete, and so finishedPopulating, part of scene load
		// progress.
		StaticSceneLoadProgress.AddInitComponent(this);

	    // Each observer name matches a method on this class that the notification center delivers
	    // to.
	    NotificationCenter.DefaultCenter.AddObserver(this, "OnMachineButtonSliderControllerReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "AssetLoadingProgress");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnNoConnectionPopupEvent");
	}

	/// <summary>
	/// Ignored unless a button exists for "machineName". An "error" entry clears Downloading (only
	/// if it was set) and redraws. A "completed" entry is tracked only in manual-download mode. Any
	/// other notification must carry a "progress" value that float.Parse accepts, or it throws.
	/// </summary>
	private void AssetLoadingProgress(Notification notification)
	{
		if(GetAMachineForLevel (notification.data["machineName"].ToString()) != null)
		{
            string name = notification.data["machineName"].ToString();
		    if (notification.data.Contains("error"))
			{
				var machine = GetAMachineForLevel (name);
				if (!machine.Downloading) { return; }
		        machine.Downloading = false;
				machine.updateButtonDisplay ();
			} 
			else if (notification.data.Contains("completed"))
			{
				if(!AutoDownload)
				{
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("Machine Name", name);
					data.Add("Math Type", LevelManager.getLevelDefinition(name).machineType.ToString());
					App.Tracker.track("Machine Manually Downloaded", data, false);
				}
			}
			else
			{
				GetAMachineForLevel (name).DownloadProgress = float.Parse(notification.data["progress"].ToString());
			}
		}
	}

	/// <summary>
	/// Only origins beginning with "machine" are handled, in the form "machine:&lt;name&gt;". For
	/// "machine:Foo", Split(':')[1] yields "Foo". The event value is unboxed as int, so it must be
	/// a boxed int.
	/// </summary>
	public void OnNoConnectionPopupEvent(Notification n)
	{
		if(!n.data["origin"].ToString().StartsWith("machine"))
		{
			return;
		}

	    int button = (int) n.data["event"];

	    if (button == 1) //confirm
		{
			string machineName = n.data["origin"].ToString().Split(':')[1];
			DownloadMachineByName(machineName);
		}
		else if (button == 0) //deny
		{
		}	
	}

    public bool IsComplete()
    {
        return finishedPopulating;
    }

	/// <summary>
	/// Routes each missing bundle through DownloadMachineByName, so each button is flagged as
	/// downloading, unlike DownloadMachines.
	/// </summary>
	public void QACK_DownloadMachines()
	{
		StartCoroutine (DownloadMachinesOneByOne ());
	}

	/// <summary>
	/// Entry point for population: the grid sorts with SortMachineTransforms, and the camera falls
	/// back to one found in the slider's parents.
	/// </summary>
	private void OnMachineButtonSliderControllerReady(Notification notification)
	{
		sliderController = notification.sender as MachineButtonSliderController;
		sliderController.MachineSortingDelegate = new CustomUIGridSortingFunction(SortMachineTransforms);

		if (viewingCamera == null) {
			viewingCamera = NGUITools.FindInParents<Camera>(sliderController.gameObject);
		}
		StartCoroutine(PopulateMachineButtons());
	}

	/// <summary>
	/// The grid stays inactive while displays are created and states computed, and is shown only
	/// after that. CheckMachineStates must run before the slider refresh, because it fills
	/// lastMachineButtonStates, which the sort delegate reads.
	/// </summary>
	private IEnumerator PopulateMachineButtons ()
	{
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		NGUITools.SetActive(sliderController.gridObject.gameObject, false);

		yield return StartCoroutine (MonoSingletonSelfGenerating<AsyncExecution>.Instance.MultiAsync (new List<string>(LevelManager.Instance.EasyMachines.Keys), machineName => {
			CreateMachineButton (machineName);
		}, YieldBatchSize));

		if (AutoDownload) {
			yield return StartCoroutine(DownloadMachines());
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "OnMachinesCreated");
		yield return StartCoroutine(CheckMachineStates());
		
		AllowMachineLaunching(true);
		machinesCreated = true;
		NGUITools.SetActive(sliderController.gridObject.gameObject, true);
		sliderController.HandleMachinesPopulated();
		sliderController.RefreshSlider();
		StartCoroutine(CenterOnMachine());
		NotificationCenter.DefaultCenter.PostNotification(this, "OnMachinesRepositioned");
		finishedPopulating = true;
	}
	
	private void CreateMachineButton(string definitionName)
	{
		// Each display is parented under the slider grid and started inactive; ActivateDisplay
		// shows it later.
		newMachineDisplay = NGUITools.AddChild(sliderController.gridObject.gameObject, machineDisplayPrefab.gameObject).GetComponent<MachineDisplayRoot_03>();

		newMachineDisplay.MachineName = definitionName;
		NGUITools.SetActive(newMachineDisplay.gameObject, false);

		// Dictionary.Add throws if the name is already present.
		machineButtons.Add(definitionName, newMachineDisplay);
	}

	public void RunCenterOnMachine()
	{
		StartCoroutine(CenterOnMachine());
	}

	/// <summary>
	/// Write-only; CenterOnMachine consumes the value and clears it. A warning is logged if a
	/// previous override has not yet been used.
	/// </summary>
	public string OverrideCenterOnMachine
	{
		set 
		{ 
			if(!string.IsNullOrEmpty(machineCenterOverride))
				Debug.LogWarning("Machine Centering Override Fighting");
			machineCenterOverride = value; 
		}
	}

	/// <summary>
	/// Picks the target in priority order. First comes the override, if it names an existing
	/// button. Next, after more than 24 hours since the last login or with zero experience, comes
	/// the second available machine in enumeration order. Then comes the current level, and finally
	/// the leftmost machine.
	/// </summary>
	private IEnumerator CenterOnMachine()
	{
		yield return new WaitForSeconds (0.2f);
		if (!string.IsNullOrEmpty (machineCenterOverride) && MachineExists (machineCenterOverride)) {
			sliderController.centerOnMachine(MachineButtons[machineCenterOverride].gameObject);
			machineCenterOverride = string.Empty;
		} else if ((App.Player.TimeSinceLastLogin.TotalHours > 24) || (App.Player.experience == 0)) {
			int count = 1;
			foreach (KeyValuePair<string, MachineDisplayRoot_03> kvp in machineButtons) {
				// count only increments on available machines because of the short-circuit. On the
				// first available machine 1 > 1 fails and count becomes 2; on the second, 2 > 1
				// succeeds. With fewer than two available machines nothing is centered.
				if (kvp.Value.currentState == MachineButtonState.available && count++ > 1) {
					sliderController.centerOnMachine (kvp.Value.gameObject);
					break;
				}
			}
		} else if (MachineExists (LevelManager.currentLevelName)) {
			sliderController.centerOnMachine (machineButtons [LevelManager.currentLevelName].gameObject);
		} else {
			sliderController.setToLeftmostMachine ();
		}
		yield break;
	}

	/// <summary>
	/// Transforms without a display sort first. If either name has no recorded state, the names are
	/// compared as strings. Otherwise VIP-level states rank as available, equal states order by
	/// level index, and different states order by enum priority.
	/// </summary>
	private int SortMachineTransforms(Transform machineA, Transform machineB)
	{
		MachineDisplayRoot_03 machineDisplayRootA = machineA.GetComponent<MachineDisplayRoot_03>();
		MachineDisplayRoot_03 machineDisplayRootB = machineB.GetComponent<MachineDisplayRoot_03>();

		if(machineDisplayRootA == null && machineDisplayRootB == null)
		{
			return 0;
		}
		if(machineDisplayRootA == null)
		{
			return -1;
		}
		if(machineDisplayRootB == null)
		{
			return 1;
		}
		
		string levelNameA = machineDisplayRootA.MachineName;
		string levelNameB = machineDisplayRootB.MachineName;

		if(!lastMachineButtonStates.ContainsKey(levelNameA) || !lastMachineButtonStates.ContainsKey(levelNameB))
		{
			return levelNameA.CompareTo(levelNameB);
		}

		MachineButtonState a = lastMachineButtonStates[levelNameA];
		MachineButtonState b = lastMachineButtonStates[levelNameB];
		if (a == MachineButtonState.lockedVipLevel || a == MachineButtonState.vipLevelAvailable) {
			a = MachineButtonState.available;
		}
		if (b == MachineButtonState.lockedVipLevel || b == MachineButtonState.vipLevelAvailable) {
			b = MachineButtonState.available;
		}

		if (a == b) {
			return LevelManager.Instance.GetLevelIndex(levelNameA).CompareTo(LevelManager.Instance.GetLevelIndex(levelNameB));
		}

		if (StateGreaterPriorityThan(a, b)) {
			return -1;
		}
		else {
			return 1;
		}
	}

	/// <summary>
	/// True when currentState is declared before targetState in MachineButtonState. With b =
	/// available (the last value), any other a wins and sorts first. With a = available and b =
	/// lockedLevel, available is not among the first six values, so it returns false and a sorts
	/// after b.
	/// </summary>
	private bool StateGreaterPriorityThan (MachineButtonState currentState, MachineButtonState targetState)
	{
		return StateInIndex(currentState, MachineStatesInPriority.IndexOf(targetState));
	}

	private bool StateInIndex (MachineButtonState currentState, int enumIndex)
	{
		// IndexOf never exceeds Count - 1, so this clamp leaves the index unchanged. Targeting the
		// last value returns true at once, while a not-found index of -1 skips the loop and
		// returns false.
		enumIndex = Math.Min (enumIndex, MachineStatesInPriority.Count);

		if (enumIndex >= MachineStatesInPriority.Count - 1) {
			return true;
		}

		for (int i = 0; i < enumIndex; i++) {
			if (currentState == MachineStatesInPriority.ElementAt (i)) {
				return true;
			}
		}
		return false;
	}

	void OnApplicationFocus()
	{
		// CheckMachineStates refreshes the slider, so nothing is checked before the controller has
		// arrived.
		if (sliderController == null) { return; }
		OnCheckMachineButtonStates();
	}

	public void OnCheckMachineButtonStates()
	{
		StartCoroutine(CheckMachineStates());
	}

	/// <summary>
	/// The first pass computes every state, then the slider refreshes so the sort order can change.
	/// Only if some display flagged a change are all flags cleared and every display activated. On
	/// the first run every display is new and flagged, so all become active.
	/// </summary>
	private IEnumerator CheckMachineStates()
	{
		yield return StartCoroutine (MonoSingletonSelfGenerating<AsyncExecution>.Instance.MultiAsync (machineButtons, machineDisplayRoot => {
			CheckMachineState (machineDisplayRoot);
		}, YieldBatchSize));
		sliderController.RefreshSlider ();
		if (!MachineStateChanged) { yield break; }
		MachineStateChanged = false;
		yield return StartCoroutine (MonoSingletonSelfGenerating<AsyncExecution>.Instance.MultiAsync (machineButtons, nameDisplayRoot => {
			ActivateDisplay (nameDisplayRoot);
		}, YieldBatchSize));
	}

	/// <summary>
	/// Reads as true if any display is flagged; writing sets the flag on every display.
	/// </summary>
	private bool MachineStateChanged 
	{ 
		get { return machineButtons.Any(nameMachineRoot => nameMachineRoot.Value.machineStateChanged); }
		set 
		{
			foreach (KeyValuePair<string, MachineDisplayRoot_03> nameMachineRoot in machineButtons) {
				nameMachineRoot.Value.machineStateChanged = value;
			}
		}
	}

	/// <summary>
	/// Enum declaration order doubles as sort priority: earlier values sort earlier in the grid.
	/// </summary>
	private List<MachineButtonState> MachineStatesInPriority 
		= Enum.GetValues(typeof(MachineButtonState)).Cast<MachineButtonState>().ToList();

	private string machineCenterOverride = string.Empty;

	/// <summary>
	/// Last computed state per name; CheckMachineState compares against it and the sort delegate
	/// reads it.
	/// </summary>
	private Dictionary<string, MachineButtonState> lastMachineButtonStates = new Dictionary<string, MachineButtonState>();
	/// <summary>
	/// A state listed here redraws the display on every check, even when unchanged, and passes the
	/// soft-update flag as true.
	/// </summary>
	private List<MachineButtonState> AllowableSoftUpdateStates = new List<MachineButtonState> () { MachineButtonState.vipEarlyAccessLocked };

	/// <summary>
	/// Event machines depend only on whether their event is active. Other machines use the time
	/// since release, VIP unlocks and the player level, then adjust the download flags. The result
	/// is applied only when something differs from the last recorded values.
	/// </summary>
	private void CheckMachineState(KeyValuePair<string, MachineDisplayRoot_03> machineDisplayRoot)
	{
		bool isUnlocked = false;
		int vipRequirement;
		bool vipIsUnlocked = false;
		bool isEvent = false;
		bool earlyAccessMachine = false;

		bool downloading = machineDisplayRoot.Value.Downloading;
		bool awaitingDownload = machineDisplayRoot.Value.AwaitingDownload;


		string levelName = machineDisplayRoot.Key;
		MachineButtonState newState = MachineButtonState.available;
		LevelDefinition levelDefinition = LevelManager.getLevelDefinition(levelName);

		if (levelDefinition.isGameEvent)
		{
			newState = MonoSingleton<GameEventsManager>.Instance.getEvent(levelDefinition.gameEventType) == null 
				? MachineButtonState.limitedTimeEventLocked 
				: MachineButtonState.limitedTimeEventAvailable;
		}
		else
		{
			TimeSpan timeUntilEnabled;
			//negative values = time until release
			//positive values = time since release

			if (levelDefinition.releaseDateTime != DateTime.MinValue)
			{
				DateTime timeNow = DateTimeCheat.GetSimulatedDateTime();
				timeUntilEnabled = timeNow.Subtract(levelDefinition.releaseDateTime);
			}
			else
			{
				// A machine with no release date is treated as released one second ago, so it is
				// always accessible.
				timeUntilEnabled = TimeSpan.FromSeconds(1.0);
			}
			
			isUnlocked = levelDefinition.unlockLevel <= App.Player.level;
			vipRequirement = levelDefinition.vipReqLevel;
			vipIsUnlocked = DefaultHandler<VipHandler>.Instance.GetVIPLevel (-1, 2) >= levelDefinition.vipReqLevel 
				|| App.Player.Properties.VipUnlockedMachines.Contains (levelName);

			// For a release 2 days away, timeUntilEnabled is -2 days, so the machine counts as
			// early access if the early-access window exceeds 2.
			earlyAccessMachine = - timeUntilEnabled.TotalDays < MachineVIPEarlyUnlock.vipEarlyAccessTime;

			if (timeUntilEnabled.TotalSeconds > 0) //machine is accessible
			{
				//case 1
				//locked in vip
				//machine can be unlocked by vip doesnt show locked state for unlocked vips
				if (vipRequirement > 0 && !vipIsUnlocked) 
				{
					newState = MachineButtonState.lockedVipLevel;
				}
				//case 2 
				//vip is machine is already unlocked.
				else if (vipRequirement > 0 && vipIsUnlocked) 
				{
					newState = MachineButtonState.vipLevelAvailable;
				}
				//case 3
				//machine is normal.
				else if(!isUnlocked)
				{
					newState = MachineButtonState.lockedLevel;
				}
				else	//is available.
				{
					newState = MachineButtonState.available;
				}
			}
			//case 4
			//machine early access in vip
			else if( earlyAccessMachine ) 
			{
				// Early-access machines open only at VIP level 3 or higher.
				newState = DefaultHandler<VipHandler>.Instance.GetVIPLevel (-1, 2) >= 3 
					? MachineButtonState.vipEarlyAccessAvailable 
					: MachineButtonState.vipEarlyAccessLocked;
			}
			else
			{
				newState = MachineButtonState.lockedCommingSoon;
			}

			// A download-only bundle that is missing and not yet downloading becomes "downloading"
			// in auto mode and "awaiting download" otherwise. Once the bundle is loaded, a
			// lingering downloading flag clears both flags.
			if (levelDefinition.downloadOnly && !LoadRemoteAsset.Instance.AssetLoaded (levelDefinition.levelName, levelDefinition.bundleVersion) && !machineDisplayRoot.Value.Downloading) {
				if (AutoDownload) {
					downloading = true;
				} else {
					awaitingDownload = true;
				}
			} else if (LoadRemoteAsset.Instance.AssetLoaded (levelDefinition.levelName, levelDefinition.bundleVersion) && machineDisplayRoot.Value.Downloading) {
				downloading = false;
				awaitingDownload = false;
			}
		}

		// A first sighting records the state, copies only the awaiting flag, marks the display
		// changed and draws it without a soft update.
		if (!lastMachineButtonStates.ContainsKey (levelName)) {
			lastMachineButtonStates.Add (levelName, newState);
			machineDisplayRoot.Value.AwaitingDownload = awaitingDownload;
			machineDisplayRoot.Value.machineStateChanged = true;
			machineDisplayRoot.Value.updateButtonDisplay (lastMachineButtonStates [levelName], false);
		} else if (lastMachineButtonStates [levelName] != newState ||
		           AllowableSoftUpdateStates.Contains (newState) ||
		           (machineDisplayRoot.Value.Downloading != downloading) ||
		           (machineDisplayRoot.Value.AwaitingDownload != awaitingDownload)) {
			// Flagged as changed only when the state itself differs. Differences in the
			// soft-update list or download flags redraw the display without triggering activation.
			machineDisplayRoot.Value.machineStateChanged = !(lastMachineButtonStates [levelName] == newState);

			machineDisplayRoot.Value.Downloading = downloading;
			machineDisplayRoot.Value.AwaitingDownload = awaitingDownload;

			// The assignment stores newState in the dictionary and passes it in one expression.
			// The soft flag is true only when the state is unchanged and is in the soft list.
			machineDisplayRoot.Value.updateButtonDisplay (
				lastMachineButtonStates [levelName] = newState, 
				!machineDisplayRoot.Value.machineStateChanged && AllowableSoftUpdateStates.Contains (newState)
			);
		}
	}

	private void ActivateDisplay(KeyValuePair<string, MachineDisplayRoot_03> machineDisplayRoot)
	{
		// In the main menu, a missing or destroyed display is logged as an error; in other scenes
		// it is skipped silently.
		if (Game.currentScene == GameSceneEnum.MAIN_MENU) {
			if (machineDisplayRoot.Value == null) {
				Debug.LogError ("Null machineDisplayRoot.Value found in main menu for key " + machineDisplayRoot.Key);
				return;
			}
			if (machineDisplayRoot.Value.gameObject == null) {
				Debug.LogError ("Null machineDisplayRoot.Value.gameObject found in main menu for key " + machineDisplayRoot.Key);
				return;
			}
		} else {
			if (machineDisplayRoot.Value == null) { return; }
			if (machineDisplayRoot.Value.gameObject == null) { return; }
		}

		NGUITools.SetActive(machineDisplayRoot.Value.gameObject, true);
	}

	/// <summary>
	/// Declaration order is significant: it is the grid sort priority used through
	/// MachineStatesInPriority.
	/// </summary>
	public enum MachineButtonState
	{
		limitedTimeEventLocked, 
		limitedTimeEventAvailable,
		lockedCommingSoon,
		vipEarlyAccessLocked, 
		vipEarlyAccessAvailable,
		freePreview,
		lockedLevel,
		lockedVipLevel,
		vipLocked,
		availableWMachineLevel,
		vipAvailable,
		vipLevelAvailable,
		available, 
	}

    /// <summary>
    /// Alternative start path; PopulateMachineButtons dereferences sliderController, so the
    /// controller must already be set.
    /// </summary>
    public void InitializeAndGenerateButtons()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        StartCoroutine(PopulateMachineButtons());
    }

	/// <summary>
	/// Every game except SLOTCITY downloads automatically; SLOTCITY waits for the player.
	/// </summary>
	private bool AutoDownload { get { return SlotsApp.game != GlobalGameNames.GameNames.SLOTCITY; }}

	private void Start()
	{
		// Launching stays disabled until the first population finishes.
		AllowMachineLaunching(false);
	}
	
	private void OnDestroy()
	{
	    NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
	    NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMachineButtonSliderControllerReady");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "AssetLoadingProgress");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnNoConnectionPopupEvent");
	}

	private void OnDataReady(Notification notification)
	{
		// Before the buttons exist there is nothing to check, so the notification is dropped.
		if (!machinesCreated)
			return;

		OnCheckMachineButtonStates();
	}
	
	/// <summary>
	/// MachinesToDownload maps machine names to bundle versions. Downloads start directly, and the
	/// next state check sets the Downloading flags.
	/// </summary>
	private IEnumerator DownloadMachines()
	{
		yield return StartCoroutine (MonoSingletonSelfGenerating<AsyncExecution>.Instance.MultiAsync (
			LevelManager.Instance.MachinesToDownload, kvp => {
				if (LoadRemoteAsset.Instance.AssetLoaded (kvp.Key, kvp.Value)) {
					return;
				}
				LoadRemoteAsset.Instance.DownloadBundle (kvp.Key, kvp.Value);
			}, YieldBatchSize));
		yield break;
	}
	
	private IEnumerator DownloadMachinesOneByOne()
	{
		yield return StartCoroutine (MonoSingletonSelfGenerating<AsyncExecution>.Instance.MultiAsync (
			LevelManager.Instance.MachinesToDownload, kvp => {
				if (LoadRemoteAsset.Instance.AssetLoaded (kvp.Key, kvp.Value)) {
					return;
				}
				DownloadMachineByName(kvp.Key); 
		}, YieldBatchSize));
		yield break;
	}

	/// <summary>
	/// Unknown or already-downloading machines are ignored. The flag is set before the request, so
	/// repeated calls do nothing. The name must also be a key in MachinesToDownload, or the indexer
	/// throws.
	/// </summary>
	public void DownloadMachineByName(string machineName)
	{
		MachineDisplayRoot_03 machine = GetAMachineForLevel (machineName);
		if (machine == null) { return; }
		if (machine.Downloading) { return; }
		machine.Downloading = true;
		machine.updateButtonDisplay ();
		LoadRemoteAsset.Instance.DownloadBundle(machineName, LevelManager.Instance.MachinesToDownload[machineName]);
	}

	public void NotifyMachineDownloaded(string machineName)
	{
		// Downloads of machines that have no button here do not trigger a recheck.
		if(!LevelManager.Instance.EasyMachines.ContainsKey(machineName))
			return;

		OnCheckMachineButtonStates();
	}
	
	/// <summary>
	/// Each guard ends the coroutine silently: a level already loading, launching disabled, or an
	/// unknown machine.
	/// </summary>
	public IEnumerator HandleUnlockedMachineClicked(string machineName)
	{
		if (levelIsLoading) {
			yield break;
		}

		if (!allowMachineLaunching) {
			yield break;
		}

		if (!MachineExists(machineName)) {
			yield break;
		}
		
		BigWinCollectionsManager.lastMachineName = machineName;
		
		yield return StartCoroutine(LaunchLevel(machineName));
	}
	
	public void RunLaunchLevelCoroutine(string levelName = "")
	{
		StartCoroutine(LaunchLevel(levelName));
	}

	/// <summary>
	/// Waits a frame first; if SetCurrentLevel fails, the coroutine returns without marking the
	/// level as loading. Otherwise it waits another frame, starts the transition and posts
	/// OnLevelLoadingSoon.
	/// </summary>
	public IEnumerator LaunchLevel(string levelName = "")
	{
		yield return null;

		if (!LevelManager.Instance.SetCurrentLevel(levelName, true))
		{
			yield break;
		}
		yield return null;
		LevelManager.Instance.StartTransitionToLevel();
		levelIsLoading = true;
		BigWinCollectionsManager.lastMachineName = levelName;
		NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");
	}

	public bool isMachineLaunchingAllowed
	{
		get { return allowMachineLaunching; }
	}

	public void AllowMachineLaunching(bool state)
	{
		allowMachineLaunching = state;
	}

	public void ClickAMachine(string levelName)
	{
		StartCoroutine(HandleUnlockedMachineClicked(levelName));
	}

	public bool MachineExists(string levelName)
	{
		MachineDisplayRoot_03 machineRoot = GetAMachineForLevel(levelName);
		return (null != machineRoot);
	}

	public MachineDisplayRoot_03 GetAMachineForLevel(string levelName)
	{
		if (!machineButtons.ContainsKey(levelName))
		{
			return null;
		}
		return machineButtons[levelName];
	}

	/// <summary>
	/// Uses the same guards as a click. Credits are removed before LaunchLevel runs. The tracking
	/// event name carries the truncated price, so a price of 12.75 gives "… 12".
	/// </summary>
	public static void LaunchTournamentSlot(string levelName, decimal price, bool isFree)
	{
		MachineDisplayRoot_03 machineRoot = MonoSingleton<MachineStateManager_03>.Instance.GetAMachineForLevel(levelName);
		if(null == machineRoot) { return; }

		MachineStateManager_03 manager = MonoSingleton<MachineStateManager_03>.Instance;
		if (manager.levelIsLoading || !manager.allowMachineLaunching) { return; }

		MonoSingleton<PlayerScore>.Instance.RemoveCredits(price);
		App.Tracker.track(Events.TOURNAMENT_SPEND + " " + Math.Truncate(price).ToString(), "Amount", price);

		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, .3f, CameraManager.Instance.CurrentlyActiveGameObject);

		// Both tournament flags end up true.
		Game.tournamentMode = true;
		Game.wasPlayingTournamentMode = Game.tournamentMode;

		MonoSingleton<MachineStateManager_03>.Instance.StartCoroutine(MonoSingleton<MachineStateManager_03>.Instance.LaunchLevel(levelName));
	}



	/// <summary>
	/// Uses the same guards as a tournament launch, with no credit charge or tournament flags.
	/// </summary>
	public static void LaunchBYOCMachine(string levelName)
	{
		MachineDisplayRoot_03 machineRoot = MonoSingleton<MachineStateManager_03>.Instance.GetAMachineForLevel(levelName);
		if(null == machineRoot) { return; }

		MachineStateManager_03 manager = MonoSingleton<MachineStateManager_03>.Instance;
		if (manager.levelIsLoading || !manager.allowMachineLaunching) { return; }
		
		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, .3f, CameraManager.Instance.CurrentlyActiveGameObject);
		
		MonoSingleton<MachineStateManager_03>.Instance.StartCoroutine(MonoSingleton<MachineStateManager_03>.Instance.LaunchLevel(levelName));
	}

	/// <summary>
	/// Needs no button and ignores the launch guards. It adds a blocking overlay and sets a 1.5
	/// second load delay before trying to set the level, and returns false if that fails.
	/// </summary>
	public static bool LaunchMachineFromAnyScene(string levelName)
	{
		SlotsEngine.Instance.AddOverlay("MachineStateManager_03(blocking)");
		LevelManager.Instance.loadLevelDelay = 1.5f;
		bool isLevelSet = LevelManager.Instance.SetCurrentLevel(levelName, true);
		if (!isLevelSet) {
			return false;
		}

		LevelManager.Instance.StartTransitionToLevel();

		BigWinCollectionsManager.lastMachineName = levelName;
		NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon", new Hashtable());
		return true;
	}
	
	/// <summary>
	/// StopAllCoroutines ends population and state checks on this component;
	/// AsyncExecution.StopAllExecution halts the batches those coroutines started.
	/// </summary>
	public void HandleSceneTransitionStarted()
	{
		StopCoroutine(CheckMachineStates());
		StopCoroutine(PopulateMachineButtons());
		StopAllCoroutines();
		AsyncExecution.StopAllExecution();
	}
}
