using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
* Main controller script of the slot game's user interface.</br>
* This controls the main UI to show and hide controls and the level buttons for each stage.</br></br>
*
* It needs to keep track of certain states of the UI,</br>
* as well as provide high-level functions to the rest of the game engine for changing the UI.</br></br>
*/
public class GameControlUI : MonoSingleton<GameControlUI>
{
	public enum StartOrAwake
	{
		Awake,
		Start
	}

	public StartOrAwake initMenuWhen;
	
	private SlotsEngine slotsEngine;

	[HideInInspector]
	public MenuGrid menuGrid;
	// reference to the Spin button

	public UIButton		powerSpinButton;

	// Debug mode skipping minigame flag
	public bool playingMinigameOutsideSpin = false;

	// Low Credits Slide Down prompt GameObject
	public GameObject	lowCreditsSlideDownPrompt;
	
	// reference to the NGUI prompt gameobject that tells the player to slide up the click wheel
	public GameObject	notCreditsMaxBetPrompt;
	public bool notCreditsMaxBetPromptAppeared = false;

	// Options on Coin Pusher/Cascading Dialog Presentation in the Game UI (Normal)
	public enum InGameCoinStacksOption
	{
		AllWins, // 0
		BigWinsOnly // 1
	}

	public InGameCoinStacksOption showCoinStacks;

	public ParticleSystem scoreParticle;
	public HideDuringBonusSpins[]		hideDuringBonusSpins = null;

	// Experience
	public UILabel levelLabel;
	public UILabel expLabel; 
	public UISlider expSlider;
	public SliderParticleEffect expSliderEffect;
	public UILabel nextLevelLabel;
	
	public PlayerExperienceBar playerExpBar { get; private set; }

	// fly star
	public ParticleSystem particleBetExp;
	public ParticleSystem particleBetExpPortrait;
	public GameObject effectObjectBetExp;
	
	public enum TimeSpeed
	{
		normal,
		fast,
		slow
	};

	private TimeSpeed timeSpeed;

	// Main Menu Ui Panels for enabling/disabling elsewhere (GameControl)
	public UIPanel[] mainMenuUIPanels;

	// Reel Frame for Free Spin Effect
	public UITweener ReelsFrameFreeSpin;

	public GameObject bonusSpinCount;
	public UILabel bonusSpinsRemainingLabel;

	public GameObject freeSpin2XLabel;

	// Double Up
	public GameObject doubleUpButton;
	
	private decimal lastMultiplier = 1;
		
	private bool firstMaxBetEver = true;
	private bool firstBetChangeEver = true;
	
	private bool firstStairwayEver = true;
	
	private bool firstEntryToGame = false;

	private bool previous = false;
	public bool isPreviousStage
	{
		set { this.previous = value; }
		get { return this.previous; }
	}
	
	private int lowBetCount = 0;

	/// <summary>
	/// Gets a value indicating whether this <see cref="GameControlUI"/> wait for (bank) coins to update stats.
	/// </summary>
	/// <value><c>true</c> if wait for coins to update stats; otherwise, <c>false</c>.</value>
	public bool WaitForCoinsToUpdateStats
	{
		get
		{
			return showCoinStacks == InGameCoinStacksOption.AllWins ? true : false;
		}
	}
	
