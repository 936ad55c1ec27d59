/*
 * The engine and machines call into this singleton: ShowFreeSpinWindow opens the announcement,
 * StartFreeSpins presses spin once the engine allows it, and EndFreeSpin holds an engine overlay
 * until the results window closes. Timers run through Unity's Invoke by method name, each
 * cancelled before it is re-armed, so a repeat call restarts the delay rather than doubling it. At
 * Start, screens found in FreeSpinUIElement groups replace the ones set in the inspector.
 */
using UnityEngine;

// The free spins' screens: the window that announces them and starts them (on a tap or after autoStartTime), the
// counters while they play, the machines' own choice screens, and the results window when the last one ends.
public class FreeSpinUI : MonoSingleton<FreeSpinUI>
{
	/// <summary>
	/// Times in seconds: the announcement auto-starts after autoStartTime, results close after
	/// resultsShowTime, the birthday choice closes after birthdayChoiceTime and the gained-spins
	/// label hides after spinsGainedShowTime; starsResetDelay is passed to the star bar when it
	/// resets.
	/// </summary>
	public float autoStartTime = 3f;
	public float resultsShowTime = 4f;
	public float birthdayChoiceTime = 3f;
	public float spinsGainedShowTime = 2f;
	public float starsResetDelay = 1f;

	/// <summary>
	/// AddOverlay and RemoveOverlay must use this same name for the engine to stop waiting.
	/// </summary>
	const string RESULTS_OVERLAY = "FreeSpinUI.results";

	public GameObject freeSpinWindow;
	public UILabel freeSpinCountLabel;
	public GameObject resultsWindow;
	public UILabel resultsTotalLabel;
	public UILabel spinsGainedLabel;
	public GameObject spin2xLabel;
	public GameObject spin3xLabel;
	public GameObject birthdayPartyChoice;

	public FreeSpinStatusBar freeSpinStatusBar;
	public AtlantisCityStarsBonus atlantisCityStarsBonus;
	public FreeSpinsThunderBuffalo freeSpinsThunderBuffalo;
	public IceDiamondFreeSpinEffect iceDiamondFreeSpinEffect;
	public UIBattleArena battleArena;

	public bool isChoosingPrize { get; private set; }

	public bool hasPrizeSelection
	{
		// True whenever an arena screen was assigned or found, whether or not it is showing.
		get { return battleArena != null; }
	}

