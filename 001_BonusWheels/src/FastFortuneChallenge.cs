/*
 * Runs a timed win challenge on top of the slot machine. Payouts build up while no run is active
 * until they pass a randomly computed trigger, which opens the opt-in prompt with a fresh goal and
 * reward. After Play, FeatureUpdate runs on each FrameSkipper tick and counts down to an end time,
 * pausing while overlays, free spins or respins are pending. OnSpinEnded adds each payout toward
 * the goal. A spin end outside free spins and respins that finds the goal met ends the run as a
 * win; an expired clock ends it as a loss, either at once or at the end of the current spin.
 * SetTimer followed by Continue restarts a lost run with its progress kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class FastFortuneChallenge : MonoSingleton<FastFortuneChallenge>
{
	#region Control
	[Header("Misc")]
	[SerializeField] private FrameSkipper		frameSkipper;
	#endregion

	#region Timer
	[Header("Timer")]
	[SerializeField] private int 				durationInSeconds				=	60;
	#endregion

	#region Calculation Numbers
	[Header("Calculation Multipliers")]
	[SerializeField] private Vector2			triggerMultRange				=	new Vector2(1f, 3f);
	[SerializeField] private Vector2			purchaseMultRange				=	new Vector2(5f, 12f);
	[SerializeField] private Vector2			balanceMultRange				=	new Vector2(8f, 14f);
	#endregion

	/// <summary>
	/// endDate is the moment the countdown reaches zero; pauseDate records when the last pause
	/// began so Resume can push endDate back by the paused span.
	/// </summary>
	private DateTime		endDate;
	private DateTime		pauseDate;
	private TimeSpan		finalTimeSpan;

	/// <summary>
	/// isRunning is set by Play or Continue and cleared when the goal is reached or the timer ends.
	/// </summary>
	private bool			isRunning;
	private bool			isPaused;
	/// <summary>
	/// gameOver blocks Play, and once the countdown sets it, the next qualifying spin end calls
	/// OnTimerEnded.
	/// </summary>
	private bool			gameOver;
	/// <summary>
	/// ranOnce limits the automatic prompt to one showing; only OnDebugFastFortuneChallenge clears
	/// it.
	/// </summary>
	private bool			ranOnce;


	// This is the calculated winning number
	private decimal winGoal;

	// This is the calculated win reward number
	private decimal winReward;

	// This will track small wins until we hit the triggerAmount
	private decimal accumulatedTrigger;

	// This is our triggerAmount that the accumulatedTrigger has to meet or surpass in order to get our the FFChallenge
	private decimal triggerAmount;

	// This will track the users fastfortune wins
	private decimal currentTotalWins;


	#region Public Access
	
	public decimal WinGoal
	{
		get
		{
			return winGoal;
		}
	}

	public decimal WinReward
	{
		get
		{
			return winReward;
		}
	}

	public float ProgressPercent
	{
		get
		{
			// Ratio of wins to goal, not scaled by 100: 4,000,000 won of 10,000,000 gives 0.4. It
			// is not clamped, so it goes above 1 when the goal is overshot.
			return (float)(currentTotalWins / winGoal);
		}
	}

	public bool isGameOver
	{
		get
		{
			return gameOver;
		}
	}

	public float DurationInSeconds
	{
		get
		{
			return durationInSeconds;
		}
	}
	#endregion


	void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	}


	void Start ()
	{
		Init();
	}


	#region Debug
	/// <summary>
	/// Debug entry that shows the prompt directly, without the trigger amount, when the feature is
	/// unlocked and no run is active; during a run it only clears ranOnce, so the automatic prompt
	/// can show again later.
	/// </summary>
	public void OnDebugFastFortuneChallenge()
	{
		if(!FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.FAST_FORTUNE_CHALLENGE, 6))
		{
			return;
		}

		ranOnce = false;

		if(!isRunning)
		{
			ranOnce = true;
			ConnectionlessPopupManager.EnableWindow<FastFortuneChallengePrompt>(128);
		}
	}
	#endregion


	#region Feature On Update
	// This is our Main Feature on Update
	void FeatureUpdate()
	{
		if(!isRunning)
		{
			return;
		}

		if(!isPaused)
		{
			// Pause while any overlay is open or the next spin is a free spin or respin, so those
			// sequences do not use up challenge time.
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetOverlayCount() > 0 || 
			   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN || 
			   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN)
			{
				Pause();
			}
		}
		else // This is a else if , but I want to give the unity Inspector a break
		{
			// Resume only when all three pause conditions have cleared.
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetOverlayCount() <= 0 && 
			   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN && 
			   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				Resume();
			}
		}

		if(!isPaused && !gameOver)
		{
			// Remaining time as minutes and seconds; with 75 seconds left the label reads "01:15".
			finalTimeSpan = (endDate - DateTime.UtcNow);

			MonoSingleton<FastFortuneChallengeManager>.Instance.SetTimerLabel(string.Format("{0}:{1}", finalTimeSpan.Minutes.ToString("00"), finalTimeSpan.Seconds.ToString("00")));

			if(finalTimeSpan.TotalSeconds <= 0)
			{
				// A negative span would format with minus signs, so the label is forced to 00:00
				// once time is up.
				MonoSingleton<FastFortuneChallengeManager>.Instance.SetTimerLabel("00:00");
				gameOver = true;	// Set to true; while spinning, onTimerEnded() is done in the spinEnded()
				// During a spin the result is still pending, so the end waits for OnSpinEnded,
				// where that spin can still reach the goal.
				if(!MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.SPINNING))
				{
					OnTimerEnded();
				}
			}
		}
	}
	#endregion


	#region Spin Events
	void OnSpinEnded (Notification n)
	{
		// Non-big-win payouts feed the trigger total; IncrementCredits ignores them while a run is
		// active.
		if(!MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.bigWin)
		{
			IncrementCredits(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout);
		}
		
		if(isRunning)
		{
			// During a run every payout counts toward the goal, big wins included.
			currentTotalWins += MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout;
			MonoSingleton<FastFortuneChallengeManager>.Instance.SetSlider(this.ProgressPercent);

			// Results are checked only when the next spin is not a free spin or respin, so a bonus
			// sequence finishes before the run ends.
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN && 
			   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				// The goal check comes first, so a spin that reaches the goal after time ran out
				// still counts as a win.
				if(currentTotalWins >= winGoal)
				{
					OnGoalReached();
				}
				else if(gameOver)
				{
					OnTimerEnded();
				}
			}
		}
	}
	#endregion


	#region Init
	private void Init()
	{
		// FeatureUpdate is driven by the frame skipper and returns at once until a run starts.
		frameSkipper.updateLogic += FeatureUpdate;
		gameOver = false;
		// The goal must be calculated before the reward, because CalculateWinReward scales the
		// current winGoal.
		winGoal		= MonoSingleton<FastFortuneChallenge>.Instance.CalculateWinGoal();
		winReward	= CalculateWinReward();
		triggerAmount = MonoSingleton<FastFortuneChallenge>.Instance.CalculateTriggerAmount();
	}
	#endregion


	#region Stop
	public void Play()
	{
		// Does nothing during a run or after one ended until SetTimer or Continue clears gameOver;
		// it is also called on every tooltip close, so repeated calls are expected.
		if(!isRunning && !gameOver)
		{
			currentTotalWins = 0;

			MonoSingleton<FastFortuneChallengeManager>.Instance.SetSlider(0);
			SetTimer(durationInSeconds);
			isRunning = true;
			TrackingStart();
		}
	}

	public void Continue()
	{
		MonoSingleton<FastFortuneChallengeManager>.Instance.ToggleHUD(true);
		// currentTotalWins is left alone, so progress from the lost run carries over; callers set
		// the new end time with SetTimer first.
		gameOver = false;
		isRunning = true;
	}

	public void Pause()
	{
		if(isPaused)
		{
			return;
		}

		isPaused = true;
		pauseDate = DateTime.UtcNow;
	}

	public void Resume()
	{
		if(!isPaused)
		{
			return;
		}

		// Push the deadline back by the paused span: a 20 second pause moves endDate 20 seconds
		// later, so paused time is not charged.
		endDate = endDate.AddSeconds(DateTime.UtcNow.Subtract(pauseDate).TotalSeconds);
		isPaused = false;
	}
	#endregion


	#region Set Timer
	public void SetTimer(int seconds)
	{
		// Clearing gameOver here lets a purchase of more time reopen a run that ran out.
		gameOver = false;
		endDate = DateTime.UtcNow.AddSeconds(seconds);
		pauseDate = DateTime.UtcNow;
	}
	#endregion


	#region End Events
	private void OnGoalReached()
	{
		isRunning = false;
		gameOver = true;
		TrackingEnd(true);

		MonoSingleton<FastFortuneChallengeManager>.Instance.ShowWinSuccess();
	}
	
	private void OnTimerEnded()
	{
		isRunning = false;
		gameOver = true;
		TrackingEnd(false);

		MonoSingleton<FastFortuneChallengeManager>.Instance.ShowOutOfTime();
	}
	#endregion


	#region Full Feature Pop-up Check
	/// <summary>
	/// Adds a payout toward the trigger threshold while no run is active, then checks whether the
	/// prompt should open.
	/// </summary>
	public void IncrementCredits(decimal amount)
	{
		if(!FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.FAST_FORTUNE_CHALLENGE, 6))
		{
			return;
		}

		if(isRunning)
		{
			return;
		}

		accumulatedTrigger += amount;

		CheckShowFastFortune();
	}

	private void CheckShowFastFortune()
	{
		// Prompt only on a plain spin whose next spin is NORMAL or a lower enum value, only once,
		// outside a run, and after the accumulated total reaches the threshold.
		if(!ranOnce && 
		   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.NORMAL && 
		   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() <= SlotMachine.SpinType.NORMAL && 
		   !isRunning &&
		   accumulatedTrigger >= triggerAmount)
		{
			ranOnce = true;
			// Goal and reward are recalculated from the current balance and purchases so the
			// prompt shows current values.
			winGoal		= MonoSingleton<FastFortuneChallenge>.Instance.CalculateWinGoal();
			winReward	= CalculateWinReward();
			ConnectionlessPopupManager.EnableWindow<FastFortuneChallengePrompt>(128);
		}
	}
	#endregion



	#region Calculations
	public decimal CalculateTriggerAmount()
	{
		// Random multiple of the balance from triggerMultRange, rounded to whole millions with
		// Math.Round's banker's rounding, never below half the base pack. Example: 2.5 × 3,400,000
		// = 8,500,000, and 8.5 rounds to 8, giving 8,000,000.
		return Math.Max(Math.Round((Convert.ToDecimal(UnityEngine.Random.Range(triggerMultRange.x, triggerMultRange.y)) * App.Player.credits) / 1000000M) * 1000000M, Game.base199CreditPackSize * 0.5M);
	}

	public decimal CalculateWinGoal()
	{
		// Starts at the base pack size, which is kept when the player's max purchased package is
		// not found.
		decimal moneyMadeFromMostRecentPackageWithThisMultiplier = Game.base199CreditPackSize;

		if(PackagesManager.GetPackageById(App.Player.MaxItemPurchased) != null)
		{
			moneyMadeFromMostRecentPackageWithThisMultiplier = Math.Round((Convert.ToDecimal(UnityEngine.Random.Range(purchaseMultRange.x, purchaseMultRange.y)) * PackagesManager.GetTotalAmountByPackage(PackagesManager.GetPackageById(App.Player.MaxItemPurchased), "credits")) / 1000000M) * 1000000M;
		}

		decimal moneyMadeFromCurrentBankrollWithThisMultiplier = Math.Round((Convert.ToDecimal(UnityEngine.Random.Range(balanceMultRange.x, balanceMultRange.y)) * App.Player.credits) / 1000000M) * 1000000M;

		// The goal is the larger of a multiple of that package's credits and a multiple of the
		// balance, never below the base pack. Example: 7 × 2,000,000 = 14,000,000 against 10 ×
		// 1,200,000 = 12,000,000 gives 14,000,000.
		return Math.Max(Math.Max(moneyMadeFromMostRecentPackageWithThisMultiplier, moneyMadeFromCurrentBankrollWithThisMultiplier), Game.base199CreditPackSize);
	}
	
	public decimal CalculateWinReward()
	{
		// Reward is 25 to 40 percent of the goal: a 10,000,000 goal with 0.3 pays 3,000,000.
		decimal multiplier = Convert.ToDecimal(UnityEngine.Random.Range(.25f,.4f));
		return winGoal * multiplier;
	}
	#endregion


	#region Tracking
	private void TrackingStart()
	{
		App.Tracker.track(Events.FAST_FORTUNE_START);
	}

	private void TrackingEnd(bool win)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("win", win);
		// A reward is reported only on a win; a loss logs zero.
		args.Add("Credits Won", win ? WinReward : 0);
		args.Add("Win Goal", winGoal);

		App.Tracker.track(Events.FAST_FORTUNE_END, args, false);
	}
	#endregion
}
