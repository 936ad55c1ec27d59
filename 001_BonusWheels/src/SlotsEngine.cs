/*
 * Runs a slot machine's play loop as a persistent singleton. A spin starts in Spin, or in
 * EventSpin while a game event is active: it pays for a machine token when none is queued, marks
 * SPINNING and has the machine spin. ReelsStopped and then PostspinFinished run the payout,
 * bookkeeping and tracking, and schedule the next spin with a timed Invoke when the AUTOSPIN or
 * RESPIN flag is set. A bitwise State field gates the spin entry points, so a spin starts only
 * while no flag other than AUTOSPIN or RESPIN is set. The static bet selection, a per-machine
 * saved token in PlayerPrefs and the session counters carry over when SetMachine swaps machines.
 * Further systems live alongside: ruby XP, keys, a progressive jackpot, a double-up amount, a
 * raceway race, super combo counters, ads and game-event currencies.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using UnityEngine;
using Com.Scheduler;




/// <summary>
/// ExecuteInEditMode makes Unity run Awake and Start in the editor as well as in play mode; Awake
/// also keeps the object across scene loads.
/// </summary>
[ExecuteInEditMode]
public class SlotsEngine : MonoSingletonSelfGenerating<SlotsEngine>
{


    /// <summary>
    /// Flags are distinct powers of two and combine in the state field with bitwise OR. IDLE is
    /// zero, so it can only be tested by equality in IsIdle; HasState(IDLE) is always false.
    /// </summary>
    public enum State
    {
        IDLE = 0,
        WINDUP = 1,
        SPINNING = 2,
        OVERLAY = 4,
        MINIGAME = 8,
        REDEEMING = 16,
        RESPIN = 32,
        AUTOSPIN = 64,
        MINIGAME_PAYOUT_FROM_HITS = 128
    }

	/// <summary>
	/// Square a racer must reach to finish. racewayProgress compares both positions against it, and
	/// racewayPrint draws squares 0 through 24.
	/// </summary>
	public const int racewayTargetPos = 24;
    /// <summary>
    /// Written by SetState and ClearState and reset to IDLE on a machine switch. Spin, EventSpin
    /// and bet changes read it to refuse work while busy.
    /// </summary>
    State state = State.IDLE;
    /// <summary>
    /// When set, the next machine switch starts bonus spins through Game.InitBonusSpins instead of
    /// carrying over the old machine's bonus tokens, then the flag clears.
    /// </summary>
    public bool activateBonusSpinsOnNextMachine = false;




    // ===================
    // == Spin Process ==
    // ===================
    int currentSpin = 0;
    /// <summary>
    /// Static, so the bet selection outlives machine switches and is shared by every instance; init
    /// turns its starting zero into 1.
    /// </summary>
    static decimal _betLevelSelection = 0;

    public bool betWrapping;      // Used for iterating bet levels. If true, incrementing bet level at max will loop to the first bet level.



    public decimal machinePrice;

    /// <summary>
    /// Credit balance captured at the very start of Spin, before any debit. It is reported later as
    /// balance_before_spin and used for normalized_bet.
    /// </summary>
    private decimal cachedCredits;



    public void SetState(State bit)
    {
        state |= bit;
    }

    public void ClearState(State bit)
    {
        state &= ~bit;
    }

    /// <summary>
    /// True when any bit of the argument is set, so HasState(AUTOSPIN | RESPIN) means either flag.
    /// </summary>
    public bool HasState(State bit)
    {
        return (state & bit) > 0;
    }

    public bool HasOnlyState(State bit)
    {
        // XOR is zero only when state equals the argument exactly. With state AUTOSPIN | SPINNING,
        // HasOnlyState(AUTOSPIN) is false.
        return (state ^ bit) == 0;
    }

    public bool IsIdle()
    {
        return state == State.IDLE;
    }


    /// <summary>
    /// Names of overlays currently shown; the same name may appear more than once. The OVERLAY flag
    /// is set whenever a name is added and cleared when the list empties.
    /// </summary>
    private List<string> overlays = new List<string>();
    public int GetOverlayCount()
    {
        return overlays.Count;
    }

    public void AddOverlay(string name)
    {
        overlays.Add(name);
        SetState(State.OVERLAY);
    }

    /// <summary>
    /// A null name drops the oldest entry, and a given name removes its first occurrence. An absent
    /// name changes nothing, so the flag stays set.
    /// </summary>
    public void RemoveOverlay(string name = null)
    {
        if(overlays.Count == 0)
        {
            return;
        }

        if(name == null)
        {
            overlays.RemoveAt(0);
        }
        else
        {
            overlays.Remove(name);
        }

        if(overlays.Count <= 0)
        {
            ClearState(State.OVERLAY);
        }
    }

    public void ClearOverlays()
    {
        overlays.Clear();
        ClearState(State.OVERLAY);
    }

    /// <summary>
    /// Indexes at or past the count return an empty string instead of throwing.
    /// </summary>
    public string GetOverlayName(int index)
    {
        if(index < overlays.Count)
        {
            return overlays[index];
        }

        return string.Empty;
    }

    // ===================
    // == Machine Types ==
    // ===================


    public SlotMachine machine { get; private set; }
    public BlazingFactorySlotMachine factory { get; private set; }
    /// <summary>
    /// CancelInvoke first drops every pending timed call on this component, including chained Spin
    /// or EventSpin calls and raceway timers, so none of them fires against the old machine. The
    /// switch itself runs over several frames.
    /// </summary>
    public void SetMachine(SlotMachine.MachineType mt, BlazingFactorySlotMachine.FactoryMode fm, decimal price = 1)
    {
        CancelInvoke();
        StartCoroutine(SetMachineCoroutine(mt, fm, price));
    }


    /// <summary>
    /// Replaces the machine and carries state across: bonus tokens (or a pending bonus-spin start),
    /// the stored paid token and the static bet selection. The yields spread the steps over frames.
    /// The new machine exists before the first yield, so callers see a non-null machine as soon as
    /// StartCoroutine returns.
    /// </summary>
    private IEnumerator SetMachineCoroutine(SlotMachine.MachineType mt, BlazingFactorySlotMachine.FactoryMode fm, decimal price = 1)
    {
        //preserve bonus tokens and token bet level to apply to new machine
        betSelectionLocked = false;

        // These defaults apply when there is no previous machine. Otherwise the old machine's
        // bonus token count and next token bet level are read before it is replaced.
        int bonusTokens = 0;
        decimal betLevel = 1;
        if(machine != null)
        {
            bonusTokens = machine.GetTokenCount(SlotMachine.SpinType.BONUS);
            betLevel = machine.NextTokenBetLevel();
        }


        machine = SlotMachine.CreateMachine(mt);
        if(mt == SlotMachine.MachineType.BlazingFactory)
        {
            factory = (BlazingFactorySlotMachine)machine;
            factory.SetFactoryMode(fm);
        }

        yield return null;


        machinePrice = price;
        Economy.recalcPercentageBets(); // we need to recalc the percentage bets after the machine has changed to use the correct bet multiplier

        yield return null;


        // The bet is chosen from the recalculated bet table. The state is then forced to IDLE,
        // which discards any flags left from the old machine, AUTOSPIN included.
        SetBetLevelFromMode();
        state = State.IDLE;


        // preserve bonus spins to new machine
        if(activateBonusSpinsOnNextMachine)
        {
            yield return null;

            // Flagged bonus spins take priority; in this case the old machine's bonus tokens are
            // not reinserted.
            Game.InitBonusSpins();
            activateBonusSpinsOnNextMachine = false;
        }

        // preserve bonus tokens and token bet level to new machine
        else if(bonusTokens > 0)
        {
            yield return null;

            // The carried bonus tokens keep the bet level the old machine would have used for its
            // next token, not the current selection.
            machine.InsertToken(SlotMachine.SpinType.BONUS, betLevel, bonusTokens);
        }

        //preserve spin tokens to new machine
        if(!Game.tournamentMode)
        {
            yield return null;

            // Outside tournaments, a paid token saved for this machine type is restored and its
            // saved bet and line levels are reapplied.
            InitTokenStorageSystem();
        }

        // Clearing the overlays also clears the OVERLAY flag, so it cannot block the first spin on
        // the new machine.
        ClearOverlays();

        yield return null;

        Game.FastFortune.init();

        SetUpJackpotPayouts();


        // Session loss totals cover only spins on the current machine.
        totalMachineSessionLosses = 0;
        totalMachineSessionLossesBeforeRecoup = 0;
    }

    /// <summary>
    /// Clears AUTOSPIN and cancels every pending Invoke on this component. This stops a scheduled
    /// chained Spin or EventSpin, and also the raceway timers.
    /// </summary>
    public void CancelAutoAndPending()
    {
        ClearState(State.AUTOSPIN);
        CancelInvoke();
    }





    // =========================
    // == Bet Level Selection ==
    // =========================
    public static decimal betLevelSelection
    {
        get{ return _betLevelSelection; }
        private set{ _betLevelSelection = value; }
    }
    public int betLevelIndex { get; private set; }
    /// <summary>
    /// While true, SetBetLevel does nothing and SetHighestAffordableBet returns false. init and
    /// each machine switch clear it.
    /// </summary>
    public bool betSelectionLocked { get; private set; }
    /// <summary>
    /// Play price of the current spin. It is zeroed at Spin start, set in RunOnSpinMiscellany, and
    /// added to the session losses when the spin pays nothing.
    /// </summary>
    public decimal creditsSpentThisSpin { get; private set; }

    /// <summary>
    /// Sum of creditsSpentThisSpin over zero-payout spins since the last machine switch.
    /// </summary>
    public decimal totalMachineSessionLosses { get; private set; }
    public decimal totalMachineSessionLossesBeforeRecoup { get; set; }






    // =====================================
    // == Init Autospin and Save Throttle ==
    // =====================================
    int saveThrottle = 20;
    private ButtonAutoSpin _spinButton;
	/// <summary>
	/// Fetched lazily from ButtonAutoSpin.Instance, and fetched again while the cached reference is
	/// null.
	/// </summary>
	private ButtonAutoSpin spinButton
	{
		get
		{
			if(_spinButton == null)
			{
				_spinButton = ButtonAutoSpin.Instance;
			}

			return _spinButton;
		}
	}

	/// <summary>
	/// Whether AUTOSPIN was set when the current spin started; it is reported as auto_spin in the
	/// spin-complete tracking.
	/// </summary>
	bool isAutoSpinning;

    void Start()
    {
        InitSaveThrottle();
    }

    /// <summary>
    /// Reads the save interval from the JSON stored under the gameplay PlayerPrefs key. A missing
    /// key, JSON that is not an object, or a missing save entry keeps the default of 20 spins
    /// between full saves.
    /// </summary>
    private void InitSaveThrottle()
    {
        if(! PlayerPrefs.HasKey("gameplay"))
        {
            return;
        }

        Dictionary<string, object> settings = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("gameplay", "{}")) as Dictionary<string, object>;
        if(settings == null || ! settings.ContainsKey("save"))
        {
            return;
        }

        // NumberStyles.Any accepts forms such as a leading sign or thousands separators; text that
        // is not a number makes int.Parse throw.
        saveThrottle = int.Parse(settings["save"].ToString(), NumberStyles.Any);
    }






    // Awake==
    public void Awake()
    {
        // init runs first, so a machine and a nonzero bet selection exist before any other call
        // can reach the engine.
        init();

        DontDestroyOnLoad(gameObject);
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
    }

    /// <summary>
    /// Handler for the OnPurchaseCompleted notification registered in Awake.
    /// </summary>
    private void OnPurchaseCompleted()
    {
        SlotsRNGGod.luckyDayPurchaseMade();
    }



    // === Creating Instance and Init at App Run ===
    public void init()
    {
        // The bet selection is unlocked on every call. The default machine is created only when
        // none exists, so repeated calls keep the current machine.
        betSelectionLocked = false;

        if(machine == null)
        {
            SetMachine(SlotMachine.MachineType.ReelsOne, BlazingFactorySlotMachine.FactoryMode.IceDiamonds, 1);
        }

        // Zero is the static's initial value, so only the first init sets the selection to 1;
        // later calls leave a chosen bet alone.
        if(betLevelSelection == 0)
        {
            betLevelSelection = 1;
        }
    }


    /// <summary>
    /// Inserts bonus tokens directly; a betLevel of 0 is passed to the machine unchanged.
    /// </summary>
    public void ActivateBonusSpins(int count = 5, decimal betLevel = 0)
    {
        machine.InsertToken(SlotMachine.SpinType.BONUS, betLevel, count);
    }





    // ======================================
    // == Player Input Handling for Spin! ==
    // ======================================
    public void PlayerPressSpinButton()
    {
        // A press starts a spin only when fully idle or when AUTOSPIN is the only flag. Taps
        // during a spin, overlay, minigame or redemption are ignored.
        if(!IsIdle() && !HasOnlyState(State.AUTOSPIN))
        {
            return;
        }

        Spin();
    }



    /// <summary>
    /// Turning autospin off clears AUTOSPIN and cancels any scheduled next spin. Turning it on
    /// starts a spin at once, through EventSpin when a game event is active.
    /// </summary>
    public void PlayerToggleAutospinButton(bool on = true)
    {
        if(!on)
        {
            CancelAutoAndPending();
            return;
        }

        SetState(State.AUTOSPIN);
        if (currentGameEvent == null)
        {
            Spin();
        }
        else
        {
            EventSpin();
        }
    }







    // =================================
    // == Main Event Loop: Slots Spin ==
    // =================================
    void Spin()
    {
        // A spin runs in this order: snapshot credits, check flags, pay for a token if none is
        // queued, mark SPINNING, run per-spin bookkeeping, spin the machine, let the ruby, jackpot
        // and debug systems alter the result, then announce the start. currentSpin counts every
        // call, including ones that return early, and sets the save and flush intervals in
        // PayForToken.
        SaveSnapshot();
        currentSpin++;

        // wait for all overlays before taking a turn
        if(HasState(State.OVERLAY) && HasState((SlotsEngine.State.AUTOSPIN | SlotsEngine.State.RESPIN)))
        {
            // While an overlay is up during an autospin or respin chain, a retry is queued 0.1
            // seconds later. The flag check below then returns because OVERLAY is set, so the
            // chain keeps polling until the overlays close.
            Invoke("Spin", 0.1f);
        }

        if((state & ~(State.AUTOSPIN | State.RESPIN)) > 0)    // & ~ in order to remove AUTOSPIN and RESPIN State bits
        {     // mask any state other than autospin and respin
            return;
        }

        // Reset here so that a spin which exits below for lack of a token leaves no stale amount.
        creditsSpentThisSpin = 0;
        debugStartBalance = App.Player.credits.ToString(Game.numberFormatInt);
        debugSpinCost = "";

        // attempt to pay for spin
        if(machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            // Charging happens only when nothing is queued. Free spin, bonus, respin, tournament
            // and restored tokens are therefore played without a new debit.
            PayForToken();
        }

        // exit if no spin could be made
        if(machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            // No token is queued even after a payment attempt, for example when credits cannot
            // cover any bet. With autospin on, listeners are told to cancel it.
            if(HasState(State.AUTOSPIN))
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
            }
            return;
        }


        // start animations and extract results from scheduler
        SetState(State.SPINNING);
        // Bookkeeping runs before the machine spins, so machine.NextToken() inside it still names
        // the token this spin is about to use.
        RunOnSpinMiscellany();

        machine.RunMachineReelsSpinning();


        // debug stuff for spin info
        debugBetLevel = (machine.spinBetLevel * machine.betBaseMult).ToString(Game.numberFormatInt);
        if(machine.spinType != SlotMachine.SpinType.NORMAL)
        {
            debugSpinCost = "FREE (" + machine.spinType.ToString() + ")";
        }


        // modify results for additional game features
        RunRubySystem();
        // The feature systems change the outcome after the reels have produced it and before
        // SpinStarted is posted.
        RunJackpotSystem();
        SetDebugOverrides();

        // announce started spin and wait for result
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
    }


    private void SaveSnapshot()
    {
        cachedCredits = App.Player.credits;
    }

    /// <summary>
    /// Cleared once a spin is seen from a player who is not new, or after the first-time event is
    /// sent. The event is therefore sent at most once for this engine instance.
    /// </summary>
    private bool firstSpinEver = true;

    /// <summary>
    /// Per-spin accounting and tracking, run for every spin type including free ones. It covers
    /// play counts, spend, location and layout events, first-time tracking, the raceway, the
    /// average normalized bet and the RNG hooks.
    /// </summary>
    private void RunOnSpinMiscellany()
    {
        CurrencyMode.makeCreditBet(betLevelSelection);
        debugSpinCost = machine.currentPlayPrice.ToString(Game.numberFormatInt);
        creditsSpentThisSpin = machine.currentPlayPrice;

        SlotsGameSessionEventTracker.CreditsSpentOnSpin(creditsSpentThisSpin);

        App.Player.LifetimePlays++;
        SlotsGameSessionEventTracker.OnSpin(machine.NextToken() == SlotMachine.SpinType.NORMAL);


        if(machine.NextToken() == SlotMachine.SpinType.FREESPIN)
        {
            var trackDict = new Dictionary<string, object>();
            trackDict.Add("Amount", 1);
            App.Tracker.track(Events.LOCATION_FREE_SPIN + " " + LevelManager.CurrentLevel.levelName, trackDict);
        }

        if(machine.NextToken() == SlotMachine.SpinType.BONUS)
        {
            var trackDict = new Dictionary<string, object>();
            trackDict.Add("Amount", 1);
            App.Tracker.track(Events.LOCATION_BONUS_SPIN + " " + LevelManager.CurrentLevel.levelName, trackDict);
        }


        if(UISavedLayoutsManager.currentLayoutType == UISavedLayoutsManager.LayoutType.LandscapeLayout)
        {
            App.Tracker.track(Events.PLAY_LANDSCAPE, "Amount", 1);
        }
        else
        {
            App.Tracker.track(Events.PLAY_PORTRAIT, "Amount", 1);
        }

        try
        {
            // A player who is not new turns the flag off before the check, so only a new player's
            // first spin sends the first-time event.
            if(!App.Player.isNew)
            {
                firstSpinEver = false;
            }
            if(firstSpinEver)
            {
                var trackDict = new Dictionary<string, object>();
                trackDict.Add("First Time User", firstSpinEver.ToString().ToLower());
                App.Tracker.track(Events.GAME_INITIATED_FTUX, trackDict);
                firstSpinEver = false;
            }
        }
        catch(Exception ex)
        {
            D.LogClientError("Error while FTUX tracking in ReelsManager.Spin()");
            Debug.LogException(ex);
        }

        // When a race is running, the play price grows the raceway jackpot and the AI's next move
        // is started.
        racewaySlotSpinStarted(machine.currentPlayPrice);

        PlayerProperties props = App.Player.Properties;
        props.TotalSpins += 1;

        if(machine.NextToken() == SlotMachine.SpinType.NORMAL)
        {
            // Running average of the bet as a fraction of the balance before betting, over paid
            // spins. For a spin paid in PayForToken the credits are already debited, so adding the
            // price back restores that balance. Example: an average of 0.01 over 9 paid spins
            // gives 0.09; price 100 with 900 credits left gives 100/1000 = 0.1; the new average is
            // (0.09 + 0.1) / 10 = 0.019.
            decimal weightedAverageBeforeNewSpin = props.AverageNormalizedBet * props.PaidSpins;
            decimal forecastedNormal = machine.currentPlayPrice / (App.Player.credits + machine.currentPlayPrice);

            props.PaidSpins += 1;
            props.TotalSpent += machine.currentPlayPrice;
            props.AverageNormalizedBet = (weightedAverageBeforeNewSpin + forecastedNormal) / props.PaidSpins;
            Economy.BetPlaced(machine.currentPlayPrice);
        }

        isAutoSpinning = HasState(State.AUTOSPIN);

        SlotsRNGGod.longSessionSpinStart();
        SlotsRNGGod.SpinStart(machine.NextToken());
    }



    /// <summary>
    /// May add one XP feature symbol, only when rubies are enabled, on a normal spin played with
    /// every line active. debugForceRubies adds it without the roll.
    /// </summary>
    private void RunRubySystem()
    {
        if(Economy.rubySymbolsPerSpinPercent == 0 || machine.spinType != SlotMachine.SpinType.NORMAL || machine.lineLevelSelection < machine.numberOfLines)
        {
            return;
        }

        if(debugForceRubies)
        {
            machine.AddGameFeatureSymbol(SlotMachine.SYMBOL_XP);
            return;
        }

        // Rolls 0–99 against 0.12 × betBaseMult. With betBaseMult 50 the bound is 6, so rolls 0 to
        // 5 add the symbol.
        if(RandomSet.singleInRange(0, 99) < machine.betBaseMult * 0.12m)
        {
            machine.AddGameFeatureSymbol(SlotMachine.SYMBOL_XP);
        }
    }

    /// <summary>
    /// Turns the XP symbols the machine counted on this spin into player XP.
    /// </summary>
    private void CheckRubySystem()
    {
        if(machine.numRubySymbols > 0)
        {
            // At least 1 XP is awarded, and decimal rounding goes to the even number. 3 symbols ×
            // 0.5 = 1.5 rounds to 2, while 2 × 0.3 = 0.6 is raised to 1.
            var roundedXPAmount = Math.Round(Math.Max(machine.numRubySymbols * Economy.rubyPerSymbol, 1.0m));
            PlayerScore.Instance.AddExp(roundedXPAmount);
        }
    }

    /// <summary>
    /// Enables RunKeySystem; a keyLevelRequirement of zero also keeps it off.
    /// </summary>
    public bool hasKeys;
    private int keyLevelRequirement;

    /// <summary>
    /// After a normal spin, may give the player one key once their level meets the requirement. The
    /// chance grows with the bet, up to a cap.
    /// </summary>
    private void RunKeySystem()
    {
        if(!hasKeys || machine.spinType != SlotMachine.SpinType.NORMAL)
        {
            return;
        }

        if(keyLevelRequirement == 0)
        {
            return;
        }

        if(App.Player.level >= keyLevelRequirement)
        {
			// since high roller does not add level xp, use normal bet for key calc
			var isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");
			// High-roller bets are divided by 10 first. The result is then capped at xpNeeded ×
			// xpThrottle, so very large bets stop raising the chance.
			decimal throttledBet = Math.Min(machine.currentPlayPrice / (isHighRoller ? 10 : 1), Economy.xpNeeded * Economy.xpThrottle);

            // Unity's integer Random.Range returns 0–999, compared against a chance per thousand.
            // Example: bet 500 with xpNeeded 10000 and a cap of 5000, and keyDropRate 2, gives 500
            // × 2 × 1000 / 10000 = 100, so 100 of 1000 rolls award a key.
            if((decimal)UnityEngine.Random.Range(0, 1000) < (throttledBet * (decimal)Economy.keyDropRate) * 1000 / Economy.xpNeeded)
            {
                App.Player.Properties.keys ++;
            }
        }
    }




    // ===========================
    // == Pay for Spin - Tokens ==
    // ===========================
    private bool PayForToken()
    {
        // Tournament play costs no credits: the token count is topped up to Game.tournamentSpins.
        // With 10 allowed and 3 queued, 7 are inserted.
        if(Game.tournamentMode)
        {
            machine.InsertToken(SlotMachine.SpinType.TOURNAMENT, machine.currentPlayPrice, Game.tournamentSpins - machine.GetTokenCount(SlotMachine.SpinType.TOURNAMENT));
            return true;
        }

        // When the current bet is unaffordable, SetHighestAffordableBet(true) tries to lower it,
        // even during autospin. Only if no bet fits does the player get the out-of-credits notice
        // when idle; otherwise autospin is cancelled.
        if (machine.currentPlayPrice > App.Player.credits && !SetHighestAffordableBet(true))
        {
            if(IsIdle())
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "ShowOutOfCredits");
            }
            else
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
            }
            CancelAutoAndPending();
            return false;
        }

        // debit credits and award XP
        PlayerScore.Instance.RemoveCredits(machine.currentPlayPrice);
        // The token carries the static bet selection. StoreToken saves it, so a spin interrupted
        // before payout can be restored at the next machine setup without a second charge.
        machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection);
        StoreToken();

        // Each paid spin adds its price to the vault prize through a notification.
        NotificationCenter.DefaultCenter.PostNotification(this, "IncreaseVaultPrize", new Hashtable { {"amount", machine.currentPlayPrice}, {"isSpin", true} });
        // A full save runs on every saveThrottle-th call of Spin and a soft save otherwise. With
        // the default of 20, spins 20, 40 and 60 trigger SaveState.
        if(currentSpin % saveThrottle == 0)
        {
            App.Player.SaveState();
            currentSpin = Math.Min(int.MaxValue, currentSpin);
        }
        else
        {
            App.Player.SoftSave();
        }

        // Request data flush
        if (currentSpin % 20 == 0)
        {
            // A server data flush is requested every 20 spins, whatever saveThrottle is.
            DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
        }

        Dictionary<string, object> trackDict = new Dictionary<string, object>();
        trackDict.Add("Amount", machine.currentPlayPrice.ToString());
        App.Tracker.track(Events.SPIN_SPEND + " " + LevelManager.CurrentLevel.levelName, trackDict);

        Dictionary<string, object> trackDict2 = new Dictionary<string, object>();
        trackDict2.Add("Amount", 1);
        App.Tracker.track(Events.LOCATION_SPIN + " " + LevelManager.CurrentLevel.levelName, trackDict2);

		// Award Player Xp
		decimal roundedXpToAward = machine.currentPlayPrice;
        // XP equals the price, or round(price × rubyEarnMult) when rubies are on, then a tenth of
        // that for high rollers. Example: price 1000 with multiplier 1.5 gives 1500 XP, or 150 for
        // a high roller. onMachineLeveling repeats this calculation, so the two must change
        // together.
        if (Economy.rubySymbolsPerSpinPercent > 0)
        {
            roundedXpToAward = Math.Round(machine.currentPlayPrice * Economy.rubyEarnMult);
        }

		// High roller bets are normalized for xp
		bool isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");
		if (isHighRoller)
		{
			roundedXpToAward /= 10;
		}

		PlayerScore.Instance.AddExp(roundedXpToAward);
        // The same XP goes to machine leveling when an instance comes back from the lookup.
        // onMachineLeveling is passed along as a callback and awards the same amount. The int cast
        // is clamped at int.MaxValue first.
        MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
        if(machineLeveling)
        {
            machineLeveling.addMachineXP(Game.levelName, (int)Math.Min(roundedXpToAward, int.MaxValue));
        }

        return true;
    }

    /// <summary>
    /// Callback form of the machine XP award. It recomputes the amount from the machine's play
    /// price at the time it runs rather than receiving it.
    /// </summary>
    private void onMachineLeveling(Component comp)
    {
        MachineLeveling machineLeveling = comp as MachineLeveling;
        decimal roundedXPAmount = machine.currentPlayPrice;
        if (Economy.rubySymbolsPerSpinPercent > 0)
        {
            roundedXPAmount = Math.Round(machine.currentPlayPrice * Economy.rubyEarnMult);
        }
        bool isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");
        if (isHighRoller)
        {
            roundedXPAmount /= 10;
        }
        if(machineLeveling)
        {
            machineLeveling.addMachineXP(Game.levelName, (int)Math.Min(roundedXPAmount, int.MaxValue));
        }
    }




    // ==========================================
    // == Save/Load Spin Tokens in Progression ==
    // ==========================================
    private string prefnameBetLevel;
    private string prefnameLineLevel;

    /// <summary>
    /// Keys are per machine type: a type named X uses X_betLevel and X_lineLevel. When both hold
    /// values, the paid token left from an unfinished spin is reinserted with its saved bet and
    /// line levels. Empty strings mean no token is pending.
    /// </summary>
    private void InitTokenStorageSystem()
    {
        prefnameBetLevel = machine.type.ToString() + "_betLevel";
        prefnameLineLevel = machine.type.ToString() + "_lineLevel";

        string betLevel = PlayerPrefs.GetString(prefnameBetLevel, string.Empty);
        string lineLevel = PlayerPrefs.GetString(prefnameLineLevel, string.Empty);

        if (betLevel == string.Empty || lineLevel == string.Empty)
        {
            return;
        }

        // The static selection is assigned directly. SetBetLevel runs without autoadjust, so it
        // does nothing while locked or when the state is not IDLE.
        machine.SetLineLevel(int.Parse(lineLevel));
        betLevelSelection = decimal.Parse(betLevel); ;
        SetBetLevel(betLevelSelection, false);
        machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection);
    }





    // Cache a spin token's worth of player selections, so the stored token represents the player's selected bet and line levels.
    private void StoreToken()
    {
        // Written after each paid token, using the same culture-default decimal text that
        // InitTokenStorageSystem parses back.
        PlayerPrefs.SetString(prefnameBetLevel, betLevelSelection.ToString());
        PlayerPrefs.SetString(prefnameLineLevel, machine.lineLevelSelection.ToString());
    }



    /// <summary>
    /// Clears the pending-token record after a normal spin's payout. Empty strings are what
    /// InitTokenStorageSystem treats as nothing saved.
    /// </summary>
    private void RemoveStoredToken()
    {
        PlayerPrefs.SetString(prefnameBetLevel, string.Empty);
        PlayerPrefs.SetString(prefnameLineLevel, string.Empty);
    }





    // ==============
    // == Updates ==
    // ==============
    private void SetDebugOverrides()
    {
        // Developer flags change the spun result before SpinStarted is posted.
        if(debugForceMinigame)
        {
            machine.AddMinigameScatter();
        }
        if(debugForceFreespin)
        {
            machine.AddFreespinScatter();
        }
        if(debugForceScatter)
        {
            machine.AddScatter();
        }
        if(debugForceWildCount > 0)
        {
            machine.SetWildCount(debugForceWildCount);
        }

        // Lays the sorted symbol names over the grid row by row, leaving out xp when rubies are
        // off. Cells beyond the list alternate between the second and the first name. Example: on
        // a 5×3 grid with 12 names, cells 12 and 14 get index 1 and cell 13 gets index 0.
        if(debugShowAllSymbols)
        {
            int i = 0;
            List<string> sortedSymbols = new List<string>(MonoSingletonSelfGenerating< SlotsEngine >.Instance.machine.allSymbols);
            sortedSymbols.Sort();
            if(sortedSymbols.Contains("xp") && Economy.rubySymbolsPerSpinPercent == 0)
            {
                sortedSymbols.Remove("xp");
            }
            for(int y = 0; y < machine.numberOfRows; y ++)
            {
                for(int x = 0; x < machine.numberOfReels; x++)
                {
                    if(i < sortedSymbols.Count)
                    {
                        machine.SetSymbol(x, y, sortedSymbols[i]);
                    }
                    else
                    {
                        machine.SetSymbol(x, y, sortedSymbols[((i%2)==0?1:0)]);
                    }
                    i++;
                }
            }
        }

        // Tally is called only for the forced-feature flags; the show-all layout alone does not
        // call it.
        if(debugForceMinigame || debugForceFreespin || debugForceScatter || debugForceWildCount > 0)
        {
            machine.Tally();
        }
    }

    /// <summary>
    /// Lets the machine finish its reels-stopped step, then posts Postspin. PostspinFinished is the
    /// next step of the spin.
    /// </summary>
    public void ReelsStopped()
    {
        machine.RunMachineReelsStopped();
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
    }

    /// <summary>
    /// Settles a spin once: the SPINNING check stops a second call. REDEEMING is held while payout,
    /// tracking and end-of-spin systems run, and the next spin is chained when AUTOSPIN or RESPIN
    /// is set.
    /// </summary>
    public void PostspinFinished()
    {
        if(! HasState(State.SPINNING))
        {
            return;
        }
        SetState(State.REDEEMING);
        ClearState(State.SPINNING);

        // A reward video watched earlier multiplies this spin's payout. The flag and multiplier
        // then reset, so the boost applies to one spin only.
        if(increaseMultiplierByVideoReward)
        {
            machine.IncreaseMultiplier(videoRewardMultiplier);
            increaseMultiplierByVideoReward = false;
            videoRewardMultiplier = 1;
        }

        machine.RunMachinePayout();

        // Tournament winnings go to the tournament score instead of credits; big wins are not
        // credited here.
        if(machine.spinType == SlotMachine.SpinType.TOURNAMENT)
        {
            Game.tournamentPlayer.score += machine.finalCreditPayout;
            Game.playedTournamentSpin();
        }
        else if(machine.finalCreditPayout > 0 && ! machine.bigWin)
        {
            PlayerScore.Instance.AddCredits(machine.finalCreditPayout, 0.5f, false, ! GameControlUI.Instance.WaitForCoinsToUpdateStats);
        }

        debugTotalPayout = machine.finalCreditPayout.ToString(Game.numberFormatInt);
        debugEndBalance = App.Player.credits.ToString(Game.numberFormatInt);

        SlotsGameSessionEventTracker.CreditsGainedFromSpin(machine.finalCreditPayout);

        // Feeds a tournament round for normal spins, bonus spins and paid respins. Respins on the
        // Werewolf, Werewolf2 and Pits types are skipped, and only normal spins pass a cost.
        if (BYOCTournamentManager.Instance != null)
        {
            if(machine.spinType == SlotMachine.SpinType.NORMAL ||
                machine.spinType == SlotMachine.SpinType.BONUS ||
                //playing a paid respin
                machine.spinType == SlotMachine.SpinType.RESPIN)
            {
                //don't double count the cost when "playing" a free (won) respin
                if ( !( machine.spinType == SlotMachine.SpinType.RESPIN &&
                    (machine.type == SlotMachine.MachineType.Werewolf ||
                    machine.type == SlotMachine.MachineType.Werewolf2 ||
                    machine.type == SlotMachine.MachineType.Pits)))
                {
                    BYOCTournamentManager.Instance.playRound((machine.spinType == SlotMachine.SpinType.NORMAL ? machine.currentPlayPrice : 0), machine.finalCreditPayout);
                }
            }
        }

        // A normal spin has reached payout, so its saved token record is cleared.
        if(machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            RemoveStoredToken();
        }


        App.Player.SoftSave();

        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");


        RunKeySystem();
        CheckRubySystem();
        CheckJackpotSystem();
        RunDoubleUpSystem();

        if(machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            // here, we know the spin is completely over since there are no tokens for another
            // if the spin is over, check for level up to award possible additional tokens
            PlayerScore.Instance.CheckForLevelUp();
        }

        RunEndOfSpinMiscellany();

        // RESPIN is worked out again after each spin. It is set when the next token is a respin,
        // or when a free spin is followed by another free spin; a free spin token after a non-free
        // spin does not set it.
        ClearState(State.RESPIN);
        if(machine.NextToken() == SlotMachine.SpinType.FREESPIN && machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            SetState(State.RESPIN);
        }
        if(machine.NextToken() == SlotMachine.SpinType.RESPIN)
        {
            SetState(State.RESPIN);
        }

        // Chaining stops on any spin where the free spin feature triggered. Invoke runs later,
        // after REDEEMING is cleared below, so the chained Spin passes its flag check.
        if(HasState((SlotsEngine.State.AUTOSPIN | SlotsEngine.State.RESPIN)) && ! machine.freespinFeatureTriggered)
        {
            float delay = .8f;
            if(machine.nudging && machine.finalCreditPayout > 0)
            {
                // Nudged spins that pay get 1.2 s before the next spin instead of 0.8 s.
                delay = 1.2f;
            }
            Invoke("Spin", delay);
        }

        ClearState(State.REDEEMING);
    }


    private void WebSave()
    {
        App.Player.SaveState();
    }



    /// <summary>
    /// Free spins gained across one run of spins; reset once no follow-up token is queued.
    /// </summary>
    private int freespinsGained;

    /// <summary>
    /// End-of-spin side effects in a fixed order. Throughout, spinType is the spin just paid out
    /// and NextToken() is what follows it.
    /// </summary>
    private void RunEndOfSpinMiscellany()
    {
        // Keeps the ads score's current bet in step with the bet actually played, and reports
        // which way it changed.
        if(machine.spinBetLevel < AdsNonBuyerScore.Instance.CurrentBet)
        {
            AdsNonBuyerScore.Instance.CurrentBet = machine.spinBetLevel;
            AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Decreasing_Bet);
        }

        if(machine.spinBetLevel > AdsNonBuyerScore.Instance.CurrentBet)
        {
            AdsNonBuyerScore.Instance.CurrentBet = machine.spinBetLevel;
            AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Increasing_Bet);
        }


        // Unlocks only when the machine's sample spin counter equals exactly 10.
        if(machine.sampleMG_Spins == 10)
        {
			AchievementsManager.UnlockAchievement( AchievementsManager.SLOTS_10_SPINS );
        }


        if(machine.spinType != SlotMachine.SpinType.TOURNAMENT)
        {
            var trackDict = new Dictionary<string, object>();
            // The payout is capped at int.MaxValue before being sent as text.
            trackDict.Add("Amount", Math.Min(machine.finalCreditPayout, int.MaxValue).ToString());
            string eventName = (machine.spinType == SlotMachine.SpinType.FREESPIN)?Events.FREE_SPIN_WIN:Events.SPIN_WIN;
            App.Tracker.track(eventName + " " + LevelManager.CurrentLevel.levelName, trackDict);
        }

        // Winnings from spins that hit the jackpot are not added.
        if(QueensFavorManager.Instance != null && ! machine.jackpotHit)
        {
            if(machine.spinType == SlotMachine.SpinType.NORMAL ||
                machine.spinType == SlotMachine.SpinType.BONUS ||
                //playing a paid respin
                machine.spinType == SlotMachine.SpinType.RESPIN)
            {
                //don't double count the cost when "playing" a free (won) respin
                if (!(machine.spinType == SlotMachine.SpinType.RESPIN &&
                    (machine.type == SlotMachine.MachineType.Werewolf ||
                    machine.type == SlotMachine.MachineType.Werewolf2 ||
                    machine.type == SlotMachine.MachineType.Pits)))
                {
                    QueensFavorManager.AddWinnings(machine.finalCreditPayout, machine.NextToken() == SlotMachine.SpinType.NONE);
                }
            }
        }

        if(machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            SlotsRNGGod.incrementEngagement(2);
        }

        // Big wins contribute nothing. A free spin sequence contributes its total once, when no
        // follow-up token remains.
        if (!machine.bigWin)
        {
            if (machine.spinType != SlotMachine.SpinType.FREESPIN)
            {
                DonationsManager.ContributeDonation(machine.finalCreditPayout, false);
            }
            else if (machine.NextToken() == SlotMachine.SpinType.NONE)
            {
                DonationsManager.ContributeDonation(machine.totalFreespinPayout, true);
            }
        }

        if (machine.finalCreditPayout > 0)
        {
            Game.FastFortune.gainWinnings(machine.finalCreditPayout);
            if(spinButton.Set2xVideReward)
            {
                spinButton.Set2xVideReward = false;
            }
        }
        else
        {    // machine.finalCreditPayout == 0
			GameControlUI.Instance.showBettingTip();

			// After a losing spin, ads wait 0.99 s while a level-up is pending.
			float delayAdToAutospin = 0;
			if (WaitForLevelUp)
            {
                delayAdToAutospin = 0.99f;
            }

            if (spinButton.Set2xVideReward)
			{
				spinButton.videoReward();
			}

            totalMachineSessionLosses += creditsSpentThisSpin;

            // Ads are considered only outside free spin and respin sequences, so a losing spin in
            // the middle of one does not interrupt it.
            if (!machine.freespinFeatureTriggered &&
                machine.spinType != SlotMachine.SpinType.FREESPIN &&
                machine.spinType != SlotMachine.SpinType.RESPIN &&
                machine.NextToken() != SlotMachine.SpinType.RESPIN &&
                machine.NextToken() != SlotMachine.SpinType.FREESPIN)
            {
                StartCoroutine(showAds(delayAdToAutospin));
            }
        }


        // increment overall winnings for player
        App.Player.Properties.AddWinningToMachine(LevelManager.currentLevelName, machine.finalCreditPayout);

        if(machine.freespinsGained > 0)
        {
            freespinsGained += machine.freespinsGained;
        }
        // The argument is evaluated now, so the coroutine receives the running total before it is
        // reset below.
        StartCoroutine(CheckChallengeTrackers(freespinsGained));
        if(freespinsGained > 0 && machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            freespinsGained = 0;
        }

        racewaySlotSpinComplete(machine.finalCreditPayout);

        // precog tracking adjustments
        //
        // only count non-bonus/fg/rw spins
        if(machine.spinType == SlotMachine.SpinType.NORMAL &&
            !SlotsRNGGod.precogActive &&
            !machine.anyFeatureHit &&
            machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            // Advances only on plain normal spins with no feature and no follow-up token, and only
            // while precog is inactive.
            SlotsRNGGod.advancePrecog();
        }
        // An active precog resets on any feature hit or big win.
        if(SlotsRNGGod.precogActive)
        {
            if(machine.anyFeatureHit || machine.bigWin)
            {
                SlotsRNGGod.resetPrecog();
            }
        }

        // reduce video ads count
        spinsRemainingForVideoAds --;



        // contributions to clubs update for big wins
        if (machine.bigWin)
        {
            ClubManager.contribute(ClubManager.ClubPointsEarned_BigWin * ClubManager.ClubPointsMultiplier, ContributionCondition.BIG_WIN);

            // Big win animation numbers 1 to 3 each feed their own aggregate counter; other
            // numbers are ignored.
            switch (machine.GetBigWinNumber())
            {
                case 1: new AggregateEventCalculator("Big Win Anim 1").Calculate(1); break;
                case 2: new AggregateEventCalculator("Big Win Anim 2").Calculate(1); break;
                case 3: new AggregateEventCalculator("Big Win Anim 3").Calculate(1); break;
            }
        }


        // update some quick stats
        PlayerProperties props = App.Player.Properties;

        if(machine.freespinFeatureTriggered)
        {
            props.FreespinFeatureHits++;
        }

        if(machine.bigWin)
        {
            props.BigWins++;
        }

        if(machine.jackpotHit)
        {
            props.JackpotWins++;
        }

        if(machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            props.FreespinWon += machine.finalCreditPayout;
        }

        if(machine.spinType == SlotMachine.SpinType.RESPIN)
        {
            // Respins on the two Werewolf types count toward free spin winnings.
            if(machine.type == SlotMachine.MachineType.Werewolf || machine.type == SlotMachine.MachineType.Werewolf2 )
            {
                props.FreespinWon += machine.finalCreditPayout;
            }
        }

        props.TotalWon += machine.finalCreditPayout;
        props.biggest_win = Math.Max(props.biggest_win, machine.finalCreditPayout);



        TrackSpinComplete();

        SlotsRNGGod.SpinEnd(machine.spinType);
    }


    /// <summary>
    /// Builds one analytics record for each completed spin.
    /// </summary>
    private void TrackSpinComplete()
    {
        Dictionary<string, object> trackDict = new Dictionary<string, object>();

        trackDict.Add("machine", Game.levelName);
        trackDict.Add("machine_type", machine.type.ToString());
        // Balance snapshot from the start of Spin, taken before the debit.
        trackDict.Add("balance_before_spin", cachedCredits);
        trackDict.Add("bet", machine.currentPlayPrice);

        MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling") as MachineLeveling;
        if(machineLeveling != null) //if for whatever reason we didnt get the machine leveling
        {
            trackDict.Add("machine_level", machineLeveling.getMachineLevel(Game.levelName));
        }

        // Compares the played bet with the top bet in the table; isMaxBet is added only when true.
        bool isMaxBet = SlotsEngine.Instance.machine.spinBetLevel >= Economy.getBet(Economy.getBetCount() - 1);
        if(isMaxBet)
        {
            trackDict.Add("isMaxBet", isMaxBet);
        }

        trackDict.Add("amount_won", machine.finalCreditPayout);
        // The ratios guard against division by zero. Price 100 with payout 250 gives overall_rtp
        // 2.5; price 100 with 10000 credits gives normalized_bet 0.01.
        trackDict.Add("overall_rtp", machine.currentPlayPrice > 0 ? machine.finalCreditPayout / machine.currentPlayPrice : 0);
        trackDict.Add("normalized_bet", cachedCredits > 0 ? machine.currentPlayPrice / cachedCredits : 0);
        trackDict.Add("auto_spin", isAutoSpinning);
        trackDict.Add("big_win", machine.bigWin);
        trackDict.Add("Feature Hit", machine.freespinFeatureTriggered);
        trackDict.Add("Jackpot Win", machine.jackpotHit);
        trackDict.Add("freespin_indicator", machine.spinType != SlotMachine.SpinType.NORMAL);
        trackDict.Add("High Roller", FD.Execute<HighRollerManager, bool>("isHighRollerEnabled"));
        trackDict.Add("Time Stamp", DateTime.UtcNow.ToString());
        trackDict.Add("Free Preview Mode", MachineNewTemporaryUnlock.isNewTemporaryUnlocked(Game.levelName).ToString());
        trackDict.Add("VIP Early Access", MachineVIPEarlyUnlock.isVIPEarlyUnlocked(Game.levelName).ToString());

        App.Tracker.track("Spin Complete", trackDict);
    }




    // =========
    // == Ads ==
    // =========
    private static bool increaseMultiplierByVideoReward;
    private static bool showingAd;
    /// <summary>
    /// Set to 2 by videoReward, applied to the next payout in PostspinFinished, then reset to 1.
    /// </summary>
    private static decimal videoRewardMultiplier = 1;
    /// <summary>
    /// Counts down once per spin in RunEndOfSpinMiscellany; the rewarded-video popup needs it at
    /// zero or below.
    /// </summary>
    private static int spinsRemainingForVideoAds = 10;

    /// <summary>
    /// When true, a losing spin waits 0.99 s before ads are shown.
    /// </summary>
    public static bool WaitForLevelUp
    {
        get;
        set;
    }

    /// <summary>
    /// Runs after a losing spin and shows either the rewarded video popup or an interstitial;
    /// whichever is shown cancels autospin.
    /// </summary>
    IEnumerator showAds(float delay)
    {
        // During free spins it waits one frame and then carries on.
        if(machine.freespinFeatureTriggered || machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            yield return null;
        }

        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // && binds tighter than ||. The popup therefore opens either under the video-ads hack with
        // no event active, or when showVideoAdPopup passes and video rewards are available.
        if (AdsWrapper.HackVideoAds && SlotsEngine.Instance.currentGameEvent == null || showVideoAdPopup() && AdsWrapper.VideoRewardsAvailable())
        {
			AdsWrapper.ShowVideoPopup = false;
			AdsWrapper.RewardedVideosCallback = videoReward;

            if(ButtonAutoSpin.Instance != null)
            {
                ButtonAutoSpin.Instance.CancelAutoSpin();
            }

            ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>();
            yield break;
        }

        // Otherwise an interstitial is tried, and autospin is cancelled only if one was actually
        // shown.
        showingAd = AdsWrapper.ShowIngameInterstitial();
        if(showingAd && ButtonAutoSpin.Instance != null)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    /// <summary>
    /// Reward callback for a watched video. It sets the static flags that PostspinFinished reads,
    /// so the next payout is doubled.
    /// </summary>
    private void videoReward()
    {
        increaseMultiplierByVideoReward = true;
        videoRewardMultiplier = 2;

        if(! AdsWrapper.FTUXWatchingVideoApplied)
        {
            AdsWrapper.ReadyToGuaranteeAWin = true;
        }

        // Under the hack flag, the ad wrapper is asked to load the next video.
        if(AdsWrapper.HackVideoAds)
        {
            AppLovinWrapper.LoadNextVideo();
        }
    }

    /// <summary>
    /// Every condition must hold: no boosted, lucky or early-session spins pending, not in the
    /// first-time flow, and the popup allowed. The ad countdown must also be at zero or below, no
    /// event active, and the next token's numeric value at most 1.
    /// </summary>
    private bool showVideoAdPopup()
    {
        bool enoughSpins     = SlotsRNGGod.boostedSpins == 0 && SlotsRNGGod.luckySpins == 0 && SlotsRNGGod.earlySessionSpins == 0 && !SlotsRNGGod.isInFTUX && AdsWrapper.ShowVideoPopup;
        bool isNotFreespinOrRespin = (int)machine.NextToken() <= 1;
        bool isNotEventSpin   = currentGameEvent == null;

        return enoughSpins && spinsRemainingForVideoAds <= 0 && isNotFreespinOrRespin && isNotEventSpin;
    }








    // ==============================
    // == Challenge Tracker Spawns ==
    // ==============================
    IEnumerator CheckChallengeTrackers(int _freespinsGained)
    {
        // Waits one frame before reporting the spin's outcome to the challenge tracker.
        yield return null;

        if(machine.finalCreditPayout > 0)
        {
            ChallengeTracker.Instance.Won(machine.finalCreditPayout);
        }

        ChallengeTracker.Instance.Spun(LevelManager.currentLevelName);

        if(machine.bigWin)
        {
            ChallengeTracker.Instance.GotBigWin(machine.finalCreditPayout);
        }

        if(machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            ChallengeTracker.Instance.Bet(machine.currentPlayPrice);
        }

        if(machine.spinType != SlotMachine.SpinType.NORMAL &&
            machine.totalFreespinPayout > 0 &&
            machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            ChallengeTracker.Instance.FreespinsWon(machine.totalFreespinPayout);
        }

        if(machine.jackpotHit)
        {
            ChallengeTracker.Instance.WonJackpot(machine.finalCreditPayout);
        }

        if(_freespinsGained > 0 && machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            ChallengeTracker.Instance.FreeSpinsEarned(_freespinsGained);
        }
    }







    // ==============
    // == Jackpot ==
    // ==============

    public List<decimal> jackpotPayoutData = new List<decimal>();

    /// <summary>
    /// Collection multiplier for each bet level index; the last entry covers every higher index.
    /// Example: index 0 gives 0 and index 6 gives 2.
    /// </summary>
    int[] scCollectMults = { 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 5, 5, 5 };   // Index is the 0 based bet level index.
    /// <summary>
    /// Counts of prize increments for each collection multiplier 1 to 5. Slot 0 is reset but never
    /// incremented, because scIncrementPrize uses at least 1.
    /// </summary>
    int[] scMultTallies = new int[6];




    /// <summary>
    /// Builds jackpot payouts as multiples of betBaseMult for each symbol count. Some machine types
    /// use a fixed count instead of their reel count. A count of 5 gives [0, 1, 7, 20] and 3 gives
    /// [0.5, 5]; any other count leaves the list empty.
    /// </summary>
    void SetUpJackpotPayouts()
    {
        jackpotPayoutData.Clear();
        int reels = machine.numberOfReels;
        if(machine.type == SlotMachine.MachineType.MeltyReels)
        {
            reels = 3;
        }
        if(machine.type == SlotMachine.MachineType.Catapult)
        {
            reels = 3;
        }
        if(machine.type == SlotMachine.MachineType.Pits)
        {
            reels = 2;
        }
        if(machine.type == SlotMachine.MachineType.TheFruit)
        {
            reels = 9;
        }
        if(machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            reels = 3;
        }
        if(reels == 5)
        {
            jackpotPayoutData.Add(0);
            jackpotPayoutData.Add(1 * machine.betBaseMult);
            jackpotPayoutData.Add(7 * machine.betBaseMult);
            jackpotPayoutData.Add(20 * machine.betBaseMult);
        }
        if(reels == 3)
        {
            jackpotPayoutData.Add(0.5m * machine.betBaseMult);
            jackpotPayoutData.Add(5 * machine.betBaseMult);
        }
    }

    void RunJackpotSystem()
    {
        // Cleared first, so a spin that returns early never carries a jackpot flag over from an
        // earlier spin.
        machine.jackpotHit = false;
        if(! LevelManager.CurrentLevel.progressiveJackPot)
        {
            return;
        }
        if(machine.spinType != SlotMachine.SpinType.NORMAL)
        {
            return;
        }

        // Bet levels with a zero jackpot multiplier get no jackpot roll at all.
        if(Economy.getJackpotMultiplierForBetLevel(machine.spinBetLevel, false) == 0)
        {
            return;
        }

        // odds are 1 in 10,000,000
        int rollToWin = RandomSet.singleInRange(0, 10000000);
        // The debug roll of 1 is below every small-symbol threshold, so two-, three-, five- and
        // nine-reel counts get jackpot symbols without a full jackpot, unless a forced jackpot
        // overrides the roll below.
        if(debugGuaranteeJackpotSymbols)
        {
            rollToWin = 1;
        }
        if(debugForceJackpot || SlotMachine.EasyJackpotHack)
        {
            rollToWin = 10000000;
        }
        // An active timed sale adds one to the roll, which moves a roll one below the winning
        // value onto it.
        if(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale7_2xChanceToWinJackpot))
        {
            rollToWin++;
        }

        // Effective reel count, using the same per-type overrides as SetUpJackpotPayouts; the two
        // lists must stay in step.
        int reels = machine.numberOfReels;
        if(machine.type == SlotMachine.MachineType.MeltyReels)
        {
            reels = 3;
        }
        if(machine.type == SlotMachine.MachineType.Catapult)
        {
            reels = 3;
        }
        if(machine.type == SlotMachine.MachineType.Pits)
        {
            reels = 2;
        }
        if(machine.type == SlotMachine.MachineType.TheFruit)
        {
            reels = 9;
        }
        if(machine.type == SlotMachine.MachineType.BlazingFactory)
        {
            reels = 3;
        }
        if (rollToWin >= 10000000)
        {
            UnityEngine.Debug.LogError("(Not an error) Got a JACKPOT WIN!!!! (" + LevelManager.CurrentLevel.levelName + ")");
            // A missing jackpot is loaded for the current level and readied before its TotalValue
            // is used.
            if(Game.currentJackpot == null)
            {
                UnityEngine.Debug.LogError("Error: Game.jackpot is null... attempting to load or generate new jackpot.");
                Game.currentJackpot = JackPots.GetJackpotFromLevelName(LevelManager.CurrentLevel.levelName, 1234567, false);
                Game.currentJackpot.DataReady();
            }
            machine.AddJackpotSymbols(reels, true,0, true, Game.currentJackpot.TotalValue);
        }
        else
        {
            RandomSet rs = new RandomSet();
            // payout is indexed by symbol count: on five-reel machines 2 symbols pay 1 and 4
            // symbols pay 20.
            decimal[] payout = { 0, 0, 1, 7, 20 };
            // When the roll is below 450000, five-reel machines roll 1–4 symbols with weights
            // 8750/1000/245/5. A single symbol has payout 0 and is added without a payout.
            if(reels == 5 && rollToWin < 450000)
            {
                rs.add(1, 8750);
                rs.add(2, 1000);
                rs.add(3, 245);
                rs.add(4, 5);
            }
            // Three-reel machines use weights 90/10 for 1 or 2 symbols and overwrite the payouts
            // with 0.5 and 5.
            if(reels == 3 && rollToWin < 100000)
            {
                rs.add(1, 90);
                rs.add(2, 10);
                payout[1] = 0.5m;
                payout[2] = 5;
            }

            // Two-reel machines add a single symbol with no payout.
            if(reels == 2 && rollToWin < 300000)
            {
                machine.AddJackpotSymbols(1,false,0,false,0);
            }

            // Nine-reel machines start at 8 symbols and step down, stopping at i when a roll over
            // 1..i*i*2 comes up 1. If no step stops, the count ends at 1. Example: the first check
            // uses 1..128.
            if(reels == 9 && rollToWin < 450000)
            {
                // Number of symbols
                int i = 8;
                for(; i > 1; i--)
                {
                    if(RandomSet.singleInRange(1, i*i*2) == 1)
                    {
                        break;
                    }
                }
                machine.AddJackpotSymbols(i,false,0,false,0);
            }



            if(rs.count() > 0)
            {
                int result = rs.roll();
                // Cycles the count through 1..reels-1 across spins; with five reels the sequence
                // is 1, 2, 3, 4, 1.
                if(debugGuaranteeJackpotSymbols)
                {
                    // rotate through # of symbols
                    result = debugJackpotSymbolCount = (debugJackpotSymbolCount % (reels - 1)) + 1;
                }
                // The second argument is true when that count has a nonzero payout.
                machine.AddJackpotSymbols(result, (payout[result] > 0), payout[result]);
            }
        }
    }


    /// <summary>
    /// After payout, a jackpot flagged in RunJackpotSystem is claimed and its win popup is opened.
    /// </summary>
    void CheckJackpotSystem()
    {
        if(machine.jackpotHit)
        {
            Game.currentJackpot.ClaimJackpot();

            ConnectionlessPopupManager.EnableWindow<JackPotWinEffect>();
        }
    }


    /// <summary>
    /// Keeps the amount offered for double-up: a normal spin sets it, respins and free spins add to
    /// it, and any other spin type zeroes it. Example: a normal win of 100 followed by free spins
    /// paying 50 and 30 leaves 180.
    /// </summary>
    void RunDoubleUpSystem()
    {
        if(machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            // initial trigger for a double up event
            Game.DubZilch.last_awarded_amount = machine.finalCreditPayout;
        }
        else if(machine.spinType == SlotMachine.SpinType.RESPIN || machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            // respin or fsp, increment win amount
            Game.DubZilch.last_awarded_amount += machine.finalCreditPayout;
        }
        else
        {
            // cancel any dubzilch awards
            Game.DubZilch.last_awarded_amount = 0;
        }
    }








    // ==================================
    // == Bet Increase / Decrease #HID ==
    // ==================================

    public void SetBetLevel(decimal lev, bool autoadjust = false)
    {
        // A locked selection blocks every change; without autoadjust, a change also needs the
        // fully idle state.
        if(betSelectionLocked || ! autoadjust && ! IsIdle())
        {
            return;
        }

        // The previous selection is written to the ads score before the change.
        AdsNonBuyerScore.Instance.CurrentBet = betLevelSelection;

        betLevelSelection = lev;
        CalcBetLevelIndex();
        if (BetControls.Instance != null)
        {
            BetControls.Instance.SetText();
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "OnBetSelectionChange");
    }


    // figure out which bet level is the closest bet level
    private void CalcBetLevelIndex()
    {
        // Picks the highest index whose bet does not exceed the selection; a selection below the
        // first bet still gives index 0. Example: bets 100, 200 and 500 with selection 250 give
        // index 1.
        betLevelIndex = 0;
        for(int i = 0; i < Economy.getBetCount() && Economy.getBet(i) <= betLevelSelection; i ++)
        {
            betLevelIndex = i;
        }
    }

    public void SetMaxBetLevel()
    {
        Economy.recalcPercentageBets(); // percentage bets will need to always be recalced since they change along with player's credits
        SetBetLevel(Economy.getBet(Economy.getBetCount() - 1));
    }

    /// <summary>
    /// Scans bets from highest to lowest and selects the first whose play price fits the credits.
    /// Returns false when locked, when busy without autoadjust, or when nothing is affordable.
    /// </summary>
    public bool SetHighestAffordableBet(bool autoadjust = false)
    {
        if(betSelectionLocked || ! autoadjust && ! IsIdle())
        {
            return false;
        }

        // loop backwards through bet levels, check if can afford, set if so, return if yes
        Economy.recalcPercentageBets(); // percentage bets will need to always be recalced since they change along with player's credits

        for (int t = Economy.getBetCount() - 1; t >= 0; t--)
        {
            if (machine.PlayPriceForBetLevel(Economy.getBet(t)) <= App.Player.credits)
            {
                SetBetLevel(Economy.getBet(t), autoadjust);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The doubled value is capped at the top bet but not snapped to a listed bet; betLevelIndex
    /// then points at the highest bet not above it.
    /// </summary>
    public void DoubleBetLevel()
    {
        SetBetLevel(Math.Min(betLevelSelection * 2, Economy.getBet(Economy.getBetCount() - 1)));
    }

    /// <summary>
    /// Moves to the first listed bet above the selection. At the top it wraps to the first bet only
    /// when betWrapping is on.
    /// </summary>
    public void IncrementBet()
    {
        Economy.recalcPercentageBets(); // percentage bets will need to always be recalced since they change along with player's credits

        for(int i = 0; i < Economy.getBetCount(); i ++)
        {
            if(Economy.getBet(i) > betLevelSelection)
            {
                SetBetLevel(Economy.getBet(i));
                return;
            }
        }

        if(betWrapping)
        {
            SetBetLevel(Economy.getBet(0));
        }
    }

    /// <summary>
    /// Mirror of IncrementBet: moves to the nearest listed bet below, wrapping to the top bet when
    /// allowed.
    /// </summary>
    public void DecrementBet()
    {
        Economy.recalcPercentageBets(); // percentage bets will need to always be recalced since they change along with player's credits

        for (int i = Economy.getBetCount() - 1; i >= 0 ; i--)
        {
            if (Economy.getBet(i) < betLevelSelection)
            {
                SetBetLevel(Economy.getBet(i));
                return;
            }
        }

        if(betWrapping)
        {
            SetBetLevel(Economy.getBet(Economy.getBetCount()-1));
        }
    }

    /// <summary>
    /// Same scan as IncrementBet but changes nothing; wrapping is not considered.
    /// </summary>
    public bool CanIncrementBet()
    {
        Economy.recalcPercentageBets();

        for(int i = 0; i < Economy.getBetCount(); i++)
        {
            if(Economy.getBet(i) > betLevelSelection)
            {
                return true;
            }
        }
        return false;
    }

    public bool CanDecrementBet()
    {
        Economy.recalcPercentageBets();

        for (int i = Economy.getBetCount() - 1; i >= 0; i--)
        {
            if (Economy.getBet(i) < betLevelSelection)
            {
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Chooses the starting bet after a machine switch. Two umbrella game settings use a percentage
    /// of credits, and high rollers get the lowest bet. Otherwise the saved credit bet mode is
    /// matched to the bet table.
    /// </summary>
    public void SetBetLevelFromMode()
    {
        if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Castle)
        {
            SetPercentBetLevel(0.00025m);
            return;
        }

        if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Eyren)
        {
            SetPercentBetLevel(0.0005m);
            // This setting also caps the bet at the fourth bet from the top.
            if(betLevelSelection > Economy.getBet(Economy.getBetCount() - 4))
            {
                SetBetLevel(Economy.getBet(Economy.getBetCount() - 4));
            }
            return;
        }


		// use the lowest bet level when high roller is enabled
		var isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");
		if (isHighRoller)
		{
			SetBetLevel(Economy.getBet(0));
			return;
		}




        decimal saveSelection = CurrencyMode.getCreditBetMode();
        decimal selectedBet = saveSelection;

        if(Economy.getBetCount() < 1)
        {
            return;
        }
        // With fixed bets, the saved value is first clamped to the top bet.
        if (!Economy.usingPercentageBets)
        {
            selectedBet = Math.Min(selectedBet, Economy.getBet(Economy.getBetCount() - 1));
        }
        // Scanning downward leaves the smallest bet at or above the saved value. Example: with
        // bets 100, 200 and 500, a saved 150 ends at 200. A saved 1000 becomes 500 with fixed
        // bets, but stays 1000 with percentage bets.
        for (int t = Economy.getBetCount() - 1; t >= 0; t--)
        {
            if (Economy.getBet(t) >= saveSelection)
            {
                selectedBet = Economy.getBet(t);
            }
        }
        SetBetLevel(selectedBet);
    }

    /// <summary>
    /// Picks the highest bet, in table order, whose play price fits within percent of the credits,
    /// falling back to the first bet. Example: 1,000,000 credits × 0.00025 = 250, so bets priced
    /// 100 and 200 qualify and one priced 500 stops the scan.
    /// </summary>
    public void SetPercentBetLevel(decimal percent)
    {
        decimal creditMax = App.Player.credits * percent;

        decimal lastGood = Economy.getBet(0);
        for(int i = 0; i < Economy.getBetCount() && machine.PlayPriceForBetLevel(Economy.getBet(i)) <= creditMax; i ++)
        {
            lastGood = Economy.getBet(i);
        }

        SetBetLevel(lastGood);
    }

    public void LockBetSelection()
    {
        betSelectionLocked = true;
    }

    public void UnlockBetSelection()
    {
        betSelectionLocked = false;
    }




    // ================
    // == Developer ==
    // ================

    public bool debugForceMinigame;
    public bool debugForceFreespin;
    public bool debugForceScatter;
    public int debugForceWildCount;
    public bool debugForceFixed;
    public bool debugForceJackpot;
    public bool debugGuaranteeJackpotSymbols;
    public int debugJackpotSymbolCount;
    public bool debugShowAllSymbols;
    public bool debugGetBigWins;
    public bool debugForceLoss;
    public bool debugForceRubies;
    public bool debugForceDoubleUp;

    public string[] debugFixedResults = { "03", "03", "03", "03", "03" };
    /// <summary>
    /// Debug strings filled during Spin and PostspinFinished to show the last spin's balances,
    /// cost, bet and payout.
    /// </summary>
    public string debugStartBalance = string.Empty;
    public string debugSpinCost = string.Empty;
    public string debugBetLevel = string.Empty;
    public string debugTotalPayout = string.Empty;
    public string debugEndBalance = string.Empty;

    /// <summary>
    /// Runs spins synchronously with the machine in sampling mode. count drops only when a new paid
    /// token is inserted, so free spins and respins queued by the last paid spin finish before the
    /// loop ends.
    /// </summary>
    public void SampleSpins(int count)
    {
        machine.sampling = true;
        SetState(SlotsEngine.State.SPINNING);

        while(count > 0 || machine.NextToken() != SlotMachine.SpinType.NONE)
        {
            if(machine.NextToken() == SlotMachine.SpinType.NONE)
            {
                machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection);
                count--;
            }

            machine.RunMachineReelsSpinning();
            machine.RunMachineReelsStopped();

            // A triggered minigame is scored by the level's minigame sampler; any type not listed
            // falls back to the match sampler.
            if(machine.minigameFeatureTriggered)
            {
                switch(LevelManager.CurrentLevel.miniGame)
                {
                    case LevelManager.MiniGame.Catch: machine.minigameCreditValue = CatchManager.sampleGame(); break;
                    case LevelManager.MiniGame.Hunt:  machine.minigameCreditValue = HuntManager.sampleGame(); break;
                    case LevelManager.MiniGame.Luck:  machine.minigameCreditValue = PressLuckManager.sampleGame(); break;
                    case LevelManager.MiniGame.Match: machine.minigameCreditValue = MatchManager.sampleGame(); break;
                    case LevelManager.MiniGame.None: break;
                    case LevelManager.MiniGame.Tap:   machine.minigameCreditValue = TapManager.sampleGame(); break;
                    case LevelManager.MiniGame.Wheel: machine.minigameCreditValue = WheelManager.sampleGame(); break;
                    default: machine.minigameCreditValue = MatchManager.sampleGame(); break;
                }
            }

            machine.RunMachinePayout();
        }

        machine.PrintSampling();
        ClearState(SlotsEngine.State.SPINNING);
        machine.sampling = false;
    }

    /// <summary>
    /// Runs numSamples independent batches of spinCount paid spins, resetting the machine's sample
    /// counters each time, and logs each batch's return percentage.
    /// </summary>
    public void SampleVolatility(int spinCount, int numSamples)
    {
        machine.sampling = true;
        SetState(SlotsEngine.State.SPINNING);

        List<decimal> results = new List<decimal>();

        for(int i = 0; i < numSamples; i++)
        {
            machine.ResetSampling();
            int count = spinCount;
            while(count > 0 || machine.NextToken() != SlotMachine.SpinType.NONE)
            {
                if(machine.NextToken() == SlotMachine.SpinType.NONE)
                {
                    machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection);
                    count--;
                }

                machine.RunMachineReelsSpinning();
                machine.RunMachineReelsStopped();
                machine.RunMachinePayout();
            }

            decimal totalWinnings = machine.sampleMG_Win + machine.sampleMG_RespinWin + machine.sampleMG_SecWin + machine.sampleMG_RespinSecWin + machine.sampleFG_Win + machine.sampleFG_RespinWin + machine.sampleFG_SecWin + machine.sampleFG_RespinSecWin;
            // Return percentage to one decimal place: 9450 won over 10000 spent gives 94.5.
            decimal percent = Math.Round(totalWinnings / machine.sampleSpend * 100.0m, 1);

            results.Add(percent);
        }

        string result = "+#+#+#  Sampled " + numSamples + " sets of " + spinCount + " Spins in " + machine.type.ToString() + " #+#+#+\n[" + results[0];
        for(int j = 1; j < results.Count; j++)
        {
            result += "," + results[j];
        }
        result += "]";
        Debug.LogWarning(result);

        ClearState(SlotsEngine.State.SPINNING);
        machine.sampling = false;
    }








    // =============
    // == Raceway ==
    // =============

    private decimal racewayLastBet;

    /// <summary>
    /// Race state. Each racer's square counts up from 0 toward racewayTargetPos, and racewayLastBet
    /// feeds the jackpot growth.
    /// </summary>
    public int racewayPlayerPos { get; private set; }

    public int racewayAIPos { get; private set; }

    public bool racewayRunning { get; private set; }

    public decimal racewayJackpot { get; private set; }

    /// <summary>
    /// Starts a fresh race and schedules the AI's first move after the 3-second idle delay.
    /// </summary>
    public void racewayActivate()
    {
        racewayInit();
        racewayRunning = true;
        racewayAIIdle();
    }

    // betAmt is the credit amount that will be used to update the jackpot amount
    // it will also be the amount used for the ai to make betting calculations
    private void racewayIncrementJackpot( decimal betAmt )
    {
        if( ! racewayRunning)
        {
            return;
        }

        racewayLastBet = betAmt;

        // The growth chance per 10000 falls as the jackpot rises against the bet. A jackpot of 0
        // gives 10000, so it always grows by 11% of the bet; a jackpot equal to the bet gives
        // 5000. Beyond twice the bet the chance is negative and the jackpot stops growing.
        decimal chanceOfEarningIncrement = ( 1 - ( (racewayJackpot / racewayLastBet) / 2 ) ) * 10000;
        if(RandomSet.singleInRange(0,9999) > chanceOfEarningIncrement){
            return;
        }

        racewayJackpot += (racewayLastBet * 0.11m);
    }


    /// <summary>
    /// Advances one racer. The player reaching the target wins the truncated jackpot. Either racer
    /// finishing resets and stops the race, so racewayActivate must run again before another race.
    /// </summary>
    private void racewayProgress(bool isPlayer)
    {
        if( ! racewayRunning)
        {
            return;
        }
        if(isPlayer){
            racewayPlayerPos++;
        }else{
            racewayAIPos++;
        }

        if(racewayPlayerPos >= racewayTargetPos)
        {
            racewayAwardJackpot();
            racewayInit();
        }else if(racewayAIPos >= racewayTargetPos)
        {
            racewayInit();
        }
    }

    /// <summary>
    /// Cancels pending AI timers and clears the positions, the jackpot and the running flag.
    /// </summary>
    private void racewayInit()
    {
        if(IsInvoking("racewayStartAIMove")){
            CancelInvoke("racewayStartAIMove");
        }
        if(IsInvoking("racewayAIMove")){
            CancelInvoke("racewayAIMove");
        }

        racewayRunning = false;
        racewayPlayerPos = 0;
        racewayAIPos = 0;
        racewayJackpot = 0;
    }

    private void racewayAwardJackpot()
    {
        App.Player.AddCredits(Math.Truncate(racewayJackpot), "Not Tracked");
    }

    /// <summary>
    /// A spin interrupts the idle wait: the pending start is cancelled, the bet grows the jackpot,
    /// and the AI's move is scheduled right away.
    /// </summary>
    private void racewaySlotSpinStarted( decimal betAmt )
    {
        if( ! racewayRunning)
        {
            return;
        }
        if(IsInvoking("racewayStartAIMove")){
            CancelInvoke("racewayStartAIMove");
        }

        racewayIncrementJackpot(betAmt);
        racewayStartAIMove();
    }

    /// <summary>
    /// Schedules the start of the AI's next move 3 seconds out, unless one is already pending.
    /// </summary>
    private void racewayAIIdle()
    {
        if( ! racewayRunning)
        {
            return;
        }
        if(!IsInvoking("racewayStartAIMove")){
            Invoke("racewayStartAIMove", 3);
        }
    }

    private void racewayStartAIMove()
    {
        if( ! racewayRunning)
        {
            return;
        }

        // Move delay of 1 to 3 seconds, taken from a roll in milliseconds.
        float waitTime = RandomSet.singleInRange(1000, 3000) / 1000f;   // millisecond
        Invoke("racewayAIMove", waitTime);
    }

    private void racewayAIMove()
    {
        if( ! racewayRunning)
        {
            return;
        }

        // The AI's move chance per 10000 is the machine's average hit rate, lowered by its lead; a
        // deficit counts double. Example with hit rate 0.3: the base is 3000. Leading by 2 gives
        // 3000 − 600 = 2400; trailing by 2 gives 3000 + 1200 = 4200.
        decimal chanceOfWinning = machine.hitrateAvg * 10000;  // converts to 'x out of 10000'

        int diffToPlayer = racewayAIPos - racewayPlayerPos;
        if( diffToPlayer < 0){
            diffToPlayer *= 2;         // rubber banding
        }
        chanceOfWinning -= diffToPlayer * (machine.hitrateAvg * 1000);

        if((decimal)RandomSet.singleInRange(0,9999) < chanceOfWinning){
            racewayProgress(false);
        }

        // Each AI move also grows the jackpot, using the last bet, or the current play price
        // before any bet has been seen.
        racewayIncrementJackpot( (racewayLastBet > 0) ? racewayLastBet : machine.currentPlayPrice );
        racewayAIIdle();
    }

    /// <summary>
    /// Any winning spin moves the player one square.
    /// </summary>
    private void racewaySlotSpinComplete( decimal winnings )
    {
        if(!racewayRunning)
        {
            return;
        }
        if(winnings > 0)
        {
            racewayProgress(true);
        }
        racewayAIIdle();
    }

    /// <summary>
    /// Logs the track as squares 0 through the target, with P and A markers and the truncated
    /// jackpot.
    /// </summary>
    private void racewayPrint()
    {
        string racewayString = "  [";
        for(int i = 0; i <= racewayTargetPos; i ++)
        {
            racewayString += (i==racewayPlayerPos) ? "  P" : "  _";
            racewayString += (i==racewayAIPos) ? "A" : "_";
        }
        racewayString += "  ]  " + Math.Truncate(racewayJackpot);

        Debug.LogWarning(racewayString);
    }








    // ==================
    // == Super Combos ==
    // ==================

    private decimal scPrize;

    public List<string> scSymbols { get; private set; }
    public List<int> scTargets { get; private set; }
    public List<int> scCounts { get; private set; }

    /// <summary>
    /// Multiplier for the current bet level index, clamped to the table's last entry.
    /// </summary>
    private int scCollectMult { get { return scCollectMults[Mathf.Min(betLevelIndex, scCollectMults.Length-1)]; } }

    /// <summary>
    /// Picks 3 to 5 target symbols from the machine's symbol list, each with a collection target.
    /// The prize is ten times the largest target. Example: targets 150, 300 and 400 give a prize of
    /// 4000.
    /// </summary>
    private void scGenerate()
    {
        if ( scSymbols == null ) {
            scSymbols = new List<string>();
            scTargets = new List<int>();
            scCounts  = new List<int>();
        }


        int symbolCount = RandomSet.singleInRange( 3, 5 );      //  3..5

        scPrize = 0;
        for(int i = 0; i < scMultTallies.Length; i ++){
            scMultTallies[i] = 0;
        }

        RandomSet temp = new RandomSet();
        temp.addIntRange( 0, machine.allSymbols.Count-3 );

        scSymbols.Clear();
        scTargets.Clear();
        scCounts.Clear();


        scSymbols.Add( machine.allSymbols[ temp.roll() ] );
        scTargets.Add( RandomSet.singleInRange( 2, 7 ) * 50 );
        scCounts.Add( 0 );
        scPrize = (decimal) scTargets[ 0 ];


        scSymbols.Add( machine.allSymbols[ temp.roll() ] );
        scTargets.Add( RandomSet.singleInRange( 2, 7 ) * 50 );
        scCounts.Add(0);
        scPrize = Math.Max(scPrize, (decimal)scTargets[1]);


        scSymbols.Add( machine.allSymbols[ temp.roll() ] );
        scTargets.Add( RandomSet.singleInRange( 5, 10 ) * 50 );
        scCounts.Add(0);
        scPrize = Math.Max(scPrize, (decimal)scTargets[2]);


        if ( symbolCount >= 4 ) {
            scSymbols.Add( machine.allSymbols[ temp.roll() ] );
            scTargets.Add( RandomSet.singleInRange( 5, 10 ) * 100 );
            scCounts.Add(0);
            scPrize = Math.Max(scPrize, (decimal)scTargets[3]);
        }


        if ( symbolCount >= 5 ) {
            scSymbols.Add( machine.allSymbols[ temp.roll() ] );
            scTargets.Add( RandomSet.singleInRange( 8, 12 ) * 100 );
            scCounts.Add(0);
            scPrize = Math.Max(scPrize, (decimal)scTargets[4]);
        }

        scPrize *= 10;
    }


    private void scIncrementPrize( decimal betAmt )
    {
        // Adds about 0.0005 to 0.0035 of the bet to the prize; a 1000 bet adds between roughly 0.5
        // and 3.5.
        decimal mult = RandomSet.singleInRange( 5000, 35000 );
        mult /= 10000000;

        scPrize += betAmt * mult;
        // Records which multiplier was active, using 1 when the bet level's multiplier is 0.
        scMultTallies[Math.Max(scCollectMult, 1)]++;
    }


    /// <summary>
    /// Each grid cell that matches a target symbol adds the current multiplier to that symbol's
    /// count, capped at its target. At multiplier 0 the counts never move.
    /// </summary>
    private void scIncrementSymbols()
    {
        for(int x = 0; x < machine.numberOfReels; x ++)
        {
            for(int y = 0; y < machine.numberOfRows; y ++)
            {
                // increment
                string check = machine.GetSymbol(x, y);

                for(int i = 0; i < scSymbols.Count; i ++){
                    if(scSymbols[i] == check)
                    {
                        scCounts[i] = Math.Min(scCounts[i] + scCollectMult, scTargets[i]);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Complete only when every symbol has reached its target.
    /// </summary>
    private bool scIsComplete()
    {
        for(int i = 0; i < scSymbols.Count; i ++){
            if(scCounts[i] < scTargets[i])
            {
                return false;
            }
        }
        return true;
    }

    // get the multiplier value with the most wins
    // (not the exact multiplier that was earned during play, will just return the best for highest multiplier in case of a tie)
    private int scPrizeMult()
    {
        int mult = 0;
        int high = 0;
        // Ties go to the higher multiplier because of >=. With all tallies zero, the result is the
        // last index, 5.
        for(int i = 0; i < scMultTallies.Length; i ++)
        {
            if(scMultTallies[i] >= high)
            {
                mult = i;
                high = scMultTallies[i];
            }
        }

        return mult;
    }

    /// <summary>
    /// Prize scaled by the most frequent multiplier: a prize of 4000 with tallies led by 2 gives
    /// 8000.
    /// </summary>
    public decimal scFinalPrize()
    {
        return scPrize * scPrizeMult();
    }

    private void scPrint()
    {
        string prizeString = "  [ ";
        for(int i = 0; i < scSymbols.Count; i ++){
            prizeString += " '" + scSymbols[i] + "' " + scCounts[i] + "/" + scTargets[i] + " ";
        }
        prizeString += " ]x" + scCollectMult + "    prize: " + Math.Truncate(scPrize) + "     tallies: " + PrettyPrint.printJSON(scMultTallies);

        Debug.LogWarning(prizeString);
    }








    // ==================
    // == Game Event ==
    // ==================

    private decimal bigwinRunningTotal;

    /// <summary>
    /// BigWins events spend play tokens, and other event types spend play credits; an event must be
    /// active.
    /// </summary>
    private string spinCurrencyId
    {
        get { return (currentGameEvent.type == GameEvent.Type.BigWins ? "Play Tokens" : "Play Credits"); }
    }

    /// <summary>
    /// Non-null while a game event is active. It routes autospin through EventSpin and blocks the
    /// rewarded-video popup.
    /// </summary>
    public GameEvent currentGameEvent { get; private set; }


    /// <summary>
    /// Ignored if an event is already active or the argument is null. Starting one sets the static
    /// bet selection to 1 directly.
    /// </summary>
    public void ActivateGameEvent(GameEvent ge)
    {
        if (currentGameEvent != null || ge == null)
        {
            return;
        }
        currentGameEvent = ge;
        AdjustBetLevel(1);
    }

    public void DeactivateGameEvent()
    {
        currentGameEvent = null;
    }

    public decimal GetGameEventHardCurrency()
    {
        if (currentGameEvent == null)
        {
            return 0;
        }
        return currentGameEvent.softCurrencies[hardCurrencyId];
    }

    public decimal GetGameEventSpinCurrency()
    {
        if (currentGameEvent == null)
        {
            return 0;
        }
        return currentGameEvent.softCurrencies[spinCurrencyId];
    }

    /// <summary>
    /// WinningsTarget events read the Winnings currency. BigWins events read the Big Wins currency
    /// of the reward whose name matches, ignoring case. Otherwise the result is -1.
    /// </summary>
    public decimal GetGameEventScore(string rewardName = "")
    {
        if (currentGameEvent == null)
        {
            return 0;
        }
        if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
        {
            return currentGameEvent.softCurrencies[scoreCurrencyId];
        }
        if (currentGameEvent.type == GameEvent.Type.BigWins)
        {
            for(int i = 0; i < currentGameEvent.rewards.Count; i++)
            {
                if(currentGameEvent.rewards[i].name.ToLower() == rewardName.ToLower())
                {
                    return currentGameEvent.softCurrencies[bigwinCurrencyId + currentGameEvent.rewards[i].name];
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets the tracked score for the named reward to that reward's target.
    /// </summary>
    public void SetEventTierByTierComplete(string rewardName)
    {
        if (currentGameEvent == null)
        {
            return;
        }
        if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
        {
            currentGameEvent.softCurrencies[scoreCurrencyId] = SlotsEngine.Instance.currentGameEvent.GetRewardTarget(rewardName);
        }
        if (currentGameEvent.type == GameEvent.Type.BigWins)
        {
            currentGameEvent.softCurrencies[bigwinCurrencyId + rewardName] = SlotsEngine.Instance.currentGameEvent.GetRewardTarget(rewardName);
        }
    }

    /// <summary>
    /// WinningsTarget uses the current reward's extraParam and BigWins uses the named reward's; the
    /// result is -1 when nothing matches.
    /// </summary>
    public decimal GetGameEventRequirement(string rewardName = "")
    {
        if (currentGameEvent == null)
        {
            return 0;
        }
        if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
        {
            return currentGameEvent.getCurrentReward().extraParam;
        }
        if (currentGameEvent.type == GameEvent.Type.BigWins)
        {
            for(int i = 0; i < currentGameEvent.rewards.Count; i++)
            {
                if(currentGameEvent.rewards[i].name.ToLower() == rewardName.ToLower())
                {
                    return currentGameEvent.rewards[i].extraParam;
                }
            }
        }
        return -1;
    }

    public decimal GetGameEventCurrencyExchange()
    {
        return currentGameEvent.hardsoftExchange[spinCurrencyId];
    }

    public void AddSpinCurrency(decimal value)
    {
        if (currentGameEvent == null)
        {
            return;
        }
        currentGameEvent.softCurrencies[spinCurrencyId] += value;
    }

    /// <summary>
    /// Adds tickets and asks the events UI to refresh.
    /// </summary>
    public void AddTicket(decimal value)
    {
        if (currentGameEvent == null)
        {
            return;
        }
        currentGameEvent.hardCurrencyAmount += value;
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
    }

    public decimal GetLastWinPoints()
    {
        return machine.finalCreditPayout;
    }

    /// <summary>
    /// Same gate as PlayerPressSpinButton, applied to event spins.
    /// </summary>
    public void PlayerPressEventSpinButton()
    {
        if(IsIdle() || HasOnlyState(State.AUTOSPIN))
        {
            EventSpin();
        }
    }

    /// <summary>
    /// Skips the lock, the idle check and the betLevelIndex update that SetBetLevel performs.
    /// </summary>
    public void AdjustBetLevel(decimal value)
    {
        betLevelSelection = value;
    }



    /// <summary>
    /// Event version of Spin, with the same flag gating and token handling. It has no credit
    /// snapshot, per-spin bookkeeping, ruby or jackpot systems; only the debug overrides change the
    /// result.
    /// </summary>
    void EventSpin()
    {
        if (currentGameEvent == null)
        {
            return;
        }

        // wait for all overlays before taking a turn
        if(HasState(State.OVERLAY) && HasState((State.AUTOSPIN | State.RESPIN)))
        {
            // Overlay retries here wait 1 second rather than 0.1.
            Invoke("EventSpin", 1f);
        }
        if((state & ~(State.AUTOSPIN | State.RESPIN)) > 0)    // & ~ in order to remove AUTOSPIN and RESPIN State bits
        {     // mask any state other than autospin and respin
            return;
        }

        // attempt to pay for spin
        if(machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            EventPayForToken();
        }

        // exit if no spin could be made
        if(machine.NextToken() == SlotMachine.SpinType.NONE)
        {
            if(HasState(State.AUTOSPIN))
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
            }
            return;
        }

        // start animations and extract results from scheduler
        SetState(State.SPINNING);

        machine.RunMachineReelsSpinning();

        // modify results for additional game features
        SetDebugOverrides();

        // announce started spin and wait for result
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
    }

    /// <summary>
    /// Charges betLevelSelection of the event spin currency and inserts a normal token whose bet is
    /// the selection times the event's bet, truncated. Example: selection 2 with event bet 37.5
    /// gives 75.
    /// </summary>
    private bool EventPayForToken()
    {
        if (currentGameEvent == null)
        {
            return false;
        }

        // When short of currency, a ticket tooltip is offered if tickets exist; otherwise the
        // out-of-event-credits notice is posted.
        if (currentGameEvent.softCurrencies[spinCurrencyId] < betLevelSelection)
        {
            if (!ShowExchangeTicketTooltip())
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "ShowOutOfEventCredits");
            }
            return false;
        }


       
        gameEventDeltas.Add(spinCurrencyId, -betLevelSelection);

        decimal currentPlayPrice = Math.Truncate(betLevelSelection * currentGameEvent.getBet());
        machine.InsertToken(SlotMachine.SpinType.NORMAL, currentPlayPrice);

        // The deltas are applied through playRound and cleared right after, so the next Add starts
        // from an empty dictionary.
        currentGameEvent.playRound(gameEventDeltas);
        gameEventDeltas.Clear();
        // The big win total restarts with each paid spin, so it covers that spin and the free
        // spins or respins that follow it.
        bigwinRunningTotal = 0;

        Dictionary<string, object> trackDict = new Dictionary<string, object>();
        trackDict.Add("Amount", betLevelSelection);
        App.Tracker.track((currentGameEvent.type == GameEvent.Type.BigWins ? Events.EVENT_PLAY_TOKEN_SPEND : Events.EVENT_PLAY_CREDIT_SPEND) + " " + LevelManager.CurrentLevel.levelName, trackDict);

        Dictionary<string, object> trackDict2 = new Dictionary<string, object>();
        trackDict2.Add("Amount", 1);
        App.Tracker.track(Events.LOCATION_SPIN + " " + LevelManager.CurrentLevel.levelName, trackDict2);

        return true;
    }

    /// <summary>
    /// Spends one ticket for the event's exchange amount of spin currency; returns false with no
    /// tickets.
    /// </summary>
    public bool ExchangeSpinWithHardCurrency()
    {
        if (currentGameEvent.hardCurrencyAmount > 0)
        {
            currentGameEvent.hardCurrencyAmount--;
            AddSpinCurrency(GetGameEventCurrencyExchange());
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returning true tells EventPayForToken not to post the out-of-credits notice.
    /// </summary>
    public bool ShowExchangeTicketTooltip()
    {
        if (currentGameEvent.hardCurrencyAmount > 0)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowEventTooltip");
            return true;
        }
        return false;
    }





    public void EventReelsStopped()
    {
        machine.RunMachineReelsStopped();
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
    }

    /// <summary>
    /// Event version of PostspinFinished. It pays out, turns the result into event score deltas,
    /// stores the event data, and chains the next EventSpin under AUTOSPIN or RESPIN.
    /// </summary>
    public void EventPostspinFinished()
    {
        if (!HasState(State.SPINNING))
        {
            return;
        }
        SetState(State.REDEEMING);
        ClearState(State.SPINNING);
        
        machine.RunMachinePayout();

        decimal appEvent = 0;
        string appEventName = Events.EVENT_WINNINGS + " " + LevelManager.CurrentLevel.levelName;
        string winRewardName = string.Empty;

        if (currentGameEvent.type == GameEvent.Type.BigWins)
        {
            bigwinRunningTotal += machine.finalCreditPayout;

			// BigWins are judged at the end of a paid sequence (no follow-up token and not a bonus
			// spin), or after every free spin.
			if ((machine.NextToken() == SlotMachine.SpinType.NONE 
                && machine.spinType != SlotMachine.SpinType.BONUS)
                || machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				// Rewards are checked from last to first. Only the first in-progress reward whose
				// threshold the running total meets gets credit, so one judgement awards at most
				// one tier.
				for (int i = currentGameEvent.rewards.Count - 1; i >= 0; i--)
				{
					if (currentGameEvent.rewards[i].completion == GameEventReward.Completion.InProgress && bigwinRunningTotal >= currentGameEvent.rewards[i].extraParam)
					{
                        // The popup name stays empty during a minigame or bonus spins, while the
                        // score still counts.
                        if(! Game.playing_miniGame && Game.numberOfBonusSpins == 0)      // no reward popup during a mini game or bonus spins
                        {
                            winRewardName = currentGameEvent.rewards[i].name;
                        }
						gameEventDeltas.Add(bigwinCurrencyId + currentGameEvent.rewards[i].name, 1);
						appEventName = Events.EVENT_BIG_WIN + currentGameEvent.rewards[i].name + " " + LevelManager.CurrentLevel.levelName;
						
						appEvent = 1;
						break;
					}
				}
				// The running total resets after each judgement, whether or not a tier was won.
				bigwinRunningTotal = 0;
			}
        }

        // WinningsTarget events add every positive payout to the Winnings score.
        if (currentGameEvent.type == GameEvent.Type.WinningsTarget && machine.finalCreditPayout > 0)
        {
            gameEventDeltas.Add(scoreCurrencyId, machine.finalCreditPayout);
            appEvent = machine.finalCreditPayout;
        }

        currentGameEvent.playRound(gameEventDeltas);
        gameEventDeltas.Clear();

        // Event data is stored and PlayerPrefs flushed after every event spin.
        MonoSingleton<GameEventsManager>.Instance.storeData();

        PlayerPrefs.Save();


        NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");
        if (winRewardName != string.Empty)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowWinRewards", new Hashtable { { "rewardName", winRewardName }, { "playAnimation", true } });
        }

        if (appEvent > 0)
        {
            Dictionary<string, object> trackDict = new Dictionary<string, object>();
            trackDict.Add("Amount", Math.Min(appEvent, int.MaxValue).ToString());
            App.Tracker.track(appEventName, trackDict);
        }
        ChallengeTracker.Instance.Spun(LevelManager.currentLevelName);

        ClearState(State.RESPIN);
        if (machine.NextToken() == SlotMachine.SpinType.FREESPIN && machine.spinType == SlotMachine.SpinType.FREESPIN)
        {
            SetState(State.RESPIN);
        }
        if (machine.NextToken() == SlotMachine.SpinType.RESPIN)
        {
            SetState(State.RESPIN);
        }

        if (HasState((State.AUTOSPIN | State.RESPIN)) && !machine.freespinFeatureTriggered)
        {
            // Chained event spins always wait 0.8 s, with no nudge adjustment.
            Invoke("EventSpin", .8f);
        }

        ClearState(State.REDEEMING);
    }

    /// <summary>
    /// Currency keys into the event's softCurrencies. Reward currencies append the reward name to
    /// bigwinCurrencyId, so Big Wins plus Gold gives Big Wins Gold.
    /// </summary>
    private string hardCurrencyId = "Tickets";
    private string scoreCurrencyId = "Winnings";
    private string bigwinCurrencyId = "Big Wins ";
    /// <summary>
    /// Scratch deltas shared by EventPayForToken and EventPostspinFinished, emptied after each
    /// playRound.
    /// </summary>
    private Dictionary<string, decimal> gameEventDeltas = new Dictionary<string, decimal>();
}
