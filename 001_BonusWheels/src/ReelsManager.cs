/*
 * Drives the on-screen reels of a slot machine and sequences everything the player sees around one
 * spin. Awake subscribes to three engine notifications. Start builds the reels, and over later
 * frames symbol positions, lines and win boxes are set up, with the win-box completion callback
 * marking the component initialized. A spin runs through OnSlotsEngine_SpinStarted (timing,
 * directions, wind-up), reel callbacks that count winding and spinning reels and move spinState,
 * AllReelsHaveStopped back to the engine, then OnSlotsEngine_Postspin feature animations and
 * OnSlotsEngine_SpinEnded labels, big-win effects and coin payouts. Machine-specific work is
 * chosen by comparing the engine's machine type, and most effect handlers exist only for matching
 * types, so code touching them sits behind the same type check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ReelFX;

public class ReelsManager : MonoSingleton<ReelsManager>
{
	/// <summary>
	/// Cached in Awake and read by nearly every method; all machine data (symbols, locks, spin
	/// type, payouts) is read through its machine.
	/// </summary>
	private SlotsEngine slotsEngine;
	/// <summary>
	/// The machine-specific references below are filled in Start by "as" casts only when the
	/// engine's machine type matches, and stay null otherwise.
	/// </summary>
	private BeesSlotMachine beeMachine;
	private CatapultSlotMachine catapultMachine;
	private GoldenDragonSlotMachine goldenDragonMachine;
	private ChickenSlotMachine chickenMachine;
	private FortunateWheelSlotMachine fortunateWheelmachine;
	private CasinoDeluxeSlotMachine casinoDeluxeMachine;
	private CasinoSlotMachine casinoMachine;
	private FortunateWheelPopup fortunateWheelPopup;
	private AtlantisSlotMachine atlantisCityMachine;
	private ThunderBuffaloSlotMachine thunderBuffaloMachine;
	private BlazingFactorySlotMachine blazingFactoryMachine;

	[HideInInspector]
	public Camera reelsCamera;
	public bool debugLog = false;

	/// <summary>
	/// Normal flow is Idle, Windup, Spin, EndOfSpin and back to Idle near the end of
	/// OnSlotsEngine_SpinEnded. Nudging replaces the wind-up and spin when the machine nudges reels
	/// and also returns to Idle there. SpinButtonPressed reads the current value to choose between
	/// starting, queuing a stop or stopping.
	/// </summary>
	public enum SpinState
	{
		Idle,
		Windup,
		Spin,
		EndOfSpin,//stopping
		Nudging
	}
	/// <summary>
	/// Start copies the level's style; a triggered free-spin feature flips it between the two
	/// values, and leaving free spins restores the level's style.
	/// </summary>
	public enum SpinStyle
	{
		Classic,
		Staggered
	}

	[HideInInspector]
	public string DebugInfo = "";

	/// <summary>
	/// Changed only through ChangeSpinState, so every change also posts OnSpinStateChanged.
	/// </summary>
	private SpinState spinState = SpinState.Idle;
	[HideInInspector]
	public Reel[] reels;
	[SerializeField]
	Reel reelDisplayPrefab;

	[SerializeField]
	Reel reelDisplayPrefab_FruitReelSet;

	[SerializeField]
	UIPanel symbolsPanel;

	[HideInInspector]
	public UIGrid reelsGrid;

	public ReelFXRoot reelFX;

	/// <summary>
	/// Set when spin is pressed during Windup; Update turns it into a real stop once the state
	/// reaches Spin, and AllReelsHaveStopped clears it.
	/// </summary>
	private bool stopQueued = false;

	[HideInInspector]
	public SpinStyle spinStyle = SpinStyle.Staggered;

	[SerializeField]
	ReelAnimationConfiguration animConfig;
	public ReelAnimationConfiguration AnimConfig { get { return animConfig; } }
	/// <summary>
	/// Counts reels currently reporting motion through ReelChangedSpinningState; a drop to zero
	/// ends the spin, and reaching the reel count sets isPreHighlighting.
	/// </summary>
	private int reelsSpinning = 0;
	public int ReelsSpinning { get { return reelsSpinning; } }
	/// <summary>
	/// Set to the number of reels started by Spin in actuallyDoSpinStart and lowered by
	/// OnReelsFinishedWindUp; zero moves the state to Spin.
	/// </summary>
	private int reelsWindingUp = 0;
	public int ReelsWindingUp { get { return reelsWindingUp; } }
	public bool IsInitialized { get; private set; }

	public bool isPreHighlighting = false;
	[Tooltip("When to allow stopping after a spin has started")]
	[SerializeField] float allowStopAfterTime = 0.2f;

	[Tooltip("The symbol sprite prefab that is used to display the reel item motion blur, uses sprite names that match the reel data + BLUR")]
	public UISprite motionBlurSymbolPrefab;
	[Tooltip("A ReelSymbol prefab that is used to display the reel items, uses sprite names that match the reel data")]
	public ReelSymbol reelSymbolPrefab;
	[Tooltip("(Optional) The actual reel background, usually a big gradient background sprite that is behind all the reels.")]
	public UIPanel reelsBGPanel;
	[Tooltip("The panel that all the highlight effects are under")]
	public UIPanel highlightersPanel;

	public float spinLoopVolume = 1;

	public float spinLoopsfadeOutTime = 0.250f;

	public AudioClip[] spinLoopsSounds;

	/// <summary>
	/// Starts at -1 so the first PlaySpinSound call advances it to clip 0; it then cycles through
	/// spinLoopsSounds.
	/// </summary>
	int currentSpinLoopSoundIndex = -1;

	/// <summary>
	/// Set by StopButtonPressed and cleared at each spin start. While set, the post-spin flow skips
	/// its one-second and two-second pauses and calls WinPost at once instead of after winDelay.
	/// </summary>
	[HideInInspector]
	public bool spinCancelled = false;

	/// <summary>
	/// One direction value per reel, handed to Reel.SetSpinDirection. SetSpinDirections indexes
	/// pattern by reel number, so every configured pattern needs at least numberOfReels entries;
	/// the default has five.
	/// </summary>
	[System.Serializable]
	public class SpinDirectionPattern
	{
		public int[] pattern = {
									1,
									1,
									1,
									1,
									1
								};
	}

	/// <summary>
	/// Cycled one entry per spin by SetSpinDirections, the normal array outside free spins and the
	/// freespin array during them.
	/// </summary>
	public SpinDirectionPattern[] spinDirectionsNormal = new SpinDirectionPattern[2];
	public SpinDirectionPattern[] spinDirectionsFreespin = new SpinDirectionPattern[4];

	/// <summary>
	/// Shared by both direction arrays and advanced before use, so the first spin reads index 1 of
	/// the array in use.
	/// </summary>
	private int currentPattern = 0;

	[SerializeField]
	ExpandingWildHandler expandingWildHandlerPrefab;

	[SerializeField]
	ExpandingColumnHandler expandingColumnPrefab;

	[SerializeField]
	ExpandingRowHandler expandingRowHanderPrefab;

	[SerializeField]
	MeltyReelEffectHandler meltyReelEffecHandlerPrefab;

	[SerializeField]
	BlackholeEffectHandler blackholeEffectHandlerPrefab;

	[SerializeField]
	CatapultReelEffectHandler catapultReelEffectHandlerPrefab;

	private ExpandingWildHandler expandingWildHandler;
	private ExpandingColumnHandler expandingColumnHandler;
	private ExpandingRowHandler expandingRowHandler;
	private MeltyReelEffectHandler meltyReelEffectHandler;
	private BlackholeEffectHandler blackholeEffectHandler;
	private CatapultReelEffectHandler catapultReelEffectHandler;
	private TheFruitSlotMachine theFruitSlotMachine;
	private TheFruitAllPayoutEffect theFruitAllPayoutEffect;
	private BigWinEffect bigWinEffect;
	private WinEffectMegaInstantiator[] otherBigWinEffects;
	/// <summary>
	/// Only values above zero replace the level from GetBigWinNumber in PlayWinEffects; the default
	/// -1 leaves the computed level.
	/// </summary>
	[NonSerialized] public int bigWinOverride = -1;
	/// <summary>
	/// When true, OnSlotsEngine_SpinEnded plays the win effects before updating the win label and
	/// highlighting lines; when false it plays them after highlighting.
	/// </summary>
	public bool bigWinBeforeResults = false;
	private BigWinMaxBetUI bigWinEffectMaxBetUI;

	private FiveOfAKind fiveOfAKind;

	[HideInInspector]
	public GUISkin debugUI;

	/// <summary>
	/// Number of locked cells found by the previous LockSymbols call; the lock sound plays only
	/// when the new count is higher.
	/// </summary>
	private int lockedSymbolsCount = 0;
	/// <summary>
	/// Snapshots taken at the start of OnSlotsEngine_SpinEnded and read by PlayWinEffects for the
	/// win tiers and the per-level best win.
	/// </summary>
	private decimal payout = 0;
	private decimal bet = 0;
	/// <summary>
	/// Runs before any Start, so the three observers exist before the engine can post a spin. The
	/// registered names match the three public OnSlotsEngine_ handler methods below.
	/// </summary>
	void Awake()
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinEnded");
	}

	/// <summary>
	/// Sets up the reels and any effect handlers the current machine type needs. Handlers are
	/// created as children of this object from serialized prefabs, and the matching ReelFX effects
	/// are loaded on demand by name.
	/// </summary>
	void Start()
	{
		reelsCamera = GetComponentInParent<Camera>();
		if(!reelsCamera)
		{
			D.LogClientError("Did not find reels camera");
		}

		spinStyle = LevelManager.CurrentLevel.spinStyle;

		// Assigned before CreateReels because CreateReels starts the coroutine that ends by
		// creating the win boxes, and their completion arrives only through this callback.
		MonoSingleton<WinBoxes>.Instance.onCreationComplete = this.OnWinboxCreationComplete;

		CreateReels();

		// Each typed reference is cached only for its own machine type; later code checks either
		// the type or null before using one.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.GoldenDragon)
			goldenDragonMachine = slotsEngine.machine as GoldenDragonSlotMachine;

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Chicken)
			chickenMachine = slotsEngine.machine as ChickenSlotMachine;

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FortunateWheel)
		{
			fortunateWheelmachine = slotsEngine.machine as FortunateWheelSlotMachine;
			fortunateWheelPopup = ConnectionlessPopupManager.GetWindow<FortunateWheelPopup>();
		}

		// The expanding wild handler is created only here and in the BlazingFactory
		// LibertyFreespins case below, so calls to expandingWildHandler elsewhere must stay behind
		// those machine types.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Starburst ||
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			if (SlotsApp.game == GlobalGameNames.GameNames.HeavenlyWarriores)
			{
				reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX) - Heaven");
			}
			else
			{
				reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX)");
			}


			GameObject go = NGUITools.AddChild(gameObject, expandingWildHandlerPrefab.gameObject);
			expandingWildHandler = go.GetComponent<ExpandingWildHandler>();
		}
		if(slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman ||
			slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe ||
			slotsEngine.machine.type == SlotMachine.MachineType.DoubleDiamond)
		{
			reelFX.LoadOnDemand("Nudge (ReelFX)");
		}

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Pits)
		{
			reelFX.LoadOnDemand("ExpandingRowEffect (ReelFX)");

			GameObject go = NGUITools.AddChild(gameObject, expandingRowHanderPrefab.gameObject);
			expandingRowHandler = go.GetComponent<ExpandingRowHandler>();
		}

		// Both casts are tried for either casino type; whichever succeeds supplies winningStreak
		// to DoWindUpSpecialAnimations, HideExpandingFlipColumns and the end-of-spin streak check.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.CasinoDeluxe || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Casino)
		{
			casinoMachine = slotsEngine.machine as CasinoSlotMachine;
			casinoDeluxeMachine = slotsEngine.machine as CasinoDeluxeSlotMachine;

			reelFX.LoadOnDemand("ExpandingColumnEffect (ReelFX)");
			
			GameObject go = NGUITools.AddChild(gameObject, expandingColumnPrefab.gameObject);
			expandingColumnHandler = go.GetComponent<ExpandingColumnHandler>();
		}

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			reelFX.LoadOnDemand("MeltySymbolEffects (ReelFX)");

			GameObject go = NGUITools.AddChild(gameObject, meltyReelEffecHandlerPrefab.gameObject);
			meltyReelEffectHandler = go.GetComponent<MeltyReelEffectHandler>();
		}

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Bees)
		{
			beeMachine = slotsEngine.machine as BeesSlotMachine;

			reelFX.LoadOnDemand("BlackholeEffect (ReelFX)");
			
			GameObject go = NGUITools.AddChild(gameObject, blackholeEffectHandlerPrefab.gameObject);
			blackholeEffectHandler = go.GetComponent<BlackholeEffectHandler>();
		}

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Catapult)
		{
			catapultMachine = slotsEngine.machine as CatapultSlotMachine;

			reelFX.LoadOnDemand("CatapultReelEffect (ReelFX)");

			GameObject go = NGUITools.AddChild(gameObject, catapultReelEffectHandlerPrefab.gameObject);
			catapultReelEffectHandler = go.GetComponent<CatapultReelEffectHandler>();
		}
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.AtlantisCity)
			atlantisCityMachine = slotsEngine.machine as AtlantisSlotMachine;

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo)
			thunderBuffaloMachine = slotsEngine.machine as ThunderBuffaloSlotMachine;

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.TheFruit)
		{
			theFruitSlotMachine = slotsEngine.machine as TheFruitSlotMachine;
			theFruitAllPayoutEffect = ConnectionlessPopupManager.GetWindow<TheFruitAllPayoutEffect>();
		}

		// Loads effects per enabled feature of the factory machine; a feature list that contains
		// LibertyFreespins creates the expanding wild handler, ChanceNudge only loads the nudge
		// effect, and other features need nothing here.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			for (int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
			{
				switch (MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.blazingFeatures[i].type())
				{
					case BlazingFeatureType.LibertyFreespins:
						reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX)");

						GameObject go = NGUITools.AddChild(gameObject, expandingWildHandlerPrefab.gameObject);
						expandingWildHandler = go.GetComponent<ExpandingWildHandler>();
						break;
					case BlazingFeatureType.ChanceNudge:
						reelFX.LoadOnDemand("Nudge (ReelFX)");
						break;
					default:
						break;
				}
			}
		}

		// Runs last so a level sound set, when present, replaces the spin loop clips assigned in
		// the inspector.
		LoadCustomReelSounds(LevelManager.CurrentLevel.soundSet);
	}

	/// <summary>
	/// Final step of initialization, called by WinBoxes once its boxes exist. The engine's first
	/// spin is started automatically after 0.8 seconds when the next token is NORMAL; Invoke finds
	/// SpinButtonPressed by name, so renaming that method breaks this.
	/// </summary>
	void OnWinboxCreationComplete()
	{
		IsInitialized = true;

		NotificationCenter.DefaultCenter.PostNotification(this, "OnReelsInitialized");
		if(slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
			Invoke("SpinButtonPressed", 0.8f);

		// The debug skin is loaded only here, so the OnGUI overlay has no skin before
		// initialization completes.
		debugUI = Resources.Load("game/DebugUI", typeof(GUISkin)) as GUISkin;


		StartCoroutine(CacheWindows());
	}

	/// <summary>
	/// Looks up the popup windows used by the win effects, one per frame. otherBigWinEffects index
	/// 0 serves big-win level 1 and index 1 serves level 2 in PlayWinEffects.
	/// </summary>
	IEnumerator CacheWindows()
	{
		//wait a frame in case other things in Start should turn ConnectionlessPopupManager into not fullscreen.
		yield return null;


		bigWinEffect = ConnectionlessPopupManager.GetWindow<BigWinEffect>();
		if (!bigWinEffect)
			D.LogClientError("Did not find Big Win Effect under connectionless popup maanager");

		yield return null;
		bigWinEffectMaxBetUI = ConnectionlessPopupManager.GetWindow<BigWinMaxBetUI>();
		if (!bigWinEffectMaxBetUI)
			D.LogClientError("Did not find Big Win Effect Max Bet UI under connectionless popup maanager");


		yield return null;
		fiveOfAKind = ConnectionlessPopupManager.GetWindow<FiveOfAKind>();
		if (!fiveOfAKind)
			D.LogClientError("Did not find Five of a Kind under connectionless popup maanager");

		// Filled only when empty, so a previously filled array is kept.
		if (otherBigWinEffects == null || otherBigWinEffects.Length == 0)
		{
			otherBigWinEffects = new WinEffectMegaInstantiator[2];
			otherBigWinEffects[0] = ConnectionlessPopupManager.GetWindow<BigWinEffect4>();
			otherBigWinEffects[1] = ConnectionlessPopupManager.GetWindow<BigWinEffect2>();
		}
	}

	/// <summary>
	/// Converts a stop queued during wind-up into a real stop. Example: spin pressed during Windup
	/// sets stopQueued; when the last reel finishes wind-up OnReelsFinishedWindUp sets Spin, and
	/// the next Update calls StopButtonPressed.
	/// </summary>
	void Update()
	{
		if (stopQueued && spinState == SpinState.Spin)
		{
			StopButtonPressed();
		}
	}

	/// <summary>
	/// Builds the reel objects under a grid in the symbols panel, creating the grid on first use,
	/// and then starts the coroutine that records positions and creates lines and win boxes.
	/// </summary>
	private void CreateReels()
	{
		if(!reelsGrid)
		{
			GameObject reelGridGO = NGUITools.AddChild(symbolsPanel.gameObject);
			reelGridGO.name = "Reels (UIGrid)";
			reelsGrid = reelGridGO.AddComponent<UIGrid>();
		}

		// The grid is configured before reels are added so that Reposition below lays them out
		// with the right cell sizes.
		SetUpGridForReels(reelsGrid);

		//clear existing childrren
		while(reelsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(reelsGrid.transform.GetChild(0));
		}
		reels = new Reel[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];

		for(int i = 0; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; i++)
		{
			// The fruit machine type uses its own reel prefab; every other type shares
			// reelDisplayPrefab.
			GameObject newReelGO = NGUITools.AddChild(reelsGrid.gameObject,
			slotsEngine.machine.type == SlotMachine.MachineType.TheFruit
			? reelDisplayPrefab_FruitReelSet.gameObject : reelDisplayPrefab.gameObject);

			Reel newReelCompo = newReelGO.GetComponent<Reel>();
			if(newReelCompo == null)
				D.LogClientError("NA", "default", null, new object[]{"Did not get Reel", gameObject});

			newReelGO.name = "reel"+i.ToString();
			reels[i] = newReelCompo;
			// The reel number is assigned before Init so Init can use it.
			reels[i].reelNumber = i;
			reels[i].Init();
		}
		reelsGrid.Reposition();

		StartCoroutine (CreateLinesAndWinboxes ());
	}

	/// <summary>
	/// Public so other grids can share the reel layout. Non-fruit machines use one auto-length line
	/// (maxPerLine 0) with cell height 1.5; the fruit machine wraps after 3 reels with cell height
	/// 235 and a fixed local offset. Cell width always comes from the level's gridColumnWidth.
	/// </summary>
	public void SetUpGridForReels(UIGrid uigrid)
	{
		if (slotsEngine.machine.type != SlotMachine.MachineType.TheFruit)
		{
			uigrid.maxPerLine = 0; //0 is auto max
			uigrid.cellHeight = 1.5f;
		}
		else
		{
			uigrid.maxPerLine = 3;
			uigrid.cellHeight = 235;
			uigrid.transform.localPosition = new Vector3(2, 227, 0);
		}

		uigrid.cellWidth = GetReelsGridWidth();
		uigrid.center = UIGrid.Center.Horizontal;
		uigrid.sorted = true;
	}

	/// <summary>
	/// Spreads setup over many frames so the grid has been repositioned before world positions are
	/// read; nothing here may move before the reels are laid out.
	/// </summary>
	private IEnumerator CreateLinesAndWinboxes()
	{
		yield return null;
		// For this machine type reels 1 and 3 are moved down to y -96 and reels 0 and 4 to y -192,
		// while reel 2 keeps its grid position, so the reels form a stepped shape before positions
		// are recorded.
		if(slotsEngine.machine.type == SlotMachine.MachineType.Sharknado)
		{
			for(int i = 0; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; i++)
			{
				if(i == 1 || i == 3)
				{
					reels[i].transform.localPosition = new Vector3(reels[i].transform.localPosition.x, -96f, reels[i].transform.localPosition.z);
				}
				if(i == 0 || i == 4)
				{
					reels[i].transform.localPosition = new Vector3(reels[i].transform.localPosition.x, -192f, reels[i].transform.localPosition.z);
				}
			}
		}

		yield return null;
		// The position grid is numberOfReels by numberOfRows + 2, matching the strip indices read
		// below. With 5 reels and 3 rows that is 25 positions, recorded one per frame.
		MonoSingleton<SymbolPositionManager>.Instance.Init(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows + 2);

		for(int column = 0; column < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; column++)
		{
			for(int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows + 2; row++)
			{
				yield return null;
				Vector3 pos = reels[column].GetSymbolStrip().GetSymbolByIndex(row).transform.position;

				MonoSingleton<SymbolPositionManager>.Instance.SetItem(column, row, pos);
			}
		}

		yield return null;
		// Lines are initialized only after all symbol positions have been stored.
		MonoSingleton<LinesManager>.Instance.Init();

		yield return null;
		// Win box creation runs as its own coroutine; its completion callback, set in Start, calls
		// OnWinboxCreationComplete.
		StartCoroutine(MonoSingleton<WinBoxes>.Instance.CreateWinBoxes());

		yield return null;
		// Fades the reels in over half a second once everything exists.
		Fade(true, 0.5f);
	}

	/// <summary>
	/// Entry point for the spin button. Idle asks the engine for a normal or event spin; Windup
	/// queues a stop for Update; Spin and EndOfSpin stop at once; Nudging ignores the press.
	/// </summary>
	public void SpinButtonPressed()
	{
		if(spinState == SpinState.Idle)
		{
			if(slotsEngine.currentGameEvent == null)
			{
				slotsEngine.PlayerPressSpinButton();
			}
			else
			{
				slotsEngine.PlayerPressEventSpinButton();
			}
		}
		else if(spinState == SpinState.Windup)
		{
			stopQueued = true;
		}
		else if(spinState == SpinState.Spin || spinState == SpinState.EndOfSpin)
		{
			StopButtonPressed();
		}
	}

	/// <summary>
	/// Ignored during autospin, and a second press in the same spin does nothing because
	/// spinCancelled stays set until actuallyDoSpinStart clears it. Each reel's Stop is called,
	/// including reels already stopped.
	/// </summary>
	public void StopButtonPressed()
	{
		if(slotsEngine.HasState(SlotsEngine.State.AUTOSPIN))
			return;
		
		if(spinCancelled)
			return;

		spinCancelled = true;
		StopSpinSound();

		//stop reels

		for(int i = 0; i < reels.Length; i++)
			reels[i].Stop();

	}

	/// <summary>
	/// Public hook for hiding feature effects before a respin. The handlers it uses exist only for
	/// the matching machine types, so the type checks must stay.
	/// </summary>
	public void ClearUIForRespin()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst ||
			slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			expandingWildHandler.HideAll();
		}

		// The melty handler is asked to free all symbols only while the machine reports remaining
		// freespin retries.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinRetryCount > 0 && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			meltyReelEffectHandler.ForceFreeAllSymbols();
		}
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Catapult && catapultMachine != null) 
		{
			catapultReelEffectHandler.SetState(catapultMachine.cannonSets);
		}
	}

	/// <summary>
	/// Engine notification for a new spin; all work is in actuallyDoSpinStart.
	/// </summary>
	public void OnSlotsEngine_SpinStarted(Notification notifications)
	{
		actuallyDoSpinStart();
	}

	/// <summary>
	/// Prepares and starts one spin. The state moves to Windup first so spin presses made during
	/// preparation queue a stop, then old wins are cleared, locked cells refreshed, special wind-up
	/// effects and directions set, finish times computed and each unlocked reel either nudged or
	/// spun.
	/// </summary>
	private void actuallyDoSpinStart()
	{
		ChangeSpinState(SpinState.Windup);

		spinCancelled = false;
		//clear win animation
		ClearPreviousWinAnims();
		// Relocks cells without the lock effect; it also updates lockedSymbolsCount, so the lock
		// sound can play here if more cells are locked than after the previous spin.
		LockSymbols(false);
		RefreshLockedTopSymbols();
		DoWindUpSpecialAnimations();		

		SetSpinDirections();

		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			MonoSingleton<FreeSpinUI>.Instance.UpdateFreeSpinsRemaining();
		

		// Counters reset before any reel starts, because each Spin call below adds one to
		// reelsWindingUp.
		reelsSpinning = 0;
		reelsWindingUp = 0;
		int numNudges = 0;

		CheckExpandingWildsAnim();
		HideExpandingRows();
		HideExpandingFlipColumns();
		HideBeeEffects();

		// Cleared so the win label in OnSlotsEngine_SpinEnded cannot show the previous spin's
		// multiplier amount.
		payoutForMW = 0;
		
		// More than one freespin or minigame symbol switches later reels to the scatter time
		// increments.
		int numScatterSymbols = slotsEngine.machine.numFreespinSymbols + slotsEngine.machine.numMinigameSymbols;
		
		float prevSpinTime = 0;
		float spinTime = 0;
		// Gives each reel an absolute finish time. Reels 0 and 1, and every reel during free
		// spins, use spinTime + spinTimeIncrement × index; later reels add a random entry from the
		// increment table to the previous reel's time. Example: spinTime 1.0 and increment 0.2
		// give 1.0 and 1.2, and a drawn 0.3 makes reel 2 finish at 1.5.
		for(int i = 0; i < slotsEngine.machine.numberOfReels; i++)
		{
			if(i > 1 && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				if(numScatterSymbols > 1)//juiced reel start
					spinTime = prevSpinTime+animConfig.scatterSpinTimeIncrements[UnityEngine.Random.Range(0, animConfig.scatterSpinTimeIncrements.Length)];
				else
					spinTime = prevSpinTime+animConfig.normalSpinTimeIncrements[UnityEngine.Random.Range(0, animConfig.normalSpinTimeIncrements.Length)];
				prevSpinTime = spinTime;
			}
			else
			{
				spinTime = animConfig.spinTime + (animConfig.spinTimeIncrement * i);
				prevSpinTime = spinTime;
			}
			// Finish times are set for every reel, locked ones included; spinLongerRow is reset to
			// -1 on each.
			reels[i].spinLongerRow = -1;
			reels[i].spinFinishTime = Time.time + spinTime;
		}

		// Locked reels are skipped entirely, so they neither wind up nor count in reelsWindingUp.
		// When nudging, each unlocked reel moves by its own nudge steps, and the highlight and the
		// change to Nudging run once per such reel.
		for(int i = 0; i < slotsEngine.machine.numberOfReels; i++)
		{
			if(!slotsEngine.machine.reelsLocked[i])
			{
				if(slotsEngine.machine.nudging)
				{
					numNudges++;
					reels[i].Nudge(slotsEngine.machine.reelNudgeSteps[i]);

					HighlightNudgeReel(0);
					ChangeSpinState(SpinState.Nudging);
				}
				else
				{
					reels[i].Spin();
					reelsWindingUp++;
				}
			}
		}

		// The sound starts and OnSpinStarted is posted after all reels have been told to move.
		PlaySpinSound();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStarted");
	}

	/// <summary>
	/// Casino machines with a winning streak above 1 turn a whole reel wild before the spin.
	/// Example for the else branch: 5 reels and a streak of 2 give reel 3, whose rows are all
	/// swapped to wild with the streak burst and sound.
	/// </summary>
	public void DoWindUpSpecialAnimations()
	{
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.CasinoDeluxe || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Casino)
		{
			// Reads the streak from whichever cast succeeded in Start.
			int winningStreak = (casinoMachine == null)? casinoDeluxeMachine.winningStreak : casinoMachine.winningStreak;

			if (expandingColumnHandler.columnGrowEffect[0].ContainsWiEx())
			{
				if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 1) ||
					(casinoMachine != null && casinoMachine.winningStreak > 1))
				{
					for (int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; row++)
					{
						SwapSymbol(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows - winningStreak + 1 +
						(slotsEngine.machine.type == SlotMachine.MachineType.Casino?1:0), row, SlotMachine.SYMBOL_WILD, true);
					}
					expandingColumnHandler.Show(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - winningStreak,true);
				}
			}
			else if((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 1) || 
				(casinoMachine != null && casinoMachine.winningStreak > 1))
			{
				int reel = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - winningStreak;
				for(int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; row++)
				{
					SwapSymbol(reel, row, SlotMachine.SYMBOL_WILD, true);
				}
				reelFX.Play<ReelFXTypeStreakParticleBurst>(reel);
				MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.stackStreak);
			}

		}
	}

	/// <summary>
	/// Called by a reel with REEL.OnReelState(state=WIND_DOWN or MOTION_BLUR) 
	/// </summary>
	public void OnReelsFinishedWindUp()
	{
		// Reels finish wind-up at different times, and Spin is entered only when the last reel
		// started reports; with 4 reels spinning, the fourth call brings the count to 0. The <=
		// check also catches extra calls past zero.
		reelsWindingUp--;
		
		//start all the reels ignoring each other
		if(reelsWindingUp <= 0)
		{
			ChangeSpinState(SpinState.Spin);
		}
	}

	/// <summary>
	/// Called as reels begin stopping; only the first call while in Spin changes the state, and
	/// later calls leave EndOfSpin as it is.
	/// </summary>
	public void OnReelsStopping()
	{
		if(spinState == SpinState.Spin)
		{
			ChangeSpinState(SpinState.EndOfSpin);
		}
	}

	/// <summary>
	/// Ends the reel motion phase. A looping spin sound is cut at once, a one-shot is faded out
	/// over spinLoopsfadeOutTime, and the engine is then told the reels stopped through either the
	/// normal or the event path, matching how the spin began.
	/// </summary>
	private void AllReelsHaveStopped()
	{
		if (GetComponent<AudioSource>().loop)
		{
			StopSpinSound();
		}
		else
		{
			FadeOutReelSound();
		}

		stopQueued = false;

		if(slotsEngine.currentGameEvent == null)
		{
			slotsEngine.ReelsStopped();
		}
		else
		{
			slotsEngine.EventReelsStopped();
		}

		MonoSingleton<SlotsSounds>.Instance.reels.StopSpinLongerLoop();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStateChanged");
	}

	/// <summary>
	/// Engine notification after the reels stop; the work runs as a coroutine so feature animations
	/// can wait.
	/// </summary>
	public void OnSlotsEngine_Postspin(Notification notification)
	{
		StartCoroutine(PostspinAnims());
	}

	/// <summary>
	/// Plays machine-specific effects one after another, each possibly waiting or blocking on a UI
	/// choice, then marks scatter, freespin, minigame and jackpot cells. It must reach
	/// PostspinComplete at the end, because that call hands control back to the engine; stopping
	/// this coroutine early leaves the engine waiting.
	/// </summary>
	private IEnumerator PostspinAnims()
	{
		// Each cell flagged as flipping gets a swap animation to its new symbol; one second is
		// allowed for them only when at least one flipped and the spin was not cancelled.
		if (slotsEngine.machine.type == SlotMachine.MachineType.MysteryStacks2)
		{
			MysteryStacks2SlotMachine mystStack2Machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MysteryStacks2SlotMachine;

			bool hasFlip = false;
			for (int reel = 0; reel < mystStack2Machine.numberOfReels; reel++)
			{
				for (int row = 0; row < mystStack2Machine.numberOfRows; row++)
				{
					if (mystStack2Machine.flippingSymbols[reel, row])
					{
						hasFlip = true;
						string symbol = mystStack2Machine.GetSymbol(reel, row);
						MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(reel, row).DoSwapAnimation(symbol);
					}
				}
			}
			if (hasFlip && !spinCancelled)
			{
				yield return new WaitForSeconds(1f);
			}
		}

		//Wait before starting any symbol animations
		if(slotsEngine.machine.type == SlotMachine.MachineType.GoldenDragon)
		{
			// The multiplier shown is the minigame credit value divided by the play price for the
			// selected bet level; 500 credits on a 50 bet shows 10. Scatter boxes go on the first
			// reel's and last reel's feature rows before the message time is waited out.
			if (slotsEngine.machine.minigameCreditValue > 0)
			{
				decimal prizePerZodiac = slotsEngine.machine.minigameCreditValue / 2;
				decimal betValue = slotsEngine.machine.PlayPriceForBetLevel(SlotsEngine.betLevelSelection);
				decimal xTimesBet = goldenDragonMachine.minigameCreditValue / betValue;


				GoldenDragonMultiplierMessage.showEffect(xTimesBet);
				List<SymbolCoordinates> dragonWin = new List<SymbolCoordinates>();
				dragonWin.Add(new SymbolCoordinates(0, goldenDragonMachine.featurePrizeRowFirstReel));
				dragonWin.Add(new SymbolCoordinates(goldenDragonMachine.numberOfReels - 1, goldenDragonMachine.featurePrizeRowLastReel));

				for (int i = 0; i < dragonWin.Count; i++)
				{
					MonoSingleton<WinBoxes>.Instance.AddWinBox(dragonWin[i].column, dragonWin[i].row, 0, Color.red,
					  true, -1, // lockSymbolbox, lockPriority
					  true,
					  false);
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).SetValue("");
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).SetValue(
						"" + Localization.Localize("scatter_upper", "SCATTER") + "!");
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(dragonWin[i].column, dragonWin[i].row).ShowLabel();
				}
				
				if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.specialFeatureWin)
				{
					MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.specialFeatureWin, "UI");
				}
				yield return new WaitForSeconds(GoldenDragonMultiplierMessage.TIME_EFFECT);
			}
		}
		// Each reel flagged as a bonus gets a swap animation on its row 0, followed by a
		// one-second pause when any was found and the spin was not cancelled.
		if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit)
		{
			//Do triple bonus win effect.
			bool hasBonus = false;

			for (int i = 0; i < theFruitSlotMachine.bonusSymbols.Length; i++)
			{
				if (theFruitSlotMachine.bonusSymbols[i])
				{
					hasBonus = true;
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i, 0).DoSwapAnimation(theFruitSlotMachine.GetSymbol(i, 0));
				}
			}
			if (hasBonus && !spinCancelled)
			{
				yield return new WaitForSeconds(1f);
			}
		}

		// Expands wilds on the reels the machine marks as expanding, waits half a second while the
		// animation plays, then asks those reels to update their next strip sprites.
		if(expandingWildHandler != null)
		{
			if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst ||
				slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
			{
				bool isExpanding = false;
				for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
				{
					if(slotsEngine.machine.reelsExpanding[reel])
					{
						expandingWildHandler.ExpandSymbol(reel, slotsEngine.machine.rowToExpandFrom[reel]);
						isExpanding = true;
					}
				}
				//WORKAROUND: expanding wild hack to draw reels that shift when the animation is playing
				if(isExpanding)
				{
					yield return new WaitForSeconds(0.5f);
				}
				if(slotsEngine.machine.isAnyReelExpanding)
				{
					for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
					{
						if(slotsEngine.machine.reelsExpanding[reel])
						{
							reels[reel].UpdateNextSymbolStripSprites();
						}
					}
				}
			}
		}

		// Blocks until the player closes the birthday choice window, then pauses 0.2 seconds.
		if (slotsEngine.machine.freespinFeatureTriggered && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.BirthdayParty)
		{
			BirthdaySlotMachine birthdayPartyMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as BirthdaySlotMachine;

			MonoSingleton<FreeSpinUI>.Instance.ShowBirthdayPartyChoice();

			while (MonoSingleton<FreeSpinUI>.Instance.birthdayPartyChoice.gameObject.activeSelf)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);

		}

		// A hot streak with locked bet selection hides and locks the bottom status bar and plays
		// the flaming border; losing the streak outside bonus spins reverses both. Otherwise the
		// bar is left as it is.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Werewolf || slotsEngine.machine.type == SlotMachine.MachineType.Werewolf2)
		{
			WerewolfSlotMachine werewolfMachine = slotsEngine.machine as WerewolfSlotMachine;
			if (werewolfMachine.hotStreak && slotsEngine.betSelectionLocked)
			{
				MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
				MonoSingleton<GameControlUI>.Instance.LockStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar, true);
				reelFX.Play<ReelFXTypeFlamingReelBorder>(0);
			}
			else if (!werewolfMachine.hotStreak && !slotsEngine.betSelectionLocked && slotsEngine.machine.spinType != SlotMachine.SpinType.BONUS)
			{
				MonoSingleton<GameControlUI>.Instance.LockStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar, false);
				MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
				reelFX.Stop<ReelFXTypeFlamingReelBorder>(-1);
			}
		}
		// A respin that leads back to normal play ends the free-spin UI; outside respins and free
		// spins the dash symbol row expands.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Pits)
		{
			if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL &&
				slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
			{
				MonoSingleton<FreeSpinUI>.Instance.EndFreeSpin();
			}
			if (slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN &&
				slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				expandingRowHandler.ExpandDashSymbol();
			}
		}


		// Only reels 1, 3 and so on are updated, matching the reels that CheckExpandingWildsAnim
		// expands for this machine type.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				for(int i = 1; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; i += 2)
				{
					reels[i].UpdateNextSymbolStripSprites();
				}
			}
		}

		// Outside free spins the melted symbols are set; a normal spin that leads into free spins
		// gets an extra 1.5 seconds so the effect can be seen first.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				meltyReelEffectHandler.SetMeltedSymbols();

				if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.NORMAL && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
					yield return new WaitForSeconds(1.5f);
			}
		}

		// Plays the blackhole, then one meteor per bee wild cell with a random 0.1 to 0.6 second
		// gap, then a final half-second pause.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Bees && beeMachine != null)
		{
			if(beeMachine.beeWildsTriggered)
			{
				blackholeEffectHandler.PlayBlackhole();
				yield return new WaitForSeconds(0.8f);

				for(int column = 0; column < beeMachine.beeWilds.GetLength(0); column++)
				{
					for(int row = 0; row < beeMachine.beeWilds.GetLength(1); row++)
					{
						if(beeMachine.beeWilds[column, row])
						{
							blackholeEffectHandler.PlayMeteor(column, row);
							yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.6f));
						}
					}
				}

				yield return new WaitForSeconds(0.5f);
			}
		}

		if((MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Catapult) && catapultMachine != null) 
		{
			catapultReelEffectHandler.SetState(catapultMachine.cannonSets);
		}

		// A wheel minigame hit highlights the wheel row on the last reel, adds an overlay and
		// opens the wheel popup.
		if(fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			List<SymbolCoordinates> wheelCoords = new List<SymbolCoordinates>();
			wheelCoords.Add(new SymbolCoordinates(slotsEngine.machine.numberOfReels - 1, fortunateWheelmachine.wheelRow));
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(wheelCoords, Color.red);
			slotsEngine.AddOverlay("FortunateWheelPopup");
			OtherWindowsManager.Instance.ShowWindow(fortunateWheelPopup.gameObject, 0);
			
		}

		// For the 2x3x4x respin feature, a normal spin leading into a respin waits 2 seconds,
		// showing the ice effect in ice mode first. With feature state 2, the feature cell plays a
		// swap animation only when its shown sprite differs from the engine symbol.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			for(int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
			{
				BlazingFeatureType type = slotsEngine.factory.blazingFeatures[i].type();
				if(type == BlazingFeatureType.Respin2x3x4x)
				{
					if(slotsEngine.factory.spinType == SlotMachine.SpinType.NORMAL && slotsEngine.factory.NextToken() == SlotMachine.SpinType.RESPIN)
					{
						if(slotsEngine.factory.mode == BlazingFactorySlotMachine.SlotMode.IceMode)
						{
							MonoSingleton<FreeSpinUI>.Instance.iceDiamondFreeSpinEffect.ShowEffect();
						}
						yield return new WaitForSeconds(2);
					}

					BlazingFactorySlotMachine.Respin2x3x4xFeature fac = (BlazingFactorySlotMachine.Respin2x3x4xFeature)slotsEngine.factory.blazingFeatures[i];
					if(fac.featureState == 2)
					{
						ReelSymbol reelSymbol = GetSymbolObject(fac.featureReel, fac.featureRow);
						WinBoxHighlighter winboxHighlighter = MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(fac.featureReel, fac.featureRow);

						string swappedSymbol = slotsEngine.factory.GetSymbol(fac.featureReel, fac.featureRow);
						if(reelSymbol.sprite.spriteName !=  swappedSymbol)
						{
							winboxHighlighter.DoSwapAnimation(swappedSymbol);
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
			}
		}

		// Sorts each scatter-winning cell by its engine symbol into freespin, minigame, scatter or
		// jackpot lists; cells holding any other symbol are not highlighted.
		List<SymbolCoordinates> scCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> boCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> mgCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> jpCoords = new List<SymbolCoordinates>();
		for(int reel = 0; reel < slotsEngine.machine.scatterWinningSymbols.GetLength(0); reel++)
		{
			for(int pos = 0; pos < slotsEngine.machine.scatterWinningSymbols.GetLength(1); pos++)
			{
				if(slotsEngine.machine.scatterWinningSymbols[reel, pos])
				{
					if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_FREESPIN)
					{
						boCoords.Add(new SymbolCoordinates(reel, pos));

					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_MINIGAME)
					{
						mgCoords.Add(new SymbolCoordinates(reel, pos));
					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_SCATTER)
					{
						scCoords.Add(new SymbolCoordinates(reel, pos));
					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_JACKPOT)
					{
						jpCoords.Add(new SymbolCoordinates(reel, pos));
					}
				}
			}
		}

		if (mgCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(mgCoords, Color.white);
		}

		if (boCoords.Count > 0)
		{
			// Freespin symbols are cyan when they triggered the feature and magenta when they did
			// not.
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(boCoords, slotsEngine.machine.freespinFeatureTriggered ? Color.cyan : Color.magenta);
		}
		// The 0.75 second pause depends only on the feature flag, not on whether freespin symbols
		// were found.
		if (slotsEngine.machine.freespinFeatureTriggered)
		{
			yield return new WaitForSeconds(0.75f);
		}

		if (scCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(scCoords, Color.white);
		}

		if (jpCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(jpCoords, Color.yellow);
		}

		// These prize-choice loops block until FreeSpinUI clears isChoosingPrize; the status bar
		// is shown again only for normal and bonus spins.
		if(slotsEngine.machine.type == SlotMachine.MachineType.GoldenDragon)
		{
			if(goldenDragonMachine.freespinHitCreditValue > 0)
			{
				MonoSingleton<FreeSpinUI>.Instance.ShowChoosePrize();

				while(MonoSingleton<FreeSpinUI>.Instance.isChoosingPrize)
				{
					yield return null;
				}
				if(slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL || slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
					MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
			}
		}

		if(slotsEngine.machine.type == SlotMachine.MachineType.Chicken)
		{
			if(chickenMachine.bonusPrizeTriggered)
			{
				MonoSingleton<FreeSpinUI>.Instance.ShowChoosePrize();
				while(MonoSingleton<FreeSpinUI>.Instance.isChoosingPrize)
				{
					yield return null;
				}
				if(slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL || slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
					MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
			}
		}

		// Generic prize selection for any machine whose free-spin UI offers one, followed by a 0.2
		// second pause.
		if(MonoSingleton<FreeSpinUI>.Instance.hasPrizeSelection && slotsEngine.machine.freespinFeatureTriggered)
		{
			MonoSingleton<FreeSpinUI>.Instance.ShowChoosePrize();
			while(MonoSingleton<FreeSpinUI>.Instance.isChoosingPrize)
			{
				yield return null;
			}

			yield return new WaitForSeconds(0.2f);

		}

		PostspinComplete();
	}

	/// <summary>
	/// Public so other code can finish the post-spin phase directly; it uses the event path when a
	/// game event is active, as the other engine calls here do.
	/// </summary>
	public void PostspinComplete()
	{
		if(slotsEngine.currentGameEvent == null)
		{
			slotsEngine.PostspinFinished();
		}
		else 
		{
			slotsEngine.EventPostspinFinished();
		}
	}

	/// <summary>
	/// Presents the result of a finished spin and returns the state to Idle. The overlay added
	/// first is removed as the last step, so anything that waits for the engine overlays waits for
	/// this whole sequence.
	/// </summary>
	public IEnumerator OnSlotsEngine_SpinEnded(Notification notification)
	{
		// Payout and bet are snapshotted here for PlayWinEffects.
		payout = slotsEngine.machine.finalCreditPayout;
		bet= slotsEngine.machine.currentPlayPrice;
		slotsEngine.AddOverlay("ReelsManager.OnSlotsEngine_SpinEnded");

		//NOTE: Sometimes superwoman wont display when showing the postsin animation in the reels. 
		//	However, the wilds show fine if the effect runs on the first frame of ChangedToSpinState.SpinEnded notification as opposed to the second.
		//	A better solution is still needed.
		yield return new WaitForEndOfFrame();

		//Make sure only the reels are allowed to void non-cycling bounding boxes. (For Pickme games)
		if(slotsEngine.machine.type != SlotMachine.MachineType.MysteryStacks2)
			MonoSingleton<WinBoxes>.Instance.HideOnlyCyclingWins(true);

		// Cleared here; ReelChangedSpinningState sets it again once every reel is moving.
		isPreHighlighting = false;

		// Win effects run before the results only for this option; WaitUntil returns at once when
		// no big win set playingBigWinEffect.
		if (slotsEngine.machine.finalCreditPayout > 0 && bigWinBeforeResults)
		{
			PlayWinEffects();

			yield return new WaitUntil(() => { return !playingBigWinEffect; });

			yield return new WaitForSeconds(0.2f);
			PlayAfterBigWinEffects();
		}

		//est net hit
		if(slotsEngine.currentGameEvent == null)
		{
			// The primary label shows the running total and the secondary shows this spin's part
			// when they differ. Example: a free-spin total of 800 with 200 won now shows 800 and
			// +200. The payoutForMW branch can apply only when bigWinBeforeResults already ran
			// PlayWinEffects, because the field is reset at spin start.
			if(MonoSingleton<WinValueDisplay>.Instance != null)
			{
				if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
				{
					if(slotsEngine.machine.totalFreespinPayout != payout)
					{
						//NOTE: for thrunder buffalo, a callback is needed to show the extra amount added when collecting coins if the amount doesn't sum exactly at the end
						// or perhaps, a new finalSixtyFourPayCollectedFreespin should be guaranteed to be equal to totalFreespinPayout.
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.totalFreespinPayout);
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.SECONDARY, slotsEngine.machine.finalCreditPayout, "+");
					}
					else
					{
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
					}
				}
				else if((slotsEngine.machine.spinType != SlotMachine.SpinType.NORMAL && slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN) ||
					slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
				{
					
					if(slotsEngine.machine.totalRespinPayout != payout)
					{
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.totalRespinPayout);
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.SECONDARY, slotsEngine.machine.finalCreditPayout, "+");
					}
					else
					{
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
					}
				}
				else if (payoutForMW > 0)
				{
					MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, payoutForMW);
				}
				else if(slotsEngine.machine.type != SlotMachine.MachineType.FortunateWheel ||
					(fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue <= 0))
				{
					MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, slotsEngine.machine.finalCreditPayout);
				}
			}
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
		}

		// This machine type pauses 1 second after normal spins and 0.3 seconds after respins and
		// free spins before the lines are shown.
		if(slotsEngine.machine.type == SlotMachine.MachineType.Pits)
		{
			if(slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN &&
				slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return new WaitForSeconds(0.3f);
			}
		}

		// Lines are highlighted before locks are applied with effects and win-box effects are
		// synchronized.
		HighlightWinningLines();

		LockSymbols();
		MonoSingleton<WinBoxes>.Instance.ClearLocks();
		MonoSingleton<WinBoxes>.Instance.SynchronizeEffects();

		// A wheel hit gets 1.2 seconds before the win effects.
		if (fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			yield return new WaitForSeconds(1.2f);
		}
		
		// With a payout, the coins are cashed out through WinPost after winDelay, or at once when
		// the spin was cancelled. Event spins without a payout still call WinPost.
		if (slotsEngine.machine.finalCreditPayout > 0)
		{
			if(!bigWinBeforeResults)
			{
				PlayWinEffects();

				yield return new WaitUntil(() => { return !playingBigWinEffect; });

				PlayAfterBigWinEffects();
			}

			// If spin isn't cancelled, wait a few moments before cashing out
			if(!spinCancelled)
			{
				Invoke("WinPost", winDelay);
			}
			else
			{
				WinPost();
			}
		}
		else if (slotsEngine.currentGameEvent != null)
		{
			WinPost();
		}
		
		// Leaving free spins, with neither a further free spin nor a respin next, ends the
		// free-spin UI and restores the level's spin style.
		if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN 
			&& slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN)
		{
			MonoSingleton<FreeSpinUI>.Instance.EndFreeSpin();
			spinStyle = LevelManager.CurrentLevel.spinStyle;
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN ||
				slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				if (slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN &&
					slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
				{
					expandingWildHandler.HideAllEnergyBG();
				}
			}
		}
		// During free spins this machine clears energy backgrounds only on unlocked reels while
		// free spins continue, and on all reels when they end.
		if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				if (slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
				{
					expandingWildHandler.HideAllEnergyBG();
				}
				else
				{
					for (int i = 0; i < slotsEngine.machine.numberOfReels; i++)
					{
						if(!slotsEngine.machine.reelsLocked[i])
						{
							expandingWildHandler.HideEnergyBG(i);
						}
					}
				}
			}
		}

		// Waits 1.7 seconds for each column holding a freespin symbol on a losing free spin; break
		// leaves only the row loop, so symbols in two columns wait 3.4 seconds.
		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && 
			slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && 
			slotsEngine.machine.finalCreditPayout <= 0)
		{
			for(int column = 0; column < thunderBuffaloMachine.numberOfReels; column++)
			{
				for(int row = 0; row < thunderBuffaloMachine.numberOfRows; row++)
				{
					if(thunderBuffaloMachine.GetSymbol(column, row) == SlotMachine.SYMBOL_FREESPIN)
					{
						yield return new WaitForSeconds(1.7f);
						break;
					}
				}
			}
		}

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			// Frozen symbols are set when the feature triggers or when free spins return to normal
			// play.
			if(slotsEngine.machine.freespinFeatureTriggered ||
				(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NORMAL))
			{
				meltyReelEffectHandler.SetFrozenSymbols();
			}
		}

		// With a streak of exactly 1, the column at numberOfReels - 1 is shown without the
		// animated flag; on 5 reels that is reel 4.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.CasinoDeluxe || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Casino)
		{
			int winningStreak = (casinoMachine == null) ? casinoDeluxeMachine.winningStreak : casinoMachine.winningStreak;
			if(expandingColumnHandler.columnGrowEffect[0].ContainsWiEx())
			{
				if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak == 1) ||
					 (casinoMachine != null && casinoMachine.winningStreak == 1))
				{
					expandingColumnHandler.Show(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - winningStreak, false);
				}
			}
		}

		// A triggered feature opens the free-spin window and flips the spin style; leaving free
		// spins later restores the level's style.
		if(slotsEngine.machine.freespinFeatureTriggered)
		{
			MonoSingleton<FreeSpinUI>.Instance.ShowFreeSpinWindow();

			if(spinStyle == SpinStyle.Staggered)
			{
				spinStyle = SpinStyle.Classic;
			}
			else
			{
				spinStyle = SpinStyle.Staggered;
			}
		}

		//if winning respin on a respin transition...
		if (slotsEngine.machine.type == SlotMachine.MachineType.FlamingPhoenix)
		{
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN &&
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.RESPIN)
			{
				yield return new WaitForSeconds(1.5f);
			}
			
		}

		MonoSingleton<SlotsSounds>.Instance.ResetGrenadeSound();
		
		// Only EndOfSpin and Nudging return to Idle, so a spin button pressed after this point
		// starts a new spin.
		if(spinState == SpinState.EndOfSpin || spinState == SpinState.Nudging)
		{
			ChangeSpinState(SpinState.Idle);
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinEnded");
		MonoSingleton<SlotsSounds>.Instance.ResetSoundSequences();

		// A win leading into a respin or free spin holds a second overlay for 2 seconds, skipped
		// when the spin was cancelled, so the next spin does not start during the win display.
		if (slotsEngine.machine.finalCreditPayout > 0) 
		{
			if(slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN || 
				slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
			{
				slotsEngine.AddOverlay("ReelsManager.OnSlotsEngine_SpinEnded.delay");
				if(!spinCancelled)
				{
					yield return new WaitForSeconds(2f);
				}
				slotsEngine.RemoveOverlay("ReelsManager.OnSlotsEngine_SpinEnded.delay");
			}
		}

		ShowWinMessages();
		
		slotsEngine.RemoveOverlay("ReelsManager.OnSlotsEngine_SpinEnded");
	}


	/// <summary>
	/// Moves the won coins to their destination. The target is the common CoinDestination unless a
	/// non-normal spin leads into another non-normal spin; then each free-spin UI destination that
	/// exists replaces it in turn, so the last one present wins.
	/// </summary>
	private void WinPost()
	{
		Transform[] spawnPositions = MonoSingleton<TransformPositionManager>.Instance.GetPositions("BASE_COIN_STACK_SPAWNS");
		Transform fsTarget = MonoSingleton<TransformPositionManager>.Instance.GetPosition("CoinDestination");

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.NORMAL &&
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.NORMAL)
		{
			if(MonoSingleton<FreeSpinUI>.Instance.freeSpinStatusBar)
			{
				fsTarget = MonoSingleton<FreeSpinUI>.Instance.freeSpinStatusBar.freeSpinCoinDestination.transform;
			}
			if(MonoSingleton<FreeSpinUI>.Instance.atlantisCityStarsBonus)
			{
				fsTarget = MonoSingleton<FreeSpinUI>.Instance.atlantisCityStarsBonus.freeSpinCoinDestination.transform;
			}
			if(MonoSingleton<FreeSpinUI>.Instance.freeSpinsThunderBuffalo)
			{
				fsTarget = MonoSingleton<FreeSpinUI>.Instance.freeSpinsThunderBuffalo.freeSpinCoinDestination.transform;
			}
		}
		// The buffalo machine cashes out only when its numMisses is zero or less; OnPlayerWin is
		// posted either way.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type != SlotMachine.MachineType.ThunderBuffalo)
		{
			MonoSingleton<CoinStackManager>.Instance.CashOutStacks(spawnPositions, fsTarget);
		}
		else
		{
			if ( thunderBuffaloMachine.numMisses <= 0 ) 
			{
				MonoSingleton<CoinStackManager>.Instance.CashOutStacks(spawnPositions, fsTarget);
			}
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerWin");
		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			MonoSingleton<FreeSpinUI>.Instance.UpdateFreeSpinsText();
		}
	}

	/// <summary>
	/// Called by reels when their motion starts or ends. The decrement is clamped at zero, so extra
	/// stop reports cannot make the count negative.
	/// </summary>
	public void ReelChangedSpinningState(bool isAnimating)
	{
		if(isAnimating)
		{
			reelsSpinning++;
		}
		else
		{
			reelsSpinning = Math.Max(reelsSpinning-1, 0);
		}

		// All reels moving at once turns on pre-highlighting, which OnSlotsEngine_SpinEnded turns
		// off.
		if(reelsSpinning == slotsEngine.machine.numberOfReels)
		{
			isPreHighlighting = true;
		}

		// The spin counts as finished at the first report that leaves no reel moving.
		if(reelsSpinning <=0)
		{
			AllReelsHaveStopped();
		}
	}

	/// <summary>
	/// Sole writer of spinState, so observers of OnSpinStateChanged see every transition.
	/// </summary>
	private void ChangeSpinState(SpinState toSpinState)
	{	
		spinState = toSpinState;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSpinStateChanged");
	}

	public void ClearPreviousWinAnims()
	{
		MonoSingleton<ReelWinCycler>.Instance.HideWinnings();
	}

	/// <summary>
	/// -1 makes the next SetSpinDirections call use index 0.
	/// </summary>
	private void ResetCurrentSpinPattern()
	{
		currentPattern = -1;
	}

	/// <summary>
	/// Picks one direction per reel for the coming spin. An active rewind feature in state 2
	/// reverses every reel and returns without moving the pattern index. Otherwise the index
	/// advances and wraps; with two normal patterns the spins use 1, 0, 1, 0 and so on.
	/// </summary>
	private void SetSpinDirections()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			for(int i = 0; i < slotsEngine.factory.blazingFeatures.Count; i++)
            {
				BlazingFeatureType type = slotsEngine.factory.blazingFeatures[i].type();
				if(type == BlazingFeatureType.Rewind)
                {
					BlazingFactorySlotMachine.RewindFeature rewindFeature = (BlazingFactorySlotMachine.RewindFeature)slotsEngine.factory.blazingFeatures[i];
					if(rewindFeature.featureState == 2)
                    {
						for(int x = 0; x < slotsEngine.machine.numberOfReels; x++)
                        {
							reels[x].SetSpinDirection(-1);
						}
						return;
                    }
                }
            }
		}

		currentPattern += 1;

		// Both arrays share currentPattern, so switching between normal and free spins continues
		// from the last index, wrapped to the new array's length.
		if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			if(currentPattern >= spinDirectionsFreespin.Length)
			{
				currentPattern = 0;
			}
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				reels[reel].SetSpinDirection(spinDirectionsFreespin[currentPattern].pattern[reel]);
			}
		}
		else
		{
			if(currentPattern >= spinDirectionsNormal.Length)
			{
				currentPattern = 0;
			}
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				int dir = spinDirectionsNormal[currentPattern].pattern[reel];
				reels[reel].SetSpinDirection(dir);
			}
		}

	}

	private bool IsOdd(int value)
	{
		return (value % 2 == 0) ? false : true;
	}

	/// <summary>
	/// Shows the cycled winnings, then adds ways-pay or line-based effects; the debug option
	/// highlights every visible cell in cyan.
	/// </summary>
	private void HighlightWinningLines()
	{
		MonoSingleton<ReelWinCycler>.Instance.ShowWinnings();


		if (slotsEngine.machine.waysPay)
		{
			DoWaysPayWinEffecs();
		}
		else
		{
			DoStandardLineWinEffects();
		}

		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugShowAllSymbols)
		{
			List<SymbolCoordinates> allSymbols = new List<SymbolCoordinates>();
			for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
				{
					allSymbols.Add(new SymbolCoordinates(reel, pos));
				}
			}

			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(allSymbols, Color.cyan);
		}

	}

	/// <summary>
	/// Extra highlights for line-pay machines: the two dragon scatter cells, wild cells on a
	/// multiplied buffalo win, and the fruit machine's triple-bonus cells on row 0.
	/// </summary>
	private void DoStandardLineWinEffects()
	{
		if (goldenDragonMachine != null && slotsEngine.machine.minigameCreditValue > 0)
		{
			List<SymbolCoordinates> dragonWin = new List<SymbolCoordinates>();
			dragonWin.Add(new SymbolCoordinates(0, goldenDragonMachine.featurePrizeRowFirstReel));
			dragonWin.Add(new SymbolCoordinates(goldenDragonMachine.numberOfReels - 1, goldenDragonMachine.featurePrizeRowLastReel));

			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(dragonWin, Color.red, false, "" + Localization.Localize("scatter_upper", "SCATTER") + "!");
			

			if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.specialFeatureWin)
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.specialFeatureWin, "UI");
			}
		}

		// With a win multiplier above 1, wilds not already part of a win get a clear win box, and
		// every wild keeps its top symbol active.
		if(slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.creditWinningsMult > 1)
		{
			for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
				{
					if(slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, pos)))
					{
						if(!slotsEngine.machine.slotWinningSymbols[reel, pos])
						{
							MonoSingleton<WinBoxes>.Instance.AddWinBox(reel, pos, 0, Color.clear,
							true, -1, // lockSymbolbox, lockPriority
							true,
							false);
						}
						MonoSingleton<WinBoxes>.Instance.SetTopSymbolAlwaysActive(reel, pos, true);
					}
				}
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			List<SymbolCoordinates> triple = new List<SymbolCoordinates>();
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				if (slotsEngine.machine.scatterWinningSymbols[reel, 0])
				{
					triple.Add(new SymbolCoordinates(reel, 0));
				}
			}

			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(triple, Color.green, null, null, true, string.Empty, 0m, true);
		}
	}

	/// <summary>
	/// Ways-pay wins blink each winning set in turn every 2 seconds and undarken the win boxes.
	/// </summary>
	private void DoWaysPayWinEffecs()
	{
		if (slotsEngine.machine.finalCreditPayout > 0)
		{	
			StartCoroutine(BlinkSymbolSet(0, 2f));
			MonoSingleton<WinBoxes>.Instance.Undarken();
		}
	}
	
	/// <summary>
	/// Blinks the cells of one ways set, waits, then runs itself on the next set, wrapping to set
	/// 0, so it keeps cycling until the coroutines are stopped. A set with no marked cells skips
	/// the delay.
	/// </summary>
	private IEnumerator BlinkSymbolSet(int set, float delay)
	{
		int index = set;
		bool skipDelay = true;
		if(set >= slotsEngine.machine.waysWinningSymbols.Count)
		{
			index = 0;
		}
		
		for(int reel = 0; reel < slotsEngine.machine.waysWinningSymbols[index].GetLength(0); reel++)
		{
			for(int pos = 0; pos < slotsEngine.machine.waysWinningSymbols[index].GetLength(1); pos++)
			{
				if(slotsEngine.machine.waysWinningSymbols[index][reel, pos])
				{
					skipDelay = false;
					GetSymbolObject(reel, pos).BlinkSymbol();
				}
			}
		}

		yield return new WaitForSeconds(skipDelay? 0f : delay);
		
		yield return StartCoroutine(BlinkSymbolSet(index+1, delay));
	}
	
	/// <summary>
	/// StopAllCoroutines stops every coroutine on this component, not only the blink chain,
	/// including any post-spin, spin-end or fade coroutine still running. Blinking is then stopped
	/// on every cell of every ways set.
	/// </summary>
	public void StopAllBlinks()
	{
		StopAllCoroutines();
		for(int h = 0; h < slotsEngine.machine.waysWinningSymbols.Count; h++)
		{
			for(int reel = 0; reel < (slotsEngine.machine.waysWinningSymbols[h].GetLength(0)); reel++)
			{
				for(int pos = 0; pos < slotsEngine.machine.waysWinningSymbols[h].GetLength(1); pos++)
				{	
					GetSymbolObject(reel, pos).StopBlinkingSymbols();
				}
			}
		}
	}

	/// <summary>
	/// Amount handed to the multiplier wheel: reset at spin start, set to the payout in
	/// PlayWinEffects, replaced by each wheel spin result and credited in HandleMultiplierClosed.
	/// </summary>
	private decimal payoutForMW = 0;

	/// <summary>
	/// These six callbacks are bound to the multiplier wheel as one group in PlayWinEffects and
	/// unbound as the same group in HandleMultiplierClosed.
	/// </summary>
	public string GetLocalizedFeatureNameForMW()
	{
		return Localization.instance.Get("big_win", "Big Win", false);
	}
	public string GetLocalizedFeatureWinForMW()
	{
		return Localization.instance.Get("multiplierBigWinType", "BIG WIN!", false);
	}
	public decimal GetInitialAmountForMW()
	{
		return payoutForMW;
	}
	/// <summary>
	/// Credits the wheel result when the wheel closes; nothing happens when there is no amount.
	/// Donations are flagged false outside free spins and respins, and true only when such a
	/// sequence ends with this spin; the big-win contribution and club notification follow only for
	/// big wins.
	/// </summary>
	public void HandleMultiplierClosed(Hashtable data)
	{
		if (payoutForMW <= 0)
		{
			return;
		}

		if (MonoSingleton<FastFortuneChallenge>.Instance != null)
		{
			// The challenge gets the spin payout plus the wheel amount.
			MonoSingleton<FastFortuneChallenge>.Instance.IncrementCredits(slotsEngine.machine.finalCreditPayout+payoutForMW);
		}
		MonoSingleton<PlayerScore>.Instance.AddCredits(payoutForMW, 0.5f, false, !MonoSingleton<GameControlUI>.Instance.WaitForCoinsToUpdateStats);
		if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
		{
			DonationsManager.ContributeDonation(payoutForMW, false);

		}
		else if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
		{
			DonationsManager.ContributeDonation(payoutForMW, true);
		}
		if (slotsEngine.machine.bigWin)
		{
			ChallengeManager.Contribute(ClubChallengeType.WINNINGS_FROM_BIG_WINS, payoutForMW, true);

			if (FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12))
			{
				ShowBigWinClubPointsNotification();
			}
		}

		MultiplierWheelManager.UnbindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, HandleMultiplierClosed, HandleMultiplierSpun, ShowCollectionDisplay);
	}

	/// <summary>
	/// Each wheel spin replaces the amount with the new reward; from 500, a reward of 1500 leaves
	/// payoutForMW at 1500.
	/// </summary>
	public void HandleMultiplierSpun(Hashtable data)
	{
		decimal reward = (decimal)data["newreward"];
		payoutForMW += reward - payoutForMW;

		Game.DubZilch.last_awarded_amount = reward;
	}

	public bool ShowCollectionDisplay()
	{
		return true;
	}

	/// <summary>
	/// Queues a club-points toast for a big win; the previous contribution is included only when
	/// the club manager exists.
	/// </summary>
	public void ShowBigWinClubPointsNotification()
	{
		Hashtable notifData = new Hashtable();
		notifData.Add("type", "bigWin");
		notifData.Add("amount", ClubManager.ClubPointsEarned_BigWin);
		if (MonoSingletonSelfGenerating<ClubManager>.Instance != null)
		{
			notifData.Add("prev", MonoSingletonSelfGenerating<ClubManager>.Instance.LocalClubContribution);
		}
		notifData.Add("color", 0);
		MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(new Notification(null, "club_points", notifData), 1);
	}

	/// <summary>
	/// Chooses the win presentation for the snapshotted payout. Big wins show a level-specific
	/// window, and either bind the multiplier wheel or credit the amount at once; smaller wins only
	/// play a sound tier. Toasts are disabled until PlayAfterBigWinEffects turns them back on.
	/// </summary>
	private void PlayWinEffects()
	{

		// Records the payout as the level's best win when it beats the saved one.
		if (payout > BigWinCollectionsManager.getLastSavedBigWin(LevelManager.currentLevelName))
		{
			BigWinCollectionsManager.saveWin(LevelManager.currentLevelName, payout);
		}
		//big win
		if (slotsEngine.machine.bigWin)
		{
			BigWinEffect.FinalCreditPayout = payout;

			if (!MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
			{
				if(MonoSingleton<SlotsSounds>.Instance != null && MonoSingleton<SlotsSounds>.Instance.wins != null)
					MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.bigWinSound, "UI");
			}

			slotsEngine.AddOverlay("ReelsManager.PlayWinEffects");

			if(null == bigWinEffect || null == bigWinEffect.gameObject) // this really shouldn't ever be null - probably fairly indicative of an earlier null reference bug
			{
				Debug.LogError("ReelsManager somehow missing cached bigWinEffect object. Grabbing one in an emergency. This would explain a null reference in previous version.");
				bigWinEffect = ConnectionlessPopupManager.GetWindow<BigWinEffect>();
			}

			// Cleared by OnBigWinComplete, which the effect calls when done;
			// OnSlotsEngine_SpinEnded waits on this flag.
			playingBigWinEffect = true;
			int bigWinLevel = slotsEngine.machine.GetBigWinNumber();
			if (bigWinOverride > 0)
			{
				bigWinLevel = bigWinOverride;
			}

			// The debug option skips every big-win window, schedules WinPost and clears the flag
			// at once.
			if (ScriptedDebugPanelContent.Hack_SpareMeProlongedBigWinPopups)
			{
				slotsEngine.RemoveOverlay("ReelsManager.PlayWinEffects");

				Invoke("WinPost", winDelay);
				playingBigWinEffect = false;
			}
			else if (bigWinLevel == 1 || bigWinLevel == 2)
			{
				// Levels 1 and 2 map to otherBigWinEffects[0] and [1] from CacheWindows.
				OtherWindowsManager.Instance.ShowWindow(otherBigWinEffects[bigWinLevel - 1].gameObject, 1);
			}
			else if (bigWinLevel == 3)
			{
				if (bigWinEffect)
				{
					OtherWindowsManager.Instance.ShowWindow(bigWinEffect.gameObject, 1);
				}
			}
			else
			{
				Debug.LogError("Unimplemented bigWinLevel: " + bigWinLevel);

			}

			// givePrize is true below the wheel's minimum player level or under the debug option.
			// Only level 3 without givePrize goes to the wheel, where crediting waits for
			// HandleMultiplierClosed; every other case credits the payout here.
			payoutForMW = payout;
			bool givePrize = ((App.Player.level < MultiplierWheelManager.minLevelValue || ScriptedDebugPanelContent.Hack_SpareMeProlongedBigWinPopups));
			if (bigWinLevel == 3 && !givePrize)
			{
				MultiplierWheelManager.BindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, HandleMultiplierClosed, HandleMultiplierSpun, ShowCollectionDisplay);
				MultiplierWheelManager.ShowMultiplierWheel();
			}
			else
			{
				ChallengeManager.Contribute(ClubChallengeType.WINNINGS_FROM_BIG_WINS, payoutForMW, true);
				if (MonoSingleton<PlayerScore>.Instance != null)
				{
					MonoSingleton<PlayerScore>.Instance.AddCredits(payoutForMW, 0.5f, false, (givePrize) ? true : false);
				}
				if (FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12))
				{
					ShowBigWinClubPointsNotification();
				}
				if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
				{
					DonationsManager.ContributeDonation(payoutForMW, false);
				}
				else if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
				{
					DonationsManager.ContributeDonation(payoutForMW, true);
				}
			}
			if (QueensFavorManager.Instance != null)
			{
				QueensFavorManager.Instance.HideHelpPopup();
			}
		}
		else if(payout >= 2 * bet)
		{
			// Tiers against the bet: with a 100 bet, 250 plays the mid sound, 150 the small sound
			// and 50 the tiny sound.
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.midWinSound, "UI");
		}
		//Winning Combination
		else if (slotsEngine.machine.finalCreditPayout >= bet)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.smallWinSound, "UI");
		}
		// not a winning combination
		else
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.tinyWinSound, "UI");
		}

		// Non-big wins with at least one full winning line open the five-of-a-kind window, except
		// on the two excluded machine types.
		if(!slotsEngine.machine.bigWin && slotsEngine.machine.fullWinningLines.Count > 0 && slotsEngine.machine.type != SlotMachine.MachineType.FortunateWheel
			&& slotsEngine.machine.type != SlotMachine.MachineType.BlazingSevens)
		{
			if (null == fiveOfAKind || null == fiveOfAKind.gameObject) // this really shouldn't ever be null - probably fairly indicative of an earlier null reference bug
			{
				Debug.LogError("ReelsManager somehow missing cached fiveOfAKind object. Grabbing one in an emergency. This would explain a null reference in previous version.");
				fiveOfAKind = ConnectionlessPopupManager.GetWindow<FiveOfAKind>();
			}

			if(fiveOfAKind != null)
			{
				OtherWindowsManager.Instance.ShowWindow(fiveOfAKind.gameObject, 1);
			}

		}
		MonoSingleton<ToastNotificationManager>.Instance.CanShowToasts = false;

	}

	/// <summary>
	/// Runs after the big-win effect finishes. ShouldShowTheFruitCoins is always evaluated first
	/// and may open the fruit payout window itself, in which case no coins fall; a wheel minigame
	/// hit also returns early.
	/// </summary>
	private void PlayAfterBigWinEffects()
	{
		if (!ShouldShowTheFruitCoins() || 
			slotsEngine.machine.type == SlotMachine.MachineType.FortunateWheel && fortunateWheelmachine.minigameHitCreditValue > 0)
		{
			return;
		}
		if (!slotsEngine.machine.bigWin)
		{
			// A payout made up entirely of the final free-spin extra bonus shows no coin stacks.
			if (slotsEngine.machine.type == SlotMachine.MachineType.AtlantisCity &&
				atlantisCityMachine.finalCreditPayout == atlantisCityMachine.finalFreespinExtraBonus)
			{
				return;
			}

			PlayCoinStackAnimation();
		}
		else
		{
			// For big wins, coins fall only when the big-win effect asks for them.
			if(bigWinEffect.showCoinStack)
			{
				PlayCoinStackAnimation();
			}
		}
		MonoSingleton<ToastNotificationManager>.Instance.CanShowToasts = true;
	}
	
	/// <summary>
	/// Called by the BigWin effect to let the reels manager know when it's done
	/// </summary>
	public void OnBigWinComplete()
	{
		playingBigWinEffect = false;
	}

	/// <summary>
	/// Client can call this to find out if the big win effect is currently playing
	/// </summary>
	/// <returns></returns>
	public bool IsPlayingBigWin()
	{
		return playingBigWinEffect;
	}

	/// <summary>
	/// Seconds between the win display and WinPost when the spin was not cancelled.
	/// </summary>
	float winDelay = 1.3f;

	/// <summary>
	/// Stays set for 0.1 seconds after PlaySymbolFlashingSound so several calls in that window play
	/// the sound once.
	/// </summary>
	private bool flashingSoundPlayed = false;

	private bool playingBigWinEffect = false;

	/// <summary>
	/// A positive delay defers the highlight through a coroutine; zero or less runs it immediately.
	/// </summary>
	private void HighlightNudgeReel(float delay = 0)
	{
		if(delay > 0)
		{
			StartCoroutine(DelayHighlightNudge(delay));
		}
		else
		{
			HighlightNudge();
		}
	}

	IEnumerator DelayHighlightNudge(float delay)
	{
		yield return new WaitForSeconds(delay);
		HighlightNudge();
	}

	/// <summary>
	/// On the two wild-nudge machine types, every wild cell gets a clear locked win box; then the
	/// boxes are undarkened and the nudge effect plays on each reel with a nonzero nudge step.
	/// </summary>
	void HighlightNudge()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
				{
					if(slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, pos)))
					{
						MonoSingleton<WinBoxes>.Instance.AddWinBox(reel, pos, 0, Color.clear,
							true, -1, // lockSymbolbox, lockPriority
							true,
							false);
					}
				}
			}
		}

		MonoSingleton<WinBoxes>.Instance.Undarken();

		for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			if(slotsEngine.machine.reelNudgeSteps[reel] != 0)
			{
				reelFX.Play<ReelFXTypeNudge>(reel);
			}
		}
	}

	/// <summary>
	/// Falling coins scale with the win against the play price, clamped between a quarter and all
	/// of the payout. Example with price 100: 300 gives 3 stacks, 3/6 = 0.5, so 150 falls; 50 gives
	/// 12.5; 1200 gives the full 1200. Non-big wins skip coins when the player chose big-wins only,
	/// or on a dragon free-spin prize.
	/// </summary>
	private void PlayCoinStackAnimation()
	{
		decimal numStacks = slotsEngine.machine.finalCreditPayout / slotsEngine.machine.currentPlayPrice;
		decimal factions = Math.Min(Math.Max(numStacks/6m, 0.25m), 1) * slotsEngine.machine.finalCreditPayout;

		if (MonoSingleton<CoinStackManager>.Instance)
		{
			if(slotsEngine.machine.bigWin)
			{
				MonoSingleton<CoinStackManager>.Instance.FallStacks(factions, MonoSingleton<TransformPositionManager>.Instance.GetPositions("BASE_COIN_STACK_SPAWNS"), MonoSingleton<TransformPositionManager>.Instance.GetPosition("CoinDestination"));
			}
			else if (MonoSingleton<GameControlUI>.Instance.showCoinStacks != GameControlUI.InGameCoinStacksOption.BigWinsOnly)
			{
				if (goldenDragonMachine != null && goldenDragonMachine.freespinHitCreditValue > 0)
				{
					return;
				}
				MonoSingleton<CoinStackManager>.Instance.FallStacks(factions, MonoSingleton<TransformPositionManager>.Instance.GetPositions("BASE_COIN_STACK_SPAWNS"), MonoSingleton<TransformPositionManager>.Instance.GetPosition("CoinDestination"));
			}
		}
	}

	private void ShowWinMessages()
	{	
	}
	/// <summary>
	/// Returns false and opens the fruit payout window when every symbol matches and no jackpot was
	/// hit; the window is looked up again if it was not cached.
	/// </summary>
	private bool ShouldShowTheFruitCoins()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit && theFruitSlotMachine.GetSymbolSimilar() != string.Empty &&
			!theFruitSlotMachine.jackpotHit)
		{
			if(theFruitAllPayoutEffect == null)
			{
				theFruitAllPayoutEffect = ConnectionlessPopupManager.GetWindow<TheFruitAllPayoutEffect>();
			}
			OtherWindowsManager.Instance.ShowWindow(theFruitAllPayoutEffect.gameObject, 0);
			return false;
		}
		return true;
	}
	

	/// <summary>
	/// Hides or reshows expanding wilds at spin start. Starburst clears them outside free spins and
	/// respins, and in free spins only when reels 1 to 3 are all unlocked. WomanDeluxe re-expands
	/// odd reels in free spins and hides all when none expand. BlazingFactory hides all outside
	/// free spins, else only unlocked reels.
	/// </summary>
	void CheckExpandingWildsAnim()
	{
		if(slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			if(slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
			{	
				expandingWildHandler.HideAll();
			}

			if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && 
				!slotsEngine.machine.reelsLocked[1] && !slotsEngine.machine.reelsLocked[2] && !slotsEngine.machine.reelsLocked[3])
			{
				expandingWildHandler.HideAll();
			}
		}

		if(slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				for (int reel = 1; reel < slotsEngine.machine.numberOfReels; reel += 2)
				{	
					if(slotsEngine.machine.reelsExpanding[reel])
					{
						expandingWildHandler.ExpandSymbol(reel, slotsEngine.machine.rowToExpandFrom[reel]);
					}
				}
			}

			if(!slotsEngine.machine.isAnyReelExpanding)
			{
				expandingWildHandler.HideAll();
			}
		}

		if(expandingWildHandler != null && slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			if(slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				expandingWildHandler.HideAll();
			}
			else
			{
				for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
				{
					if(!slotsEngine.machine.reelsLocked[reel])
					{
						expandingWildHandler.Hide(reel);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Public hook that expands the bad symbol on one column, only for the Pits machine type and
	/// only outside free spins and respins.
	/// </summary>
	public void CheckExpandingRow(int column)
	{
		if(slotsEngine.machine.type != SlotMachine.MachineType.Pits)
		{
			return;
		}

		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN ||
			slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
		{
			return;
		}

		expandingRowHandler.ExpandBadSymbol(column);
	}
	
	private void HideExpandingRows()
	{
		if(slotsEngine.machine.type != SlotMachine.MachineType.Pits)
		{
			return;
		}

		expandingRowHandler.HideAll();
	}

	/// <summary>
	/// Casino columns are hidden only when the streak is zero, so a running streak keeps its wild
	/// column visible into the next spin.
	/// </summary>
	private void HideExpandingFlipColumns()
	{
		if(!( slotsEngine.machine.type == SlotMachine.MachineType.CasinoDeluxe || slotsEngine.machine.type == SlotMachine.MachineType.Casino))
		{
			return;
		}
		if ((casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak > 0) ||
			(casinoMachine != null && casinoMachine.winningStreak > 0))
		{
			return;
		}
		
		expandingColumnHandler.HideAll();
	}

	private void HideBeeEffects()
	{
		if(slotsEngine.machine.type != SlotMachine.MachineType.Bees)
		{
			return;
		}

		blackholeEffectHandler.HideAll();
	}
	
	/// <summary>
	/// Locks the win box of every cell the engine marks locked; the inverted flag passes whether
	/// the effect is skipped. Example: 2 cells locked last time and 3 now plays the lock sound and
	/// stores 3.
	/// </summary>
	void LockSymbols(bool playEffect = true)
	{
		int locked = 0;
		for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
			{
				if(slotsEngine.machine.symbolsLocked[reel, pos])
				{
					MonoSingleton<WinBoxes>.Instance.LockSymbol(reel, pos, true, true, !playEffect);

					locked++;
				}
			}
		}

		if(locked > lockedSymbolsCount)
		{
			PlayLockedSymbolSound();
		}
		lockedSymbolsCount = locked;
	}

	/// <summary>
	/// Keeps locked cells showing the engine's current symbol on their highlighter's top sprite at
	/// spin start.
	/// </summary>
	void RefreshLockedTopSymbols()
	{
		for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
			{
				if(slotsEngine.machine.symbolsLocked[reel, pos])
				{
					WinBoxHighlighter highlighter= MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(reel,pos);
					highlighter.SwapTopSprite(slotsEngine.machine.GetSymbol(reel, pos));

				}
			}
		}
	}

	/// <summary>
	/// Releases win-box locks on every cell the engine no longer marks locked.
	/// </summary>
	void UnlockSymbols()
	{
		for(int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			for(int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
			{
				if(!slotsEngine.machine.symbolsLocked[reel, pos])
				{
					MonoSingleton<WinBoxes>.Instance.LockSymbol(reel, pos, false, false, false);
				}
			}
		}
	}

	/// <summary>
	/// Plays the button sound, then exactly one of: the nudge sound, the respin sound, or the next
	/// spin loop clip. Loop clips play outside free spins, or during them only when no song is
	/// playing.
	/// </summary>
	private void PlaySpinSound()
	{
		if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.spinButtonSound)
		{
			SoundManager.PlaySFX(LevelManager.CurrentLevel.soundSet.spinButtonSound);
		}
		if(slotsEngine.machine.nudging)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.nudge, "UI");
		}
		else if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN && LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.respin)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin, "UI");
			return;
		}
		
		else if(slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN || !SoundManager.GetCurrentSong()) // play reels spin audio during free spins if the music isn't playing
		{
			if (spinLoopsSounds.Length > 0)
			{
				// Round robin over the clips: with 3 clips the spins use 0, 1, 2, 0.
				currentSpinLoopSoundIndex++;
				if (currentSpinLoopSoundIndex >= spinLoopsSounds.Length)
				{
					currentSpinLoopSoundIndex = 0;
				}
				GetComponent<AudioSource>().clip = spinLoopsSounds[currentSpinLoopSoundIndex];
				// Volume is reset each spin because FadingOutReelSound leaves it near zero.
				GetComponent<AudioSource>().volume = spinLoopVolume;
				if (LevelManager.CurrentLevel.soundSet)
				{
					GetComponent<AudioSource>().loop = LevelManager.CurrentLevel.soundSet.loopSpinningSounds;
				}
				else
				{
					GetComponent<AudioSource>().loop = false;
				}
				GetComponent<AudioSource>().Play();
			}
		}
	}

	private void StopSpinSound()
	{
		GetComponent<AudioSource>().Stop();
	}

	private void FadeOutReelSound()
	{
		StartCoroutine(FadingOutReelSound());
	}

	/// <summary>
	/// Lowers volume linearly to zero over spinLoopsfadeOutTime; with 0.25 seconds and volume 1,
	/// volume is 0.5 after 0.125 seconds. The source is stopped at the end and its volume is not
	/// restored here.
	/// </summary>
	private IEnumerator FadingOutReelSound()
	{
		float originalVol = GetComponent<AudioSource>().volume;
		float timeElapsed = 0;
		while(timeElapsed < spinLoopsfadeOutTime)
		{
			timeElapsed += Time.deltaTime;
			GetComponent<AudioSource>().volume = originalVol * (1 - (timeElapsed/spinLoopsfadeOutTime));
			yield return null;
		}
		GetComponent<AudioSource>().Stop();
	}

	private void PlayLockedSymbolSound()
	{
		if(LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.symbolLocked)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.symbolLocked, "UI");
		}
	}

	/// <summary>
	/// Called per flashing symbol; the first call plays the sound and every call schedules the flag
	/// reset 0.1 seconds later.
	/// </summary>
	public void PlaySymbolFlashingSound()
	{
		if(!flashingSoundPlayed)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.flashingWinSound, "UI");
		}
		flashingSoundPlayed = true;
		Invoke("ResetFlashingSymbolSound", 0.1f);
	}

	private void ResetFlashingSymbolSound()
	{
		flashingSoundPlayed = false;
	}

	private float afterSpinBeforeHighlightsWaitMin = 0.25f;
	private float afterSpinBeforeHighlightsWaitMax = 0.75f;
	private float afterHighlightWaitMin = 0.5f;
	private float afterHighlightWaitMax = 0.1f;

	#region helpers

	/// <summary>
	/// Forwards to the reel, so reel must be a valid index into reels.
	/// </summary>
	public ReelSymbol GetSymbolObject(int reel, int row)
	{
		return reels[reel].GetSymbolObject(row);
	}

	public Vector3 GetReelAnchorPoint(int reel, UIAnchor.Side side)
	{
		return reels[reel].GetAnchorPoint(side);
	}

	public int GetReelsSpinning()
	{
		return reelsSpinning;
	}

	public SpinState GetSpinState()
	{
		return spinState;
	}

	/// <summary>
	/// For the catapult machine the effective last reel depends on cannonSets: below 2 it is the
	/// third from the end, exactly 2 the second from the end. With 5 reels and 1 cannon set that is
	/// reels[2]; otherwise it is the final reel.
	/// </summary>
	public Reel.ReelState GetLastReelState()
	{
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Catapult)
		{
			if(catapultMachine.cannonSets < 2)
			{
				return reels[reels.Length-3].GetReelState();
			}
			else if(catapultMachine.cannonSets == 2)
			{
				return reels[reels.Length-2].GetReelState();
			}
		}

		return reels[reels.Length-1].GetReelState();
	}

	public void SwapSymbol(int reel, int row, string symbol, bool animated)
	{
		reels[reel].GetSymbolStrip().SwapSymbol(row, symbol, animated);
	}

	/// <summary>
	/// Returns the first row whose engine symbol matches; a missing symbol also returns 0, the same
	/// as a match on row 0.
	/// </summary>
	public int GetPositionOfSymbolInReel(int reel, string symbolName)
	{
		for(int i = 0; i < slotsEngine.machine.numberOfRows; i++)
		{
			if(slotsEngine.machine.GetSymbol(reel, i) == symbolName)
			{
				return i;
			}
		}
		return 0;
	}
	#endregion

	public float GetReelsGridWidth()
	{
		return LevelManager.CurrentLevel.gridColumnWidth;
	}

	#region background Fading

	private MeshRenderer mReelsBorderRenderer;
	/// <summary>
	/// Looked up by the ReelBorder tag on first use and cached; while nothing is found, each access
	/// searches again and reports the error.
	/// </summary>
	private MeshRenderer reelsBorderRenderer
	{
		get
		{
			if (!mReelsBorderRenderer)
			{
				GameObject go = GameObject.FindGameObjectWithTag("ReelBorder");
				if(go){mReelsBorderRenderer = go.GetComponent<MeshRenderer>();}

				if (mReelsBorderRenderer == null)
				{
					Debug.LogError("ReelsBorder Renderer was not found. Is it not tagged as 'ReelBorder'?");
				}
				else if (mReelsBorderRenderer.material == null)
				{
					Debug.LogError("ReelsBorder.material is null");
				}
			}

			return mReelsBorderRenderer;
		}
	}
	Coroutine fadeReelsBorderCoroutine;

	/// <summary>
	/// Shows or hides the whole reel display: background and symbol panels tween their alpha,
	/// highlighters, lines and the darken background switch at once, fruit reels fade one by one,
	/// and the border material fades through a coroutine.
	/// </summary>
	public void Fade(bool state, float duration, bool fadeBorder = false)
	{
		if(reelsBGPanel)
		{
			TweenAlpha.Begin(reelsBGPanel.gameObject, duration, state? 1 : 0);
		}

		NGUITools.SetActiveSelf(highlightersPanel.gameObject, state);

		MonoSingleton<LinesManager>.Instance.linesRoot.gameObject.SetActive(state);

		NGUITools.SetActiveSelf(MonoSingleton<WinBoxes>.Instance.darkenBG.gameObject, state);
		
		TweenAlpha.Begin(
			MonoSingleton<ReelsManager>.Instance.symbolsPanel.gameObject,
			duration,
			state? 1 : 0);
		if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit)
		{
			for (int i = 0; i < reelsGrid.transform.childCount; i++)
			{
				TweenAlpha.Begin(reelsGrid.transform.GetChild(i).gameObject, duration, state ? 1 : 0);
			}
		}
		// A running border fade is stopped first so two fades do not fight over the alpha.
		if(fadeReelsBorderCoroutine != null)
			StopCoroutine(fadeReelsBorderCoroutine);

		// The fade starts from the border's current alpha, so a fade begun halfway continues from
		// there.
		fadeReelsBorderCoroutine = StartCoroutine(FadeReelsBorder(duration, reelsBorderRenderer.material.color.a, state? 1 : 0));
	}
	
	/// <summary>
	/// t advances by deltaTime / duration each frame; with duration 0.5 at 60 frames per second,
	/// alpha reaches the target after about 30 frames. The final assignment sets the exact target
	/// even when t overshoots 1.
	/// </summary>
	IEnumerator FadeReelsBorder(float duration, float from, float to)
	{
		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime / duration;
			float f = Mathf.Lerp(from, to, t);
			reelsBorderRenderer.material.color = new Color(
				reelsBorderRenderer.material.color.r,
				reelsBorderRenderer.material.color.g,
				reelsBorderRenderer.material.color.b,
				f);
			
			yield return null;
		}

		reelsBorderRenderer.material.color = new Color(
				reelsBorderRenderer.material.color.r,
				reelsBorderRenderer.material.color.g,
				reelsBorderRenderer.material.color.b,
				to);
	}

	#endregion

	/// <summary>
	/// Debug overlay showing the win amount once all reels stopped, plus the spin state with a bar
	/// that lengthens per stage, the moving-reel count and the spin type.
	/// </summary>
	private void OnGUI()
	{
		if (debugReelDisplay)
		{
			GUI.skin = debugUI;
			float w = 130;
			if (slotsEngine.machine.finalCreditPayout > 0 && reelsSpinning == 0 )
			{
				GUI.color = new Color(1.0f,1.0f,0.4f);
				GUI.Box(new Rect(Screen.width / 2 - (w / 2), Screen.height - 70, w, 30), "WON: "+slotsEngine.machine.finalCreditPayout + "\n");
			}

			string b = string.Empty;
			// Nudging has no case, so it keeps the previous colour and an empty bar.
			switch (spinState)
			{
				case SpinState.Idle:
					GUI.color = new Color(0.85f, 0.85f, 1);
					b = "|";
					break;
				case SpinState.Windup:
					GUI.color =  new Color(0.15f, 1.0f, 1.0f);
					b = "███";
					break;
				case SpinState.Spin:
					GUI.color = new Color( 0.15f, 1.0f, 0.15f);
					b = "███████";
					break;
				case SpinState.EndOfSpin:
					GUI.color = new Color(1.0f, 1.0f, 0.5f);
					b = "███████████";
					break;
			}
			string spinType = slotsEngine.machine.spinType.ToString();

			GUI.Box(new Rect(Screen.width/2 - (w/2), 80, w, 160), 
			        ( spinState.ToString() ) 
			        + "\n" + b+"\n" + (reelsSpinning > 0 ? reelsSpinning.ToString() : "")
			        + "\n" + spinType);
		}
	}

	[HideInInspector]
	public bool debugReelDisplay = false;


	/// <summary>
	/// A null sound set keeps the inspector clips. Otherwise the array is rebuilt at the set's
	/// length, and any missing clip leaves its slot null.
	/// </summary>
	private void LoadCustomReelSounds(MachineSoundSet soundSet)
	{
		if (soundSet == null)
		{
			return;
		}
		spinLoopsSounds = new AudioClip[soundSet.spinningSounds.Length];
		for (int i = 0; i < soundSet.spinningSounds.Length; i++)
		{
			if (soundSet.spinningSounds[i] == null)
			{
				D.LogClientError("did not find soundSet[" + i + "]");
			}
			else
			{
				spinLoopsSounds[i] = soundSet.spinningSounds[i];
			}
		}
	}
}