	private SlotsEngine Engine
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance; }
	}

	private void Start()
	{
		// With several groups, each screen type ends up taken from the last group found that has
		// one.
		foreach (FreeSpinUIElement group in FindObjectsOfType<FreeSpinUIElement>())
		{
			TakeMachineScreens(group);
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		UIEventListener.Get(freeSpinWindow).onClick += OnFreeSpinWindow;
		UIEventListener.Get(resultsWindow).onClick += OnResultsWindow;
		UIEventListener.Get(birthdayPartyChoice).onClick += OnBirthdayPartyChoice;
		NGUITools.SetActive(freeSpinWindow, false);
		NGUITools.SetActive(resultsWindow, false);
		NGUITools.SetActive(birthdayPartyChoice, false);
		NGUITools.SetActive(spinsGainedLabel.gameObject, false);
		if (!freeSpinsThunderBuffalo && Engine.machine is ThunderBuffaloSlotMachine)
		{
			// FindObjectsOfTypeAll also finds inactive objects; indexing the first one needs at
			// least one to exist.
			freeSpinsThunderBuffalo = Resources.FindObjectsOfTypeAll<FreeSpinsThunderBuffalo>()[0];
		}
		// The status bar starts visible only when the machine already holds free spin tokens.
		ShowStatusBar(Engine.machine != null && Engine.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN) > 0);
		if (!iceDiamondFreeSpinEffect)
		{
			iceDiamondFreeSpinEffect = FindObjectOfType<IceDiamondFreeSpinEffect>();
		}
	}

	// The factory machines' free spins screen, up while their free spins play.
	private void ShowFactoryFreeSpins(bool show)
	{
		// Only the Blazing Factory machine looks the screen up; on other machines effect is null
		// and nothing is shown or hidden.
		BenHurFreeSpinEffect effect = Engine.machine is BlazingFactorySlotMachine ? FindObjectOfType<BenHurFreeSpinEffect>() : null;
		if (effect && show)
		{
			effect.ShowEffect();
		}
		else if (effect)
		{
			effect.HideEffect();
		}
	}

	// The spin's bonus stars light up in the machine's star bar; the factory's respin screen of its mode: up when a
	// spin earns respins (then their counter), down when they end.
	private void OnSpinEnded(Notification n)
	{
		ReelsOneSlotMachine reelsOne = Engine.machine as ReelsOneSlotMachine;
		BonusStarsBar bar = FindObjectOfType<BonusStarsBar>();
		if (reelsOne != null && bar != null)
		{
			bar.SetVisibleStars(reelsOne.accumulatedFreespinSymbols, 0f);
		}
		BlazingFactorySlotMachine factory = Engine.machine as BlazingFactorySlotMachine;
		// Array.Find takes the first factory effect that is not the BenHur screen, which
		// ShowFactoryFreeSpins handles on its own.
		BlazingFactoryFreeSpinEffect effect = factory == null ? null : System.Array.Find(FindObjectsOfType<BlazingFactoryFreeSpinEffect>(), e => !(e is BenHurFreeSpinEffect));
		if (effect == null)
		{
			return;
		}
		// When the next token is not a respin, no respins are queued, so the screen comes down.
		if (factory.NextToken() != SlotMachine.SpinType.RESPIN)
		{
			effect.HideEffect();
			return;
		}
		LightningRewindFreeSpinEffect lightning = effect as LightningRewindFreeSpinEffect;
		if (lightning)
		{
			// The lightning screen also shows how many respin tokens remain.
			lightning.ShowEffect(factory.GetTokenCount(SlotMachine.SpinType.RESPIN));
		}
		else
		{
			effect.ShowEffect();
		}
		// When the respins were just earned by a non-respin spin, the screen shows but its
		// animation group is turned off.
		if (factory.spinType != SlotMachine.SpinType.RESPIN)
		{
			effect.DisableAnimGroup();
		}
	}

	// The playing machine's own screens stand in a group that FreeSpinUIElement keeps active on that machine only.
	private void TakeMachineScreens(FreeSpinUIElement group)
	{
		AtlantisCityStarsBonus starsBonus = group.GetComponentInChildren<AtlantisCityStarsBonus>(true);
		BPartyBonusScreen choice = group.GetComponentInChildren<BPartyBonusScreen>(true);
		FreeSpinStatusBar statusBar = group.GetComponentInChildren<FreeSpinStatusBar>(true);
		UIBattleArena arena = group.GetComponentInChildren<UIBattleArena>(true);
		if (starsBonus != null)
		{
			atlantisCityStarsBonus = starsBonus;
		}
		if (choice != null)
		{
			birthdayPartyChoice = choice.gameObject;
		}
		if (statusBar != null)
		{
			freeSpinStatusBar = statusBar;
		}
		if (arena != null)
		{
			battleArena = arena;
		}
	}

	public void ShowFreeSpinWindow()
	{
		SlotMachine machine = Engine.machine;
		// During free spins no new announcement is shown; retriggered spins only flash the gained
		// label and refresh the counter.
		if (machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			freeSpinReachedBonusStar(machine.freespinsGained);
			return;
		}

		freeSpinCountLabel.text = machine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();
		NGUITools.SetActive(freeSpinWindow, true);
		if (atlantisCityStarsBonus)
		{
			atlantisCityStarsBonus.Show();
		}
		else if (freeSpinsThunderBuffalo)
		{
			freeSpinsThunderBuffalo.Show();
		}
		else
		{
			ShowStatusBar(true);
		}
		ShowFactoryFreeSpins(true);
		if (GameControlUI.Instance != null)
		{
			GameControlUI.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.BetControls);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinsStart");

		// Cancelling first means a second call restarts the autoStartTime delay instead of
		// starting the spins twice.
		CancelInvoke("StartFreeSpins");
		Invoke("StartFreeSpins", autoStartTime);
	}

	private void OnFreeSpinWindow(GameObject window)
	{
		StartFreeSpins();
	}

	// The first free spin starts once the engine is idle again; the engine then plays the rest as respins.
	private void StartFreeSpins()
	{
		CancelInvoke("StartFreeSpins");
		NGUITools.SetActive(freeSpinWindow, false);
		// A tap or timer after the free spins have begun, or once the next token is no longer a
		// free spin, only hides the window.
		if (Engine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
		{
			return;
		}
		// Retries every 0.1 s until the engine is idle or only autospinning, so the press is not
		// lost while reels still run.
		if (!Engine.IsIdle() && !Engine.HasOnlyState(SlotsEngine.State.AUTOSPIN))
		{
			Invoke("StartFreeSpins", 0.1f);
			return;
		}
		Engine.PlayerPressSpinButton();
	}

	private void ShowStatusBar(bool show)
	{
		if (freeSpinStatusBar)
		{
			NGUITools.SetActive(freeSpinStatusBar.gameObject, show);
			// The counters refresh even when the bar is being hidden.
			UpdateFreeSpinsText();
		}
	}

	public void UpdateFreeSpinsRemaining()
	{
		int spinsLeft = Engine.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
		if (freeSpinStatusBar)
		{
			freeSpinStatusBar.spinsRemainingLabel.text = spinsLeft.ToString();
		}
		if (atlantisCityStarsBonus)
		{
			atlantisCityStarsBonus.SetSpinsRemainingLabel(spinsLeft);
		}
	}

	public void UpdateFreeSpinsText()
	{
		UpdateFreeSpinsRemaining();
		if (freeSpinStatusBar)
		{
			freeSpinStatusBar.totalWonLabel.text = Engine.machine.totalFreespinPayout.ToString(Game.numberFormatInt);
		}
	}

	public void freeSpinReachedBonusStar(int spinsGained)
	{
		// Gaining 5 spins shows "+5"; another gain before the label hides restarts its timer.
		spinsGainedLabel.text = "+" + spinsGained;
		NGUITools.SetActive(spinsGainedLabel.gameObject, true);
		CancelInvoke("HideSpinsGained");
		Invoke("HideSpinsGained", spinsGainedShowTime);
		UpdateFreeSpinsRemaining();
	}

	private void HideSpinsGained()
	{
		NGUITools.SetActive(spinsGainedLabel.gameObject, false);
	}

	// Once the stars have triggered free spins, the bar starts over.
	public void RefreshStarsInBar()
	{
		BonusStarsBar bar = FindObjectOfType<BonusStarsBar>();
		// The bar resets only when the machine reports the free spin feature triggered, so calls
		// after other spins leave the stars lit.
		if (bar != null && Engine.machine.freespinFeatureTriggered)
		{
			bar.SetVisibleStars(0, starsResetDelay);
		}
	}

	public void ShowBirthdayPartyChoice()
	{
		NGUITools.SetActive(birthdayPartyChoice, true);
		CancelInvoke("HideBirthdayPartyChoice");
		Invoke("HideBirthdayPartyChoice", birthdayChoiceTime);
	}

	private void OnBirthdayPartyChoice(GameObject choice)
	{
		HideBirthdayPartyChoice();
	}

	private void HideBirthdayPartyChoice()
	{
		CancelInvoke("HideBirthdayPartyChoice");
		BPartyBonusScreen choice = birthdayPartyChoice.GetComponent<BPartyBonusScreen>();
		BirthdaySlotMachine birthday = Engine.machine as BirthdaySlotMachine;
		// The choice is applied only while the screen is still active, so a tap followed by the
		// timer applies it once; ChooseFeatureSet receives currentSelection minus one.
		if (choice != null && birthday != null && birthdayPartyChoice.activeSelf)
		{
			birthday.ChooseFeatureSet(choice.currentSelection - 1);
		}
		NGUITools.SetActive(birthdayPartyChoice, false);
	}

	public void ShowChoosePrize()
	{
		if (battleArena == null)
		{
			return;
		}
		// isChoosingPrize stays true until SubmitBattleArena is called.
		isChoosingPrize = true;
		NGUITools.SetActive(battleArena.gameObject, true);
	}

	public void SubmitBattleArena()
	{
		isChoosingPrize = false;
		UpdateFreeSpinsText();
	}

	public void Spin2xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin2xLabel, active);
	}

	public void Spin3xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin3xLabel, active);
	}

	// The results come before the next paid spin: the engine waits for this overlay as for the reels' own. Atlantis and
	// Thunder Buffalo count their bonus in first and ask for the results themselves.
	public void EndFreeSpin()
	{
		// The overlay is added before the check, so the engine keeps waiting through those bonuses
		// until a SpinResults call leads to CloseResults.
		Engine.AddOverlay(RESULTS_OVERLAY);
		if ((atlantisCityStarsBonus && atlantisCityStarsBonus.gameObject.activeInHierarchy)
			|| (freeSpinsThunderBuffalo && freeSpinsThunderBuffalo.gameObject.activeInHierarchy))
		{
			return;
		}
		SpinResults();
	}

	public void SpinResults(float delay = 1f)
	{
		CancelInvoke("ShowResults");
		// Calling again before the delay ends restarts it, so the results show once.
		Invoke("ShowResults", delay);
	}

	private void ShowResults()
	{
		resultsTotalLabel.text = Engine.machine.totalFreespinPayout.ToString(Game.numberFormatInt);
		NGUITools.SetActive(resultsWindow, true);
		CancelInvoke("CloseResults");
		// Results close on a tap or after resultsShowTime, whichever comes first; CloseResults
		// cancels the pending timer so it does not run twice.
		Invoke("CloseResults", resultsShowTime);
	}

	private void OnResultsWindow(GameObject window)
	{
		CloseResults();
	}

	private void CloseResults()
	{
		CancelInvoke("CloseResults");
		NGUITools.SetActive(resultsWindow, false);
		// Removing the overlay lets the engine move on to the next spin; the bet controls return
		// and the two notifications tell listeners the feature is over.
		Engine.RemoveOverlay(RESULTS_OVERLAY);
		ShowStatusBar(false);
		ShowFactoryFreeSpins(false);
		if (GameControlUI.Instance != null)
		{
			GameControlUI.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.BetControls);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinsEnd");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinUI");
	}
}