	/// <summary>
	/// Calculates the machine's current play price and multiplies it by 5 as an estimate of low credits.
	/// </summary>
	/// <returns>Returns the value that is considered to be considered low credits.</returns>
	/// <value>The low credits threshold.</value>
	[SerializeField]
	public decimal lowCreditsThreshold
	{
		get
		{
			if (Economy.getBetCount() < 1)
			{
				return 0;
			}
			
			// Make sure the SlotEngine is instantiated before we start making calculations or else it will error
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine == null)
			{
				return 0;
			}

			return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice * 5;
		}
	}
	
	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");

		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerCreditsCountingUp");	// Bank to Player Credits Roll-up
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowOutOfCredits");
		NotificationCenter.DefaultCenter.AddObserver(this, "CancelAutoSpinButton");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinUI");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBetSelectionChange");
		
		if (UnityEngine.Application.isEditor)
		{
			CheckGameUISetup();
		}
		if (PlayerPrefs.HasKey("AudioPlaybackEnabled") && PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
		{
			AudioListener.volume = 0f; // mute audio
		}
		
		// Low Credits Slide Down Prompt
		if(lowCreditsSlideDownPrompt && !lowCreditsSlideDownPrompt.activeSelf)
		{
			D.LogClientError("NA", "default", lowCreditsSlideDownPrompt.gameObject, "Low-Credits Top-Up Slide-Down is inactive on Awake(), this will cause NotificationCenter collection was modified errors. ");
		}
		
		if (TransitionUILoader.Instance == null)
		{
			Debug.LogError("Transition UI not loaded");
		}
		
		// Instantiate the sound engine if it was not created and placed in this game
		if(SlotsSoundsLoader.Instance == null)
		{
			Debug.LogError("SlotsSounds not created");
		}
		
		//Assign Properties
		//
		if(initMenuWhen == StartOrAwake.Awake)
		{
			InitMachineLeveling();
			
			slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		}
	}
	
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnReelsInitialized");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPlayerCreditsCountingUp");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "ShowOutOfCredits");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "CancelAutoSpinButton");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnFreeSpinUI");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnStoreClose");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnBetSelectionChange");
	}
	
	void InitMachineLeveling()
	{
		MachineLeveling obj = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
						
		if (obj)
		{
			obj.load();
		}
	}
	
	void onMachineLeveling(Component comp)
	{
		MachineLeveling obj = comp as MachineLeveling;
						
		if (obj)
		{
			obj.load();
		}
	}
	
	public static bool bettingTipShownThisSession = false;

	/// <summary>
	/// Start this instance. Always called after Awake().
	/// </summary>
	public void Start()
	{
		//Assign Properties
		//
		if(initMenuWhen == StartOrAwake.Start)
		{
			InitMachineLeveling();
			
			slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		}

		AssignProperties();

		this.FindObjectsWithHideDuring();
		Invoke("checkHideCountInTime", 3);

		ToggleDoubleUpButton(false);

		//	initialized UI based off loaded state
		if (slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0)
		{
			BonusSpinMode(true);
		}

		UpdateBonusSpinsText();

		HideSpinXLabels(false);
	}

	public void FindObjectsWithHideDuring()
	{
		if(hideDuringBonusSpins == null || hideDuringBonusSpins.Length == 0)
		{
			hideDuringBonusSpins = GameObject.FindObjectsOfType<HideDuringBonusSpins>();
		}
	}

	private void checkHideCountInTime()
	{
	}

	/**
	 * Debug function to log the list of objects that will hide in free spins.
	 * Can also be used to check if the list is empty in order to find objects to hide. */
	private string doListDebugBonusHideList()
	{
		string hideList = string.Empty;
		foreach(HideDuringBonusSpins i in this.hideDuringBonusSpins)
		{
			hideList += i.gameObject.name + ", "; 
		}
		return "GameControlUI Awake, hide during Bonus Spins List: " + hideList + " " + this.hideDuringBonusSpins.Length;
	}

	public void OnMachinesCreated()
	{
	}
	
	/**
	 * Enable or disable actual objects and UI elements based on Free Spins or Normal mode state.
	 */
	public void OnFreeSpinUI()
	{
		if(slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0)
		{
			BonusSpinMode(true);
		}
	}

	public void SetupLegacyMenuSystems()
	{
		menuGrid = GameObject.FindObjectOfType<MenuGrid>();

		if (MonoSingleton<StageHandler>.Instance != null)
		{
			MonoSingleton<StageHandler>.Instance.InitializeMenu();
			int stageIndex = MonoSingleton<StageHandler>.Instance.GetStageIndexFromLevel(App.Player.level);
			MonoSingleton<StageHandler>.Instance.ShowStage(stageIndex, false);
			MonoSingleton<StageHandler>.Instance.UpdateMenuItems(previous);

			if (previous)
			{
				previous = false;
			}
		}
	}

	public void OnReelsInitialized()
	{
		firstEntryToGame = true;
		Invoke("disableEntryToGame", 0.6f);
	}

	private void disableEntryToGame()
	{
		firstEntryToGame = false;
	}

	/// <summary>
	/// Asset properties of this instance.
	/// </summary>
	void AssignProperties()
	{
		// Experience
		playerExpBar = GameObject.FindObjectOfType<PlayerExperienceBar>();
		if (playerExpBar)
		{
			levelLabel = playerExpBar.levelLabel;
			expLabel = playerExpBar.percentLabel;
			expSlider = playerExpBar.slider;
			expSliderEffect = playerExpBar.sliderEffect;
			nextLevelLabel = playerExpBar.expUntilNextLevelLabel;
		}

		{// Templates from Template Prefab

			// Return null, error will be thrown later when it's trying to get components 
			// inside the null objects. Or we can implement null check for the them

			if(TransformPositionManager.Instance == null)
			{
				return;
			}

			lowCreditsSlideDownPrompt = TransformPositionManager.Instance.GetGameObject("LowCredits_TopUp_SlideDown");
			notCreditsMaxBetPrompt = TransformPositionManager.Instance.GetGameObject("Credits_MaxBet_SlideUp");

			scoreParticle = TransformPositionManager.Instance.GetTransformComponent<ParticleSystem>("Score_Highlight_Particle");
			
			effectObjectBetExp = TransformPositionManager.Instance.GetGameObject("Experience_Flying_Star");

			// Free Spin
			bonusSpinCount = TransformPositionManager.Instance.GetGameObject("BonusSpinsCount");
			bonusSpinsRemainingLabel = TransformPositionManager.Instance.GetTransformComponent<UILabel>("Label_BonusSpinsLeft");

			// Double Up
			doubleUpButton = TransformPositionManager.Instance.GetGameObject("Button_DoubleUp");
		}
	}

	public void ShowPowerUpActivate()
	{
		if(ButtonAutoSpin.Instance)
		{
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
	}
	
	public void ShowLevelUpWindow(bool showActualWindow = true)
	{
		if (showActualWindow)
		{
			ShowLevelUpNow();
		}
	}
	
	private void ShowLevelUpNow()
	{
		if (playerExpBar == null)
		{
			ConnectionlessPopupManager.EnableWindow<LevelupPopup>(2, true);
		}
		else
		{
			playerExpBar.levelupFrictionless.TurnOn();
			ClubManager.contribute(ClubManager.ClubPointsEarned_LevelUp * ClubManager.ClubPointsMultiplier, ContributionCondition.LEVEL_UP);

			if (FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12, true))
			{
				Hashtable userInfo = new Hashtable();
				userInfo.Add("type", "LEVEL_UP");
				userInfo.Add("amount", ClubManager.ClubPointsEarned_LevelUp);
				if (ClubManager.Instance != null)
				{
					userInfo.Add("prev", ClubManager.Instance.LocalClubContribution);
				}
				userInfo.Add("color", 1);
				MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(new Notification(null, "club_points", userInfo), QueueOrdering.Ordered);
			}
		}
	}
	// trigger when the game enter spin result phase
	public void FinishSpinResults()
	{
		ShowStatusBar (ToggleStatusBarBase.ControlsType.BottomStatusBar);
		TweenReelFrames (true);
	}
	
	public void HideSpinXLabels(bool isActive)
	{
		if( MonoSingleton<FreeSpinUI>.Instance != null)
		{
			MonoSingleton<FreeSpinUI>.Instance.Spin2xLabelSetActive(false);
			MonoSingleton<FreeSpinUI>.Instance.Spin3xLabelSetActive(false);
		}

	}

	public void TweenReelFrames(bool playDirection)
	{
		if (ReelsFrameFreeSpin != null)
		{
			ReelsFrameFreeSpin.Play (playDirection);
		}
	}

	public void HideAllControls()
	{
		HideStatusBar (ToggleStatusBarBase.ControlsType.BottomStatusBar);
		HideStatusBar (ToggleStatusBarBase.ControlsType.TopStatusBar);
		HideStatusBar (ToggleStatusBarBase.ControlsType.RightStatusBar);
		HideStatusBar (ToggleStatusBarBase.ControlsType.LeftStatusBar);
		HideStatusBar (ToggleStatusBarBase.ControlsType.BetControls);
	}

	public void ShowAllControls()
	{
		ShowStatusBar (ToggleStatusBarBase.ControlsType.BottomStatusBar);
		ShowStatusBar (ToggleStatusBarBase.ControlsType.TopStatusBar);
		ShowStatusBar (ToggleStatusBarBase.ControlsType.RightStatusBar);
		ShowStatusBar (ToggleStatusBarBase.ControlsType.LeftStatusBar);
		ShowStatusBar (ToggleStatusBarBase.ControlsType.BetControls);
	}

	private bool lockBottomStatusBar;
	private bool lockTopStatusBar;
	private bool lockRightStatusBar;
	private bool lockLeftStatusBar;
	private bool lockBetControlsBar;

	public void HideStatusBar(ToggleStatusBarBase.ControlsType statusBarType)
	{
		switch(statusBarType)
		{
			case ToggleStatusBarBase.ControlsType.BottomStatusBar:
				if (lockBottomStatusBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBottomStatusBar");
				break;
			case ToggleStatusBarBase.ControlsType.TopStatusBar:
				if (lockTopStatusBar)
					break;				
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideTopStatusBar");	
				NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayUIElement");	// Internal start/stop spin button						
				break;
			case ToggleStatusBarBase.ControlsType.RightStatusBar:
				if (lockRightStatusBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideRightStatusBar");
				break;
			case ToggleStatusBarBase.ControlsType.LeftStatusBar:
				if (lockLeftStatusBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideLeftStatusBar");
				break;
			case ToggleStatusBarBase.ControlsType.BetControls:
				if (lockBetControlsBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBetControls");
				break;
		}
	}

	public void ShowStatusBar(ToggleStatusBarBase.ControlsType statusBarType)
	{
		switch(statusBarType)
		{
			case ToggleStatusBarBase.ControlsType.BottomStatusBar:
				if (lockBottomStatusBar)
					break;				
				NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBottomStatusBar");				
				if (!lockBetControlsBar)
					NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
				break;
			case ToggleStatusBarBase.ControlsType.TopStatusBar:
				if (lockTopStatusBar)
					break;
				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo && (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as ThunderBuffaloSlotMachine).numMisses > 0)
				{
					// Do not show top bar, thunder buffalo is showing buffalo off the reel
					break;
				}
				NotificationCenter.DefaultCenter.PostNotification(this, "OnShowTopStatusBar");					
				break;
			case ToggleStatusBarBase.ControlsType.RightStatusBar:
				if (lockRightStatusBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnShowRightStatusBar");
				break;
			case ToggleStatusBarBase.ControlsType.LeftStatusBar:
				if (lockLeftStatusBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnShowLeftStatusBar");
				break;
			case ToggleStatusBarBase.ControlsType.BetControls:
				if (lockBetControlsBar)
					break;
				NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
				break;
		}
	}


	public void LockStatusBar(ToggleStatusBarBase.ControlsType statusBarType, bool lockState)
	{
		switch(statusBarType)
		{
		case ToggleStatusBarBase.ControlsType.BottomStatusBar:
			lockBottomStatusBar = lockState;
			break;
		case ToggleStatusBarBase.ControlsType.TopStatusBar:
			lockTopStatusBar = lockState;
			break;
		case ToggleStatusBarBase.ControlsType.RightStatusBar:
			lockRightStatusBar = lockState;
			break;
		case ToggleStatusBarBase.ControlsType.LeftStatusBar:
			lockLeftStatusBar = lockState;
			break;
		case ToggleStatusBarBase.ControlsType.BetControls:
			lockBetControlsBar = lockState;
			break;
		}
	}

	public void BonusSpinMode(bool state)
	{
		if( !bonusSpinCount )
		{
			D.LogClientError("NA", "default", this, "bonusSpinCount is null in GameControlUI", this.gameObject);
			return;
		}

		FindObjectsWithHideDuring();

		/* Set all relavent SpinType enabled .Do not create a flag. */
		foreach(HideDuringBonusSpins i in this.hideDuringBonusSpins)
		{
			NGUITools.SetActive(i.gameObject, !state);
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "ReachDestination");	// in case spin button is at the middle

		ToggleDoubleUpButton(false);
		
		NGUITools.SetActive( bonusSpinCount, state );

		UpdateBonusSpinsText();
	}

	public void UpdateBonusSpinsText()
	{
		if (bonusSpinsRemainingLabel)
		{
			bonusSpinsRemainingLabel.text = slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS).ToString();
		}
	}

	public void OnDoubleBetPress()
	{
		slotsEngine.DoubleBetLevel();
	}
	
	public void OnMaxBetPress()
	{
		SetMaxBet();
	}
	
	public void SetMaxBet(bool setHighestAffordable = false)
	{
		slotsEngine.machine.SetLineLevel(slotsEngine.machine.numberOfLines);

		if (setHighestAffordable)
			slotsEngine.SetHighestAffordableBet(false);
		else
			slotsEngine.SetMaxBetLevel();
		
		if (!App.Player.isNew)
		{
			firstMaxBetEver = false;
		}
		else if (firstMaxBetEver)
		{
			Dictionary<string, object> parms = new Dictionary<string, object>();
			parms.Add("Count", "1");
			App.Tracker.track(Events.MAX_BET_FTUX, parms, false);
			firstMaxBetEver = false;
		}
	}

	public void OnHighestAffordableBetPress()
	{
		SetMaxBet(true);
	}

	/// <summary>
	/// Show the multiplier label grouping on the spinframe.
	/// </summary>
	public void ShowMultiplier()
	{
		if (slotsEngine.machine.creditWinningsMult != lastMultiplier)
		{			
			lastMultiplier = slotsEngine.machine.creditWinningsMult;
		}

		TweenReelFrames (false);
	}
	
	public void HideMultiplier()
	{
		lastMultiplier = 0;
		TweenReelFrames (true);
	}

	public void OnButtonGetMorePressed()
	{
		GeneralPurchaseWindow purchaseWindow = FindObjectOfType(typeof(GeneralPurchaseWindow)) as GeneralPurchaseWindow;
	}

	public void OnSpinStarted(Notification notification)
	{
		// Show animation and trigger bet experiene
		if( slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL )
		{
			// For 9tails game, spin button is moved to the middle in portrait mode
			if( particleBetExpPortrait != null && UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait )
			{
				particleBetExpPortrait.Play();
			}
			else if(slotsEngine.currentGameEvent == null)
			{
				if(particleBetExp)
				{
					// NOTE ALERT: This segment of code below is vulnerable to the TransformPositionManager's Destroy Immediate because
					// if the manager gets killed, the variable will never be updated
					particleBetExp.Play();
				}

				// Need to check if Donations is active to avoid the flying star effect from happening on top of the Donations UI.
				if(effectObjectBetExp && !DonationsManager.isDonating)
				{
					NGUITools.SetActive(effectObjectBetExp, true);
				}
			}
		}
		
		UpdateBonusSpinsText();

		ToggleDoubleUpButton (false);
		
		// Track Achievements if Player has Maxed the Bet
		if(Economy.getBetCount() < 1)
		{
			return;
		}
		
		if (slotsEngine.machine.spinBetLevel >= Economy.getBet(Economy.getBetCount() - 1)
		    && slotsEngine.machine.spinLineLevel == slotsEngine.machine.numberOfLines)
		{
			AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_MAX_BET);
		}
	}

	public IEnumerator OnSpinEnded(Notification notification)
	{
		if (slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS && slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) <= 0)
		{
			BonusSpinMode(false);
		}

		// Show low credits slide down if the machine has no more free spins
		if (slotsEngine.machine.NextToken() <= SlotMachine.SpinType.NORMAL)
		{
			CheckLowCredits();
		}

		if (Game.DubZilch.last_awarded_amount > 0 && slotsEngine.machine.NextToken() <= SlotMachine.SpinType.NORMAL && slotsEngine.currentGameEvent == null)
		{
			ToggleDoubleUpButton(true);
		}

		return null;
	}
	
	public void OnDataReady(Notification notification = null)
	{
		MonoSingleton<PlayerScore>.Instance.SetExp(App.Player.experience);
		StartCoroutine(MonoSingleton<PlayerScore>.Instance.UpdateExperienceUI(0.0f));

		int playerLevel = App.Player.level;
		if (levelLabel != null)
		{
			levelLabel.text = playerLevel.ToString();
		}
		if (nextLevelLabel)
		{
			nextLevelLabel.text = Economy.xpNeeded.ToString("n0");
		}

		if (Game.currentScene == Game.GameScenes.game)
		{
			MonoSingleton<PlayerScore>.Instance.CheckForLevelUp();
		}
		
		CheckLowCredits();
	}
	
	void OnStoreClose()
	{
		CheckLowCredits();
	}
	
	private void CheckLowCredits()
	{
		// Can play actual credits and NOT Odd spins
		if (slotsEngine.machine.NextToken() <= SlotMachine.SpinType.NORMAL && App.Player.credits <= lowCreditsThreshold)
		{
			if (null != OOCFlow.Instance)
			{
				ShowLowCreditsPrompt();
			}
			else
			{
				// if we're going to declare low credit, we need to check if consolation is available as well.
				if (slotsEngine.machine.finalCreditPayout < slotsEngine.machine.currentPlayPrice)
				{
					if (ConsolationAward.GetReadyToGrantLowCreditAward())
						return;
				}
				
				ShowLowCreditsPrompt();
			}
		}
		else
		{
			ShowLowCreditsPrompt(false);
		}
	}

	public void ShowOutOfCredits(Notification notification = null)
	{		
		if (null != OOCFlow.Instance)
		{
			OOCFlow.Show();
		}
		else
		{
			ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128, true);
		}
	}
	
	void OnBetSelectionChange()
	{
		CheckLowCredits();
	}

	// Main Ui integration point before the player spins
	// GameControlUI.HideMainMenuUI could lead a hook point into hiding the 
	// other item that is not hide at the moment
	public void HideMainMenuUI()
	{
		foreach(UIPanel i in mainMenuUIPanels)
		{		
			TweenAlpha tweenAlpha = TweenAlpha.Begin(i.gameObject, 0.5f, 0f);
			tweenAlpha.delay = 1.0f;
		}
		
		FullScreenManager.FireFullScreen();
	}

	// Main Ui integration point after the player spins
	public void ShowMainMenuUI()
	{
		foreach(UIPanel i in mainMenuUIPanels)
		{
			TweenAlpha tweenAlpha = TweenAlpha.Begin(i.gameObject, 0.5f, 1f);
			tweenAlpha.delay = 0f;
		}		
	}		

	public void bettingTipCheck(decimal selection)
	{
		decimal min_bet = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);
		
		if(selection > min_bet)
		{
			lowBetCount = 0;
		}
	}
	
	public void bettingTipSpinTracker(decimal betValue)
	{
		decimal min_bet = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);
		
		if(betValue <= min_bet)
		{
			lowBetCount++;
		}
	}
	
	public void showBettingTip()
	{
		if(!bettingTipShownThisSession
		   && lowBetCount >= 10
		   && SlotsApp.game != GlobalGameNames.GameNames.sevens) //already knows
		{
			MonoSingleton<UITutorialManager>.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);	// Connectionless Window Test
			bettingTipShownThisSession = true;
		}
	}

	/// <summary>
	/// Exit the game
	/// </summary>
	
	public void OnQuitGamePressed()
	{		
		Application.Quit();
	}

	/// <summary>
	/// Invokes a close credits prompt in a given amount of seconds.
	/// </summary>
	/// <param name='waitSeconds'>
	/// The delay, in seconds, to close the credits prompt
	/// </param>
	public void InvokeCloseCreditsPrompt(float waitSeconds)
	{
	    this.CancelInvoke("CloseLowCreditsPrompt");		// cancel any previous calls
	    Invoke("CloseLowCreditsPrompt", waitSeconds);
	}	
	
	private void CloseLowCreditsPrompt()
	{
		ShowLowCreditsPrompt(false);
	}
	
	/// <summary>
	///  Prompts the player to slide down the click wheel to access the low credit top-up cote.
	/// </summary>
	public void ShowLowCreditsPrompt(bool show = true)
	{
		if(lowCreditsSlideDownPrompt != null)
		{		
			NGUITools.SetActive(this.lowCreditsSlideDownPrompt, slotsEngine.currentGameEvent == null? show : false);
		}
	}
	
	/// <summary>
	///  Prompts the player that the credits are not enough for the maximum bet.
	/// </summary>
	public bool ShowNotCreditsMaxBetPrompt()
	{
		if(this.notCreditsMaxBetPrompt != null)
		{
			if(this.notCreditsMaxBetPromptAppeared == false && App.Player.credits < slotsEngine.machine.PlayPriceForBetLevel(Economy.getBet(Economy.getBetCount()-1)))
			{
				notCreditsMaxBetPromptAppeared = true;
				NGUITools.SetActive(notCreditsMaxBetPrompt, true);
				return true;
			}
			else if(notCreditsMaxBetPrompt.activeSelf == true)
			{
				NGUITools.SetActive(notCreditsMaxBetPrompt, false);
			}
		}
		
		return false;
	}
	
	public void OnPlayerCreditsCountingUp()
	{
	}

	public void ToggleDoubleUpButton(bool show)
	{
		if (!FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.DOUBLE_UP, 1, true))
		{
			return;
		}
		
		// Toggle double up button
		if (doubleUpButton != null)
		{
			if (show)
			{
				RandomSet chanceOfPlaying = new RandomSet();
				chanceOfPlaying.add(0, 2);
				chanceOfPlaying.add(1, 8);

				if (chanceOfPlaying.roll(false) == 1 && !MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceDoubleUp)
				{
					return;
				}

				NGUITools.SetActiveSelf(doubleUpButton, show);
				DoubleUpManager.timesOfferedDoubleUp++;
			}
			else
			{
				NGUITools.SetActiveSelf(doubleUpButton, show);
			}
		}
	}
	
	private void OnServerSync (Notification notification)
	{
	}
	
	/// <summary>
	/// Checks for unexpected setup issues, particularly in the MySlotsPortal scene.
	/// </summary>
	private void CheckGameUISetup()
	{
		GameObject[] statViews = GameObject.FindGameObjectsWithTag("PlayerCreditsStatView");
		if (statViews.Length == 0)
		{
		}
		if (statViews.Length > 1)
		{
		}		

		GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
		switch (cameras.Length)
		{
		case 0:
			D.LogClientError("NA", "default", this, "No camera tagged 'MainCamera' in scene? There should be at least one.");
			break;
		case 1:
			break;
		default:
			D.LogClientError("NA", "default", this, cameras.Length , " GameObjects tagged 'MainCamera'. There should only be one in the scene.");
			for (int i = 0; i < cameras.Length; ++i)
			{
				D.LogClientError("NA", "default", this, "'MainCamera' #", (i + 1), ": ", NGUITools.GetHierarchy(cameras[i].gameObject));
			}
			break;
		}

		if (LevelManager.Instance == null)
		{
			D.LogClientError("NA", "default", this, "No level manager");
		}
	}
	
	// turns the gift indicator on/off
	public void ToggleGiftIndicator( bool b )
	{
		if(MonoSingleton<SecretGiftIndicator>.Instance)
		{
			NGUITools.SetActive(MonoSingleton<SecretGiftIndicator>.Instance.gameObject,b);
		}
	}
		
	void CancelAutoSpinButton ()
	{
		if (ButtonAutoSpin.Instance)
		{
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
	}
}
