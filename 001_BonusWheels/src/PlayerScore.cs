/*
 * Keeps the player's credits and experience in step with the game UI as a single instance, since
 * Awake destroys duplicates. Credit changes go to App.Player first, then to the challenge tracker
 * and analytics, and screens refresh when UpdatePlayerStats is posted. AddExp passes gains through
 * a cap, the rested pool and active multipliers but only flags a level-up; CheckForLevelUp must
 * then run to raise the level, give rewards and open popups. UpdateExperienceUI animates
 * displayExp toward the real total for the labels and slider, and collected bonuses pay credits
 * and refill the rested pool that ApplyRest spends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PlayerScore : MonoSingleton<PlayerScore>
{
	private const int MAX_COUNT_TIME = 4; // seconds
	
	// Prefs
	private static decimal displayCredits = 0;
	
	private bool displayCreditsPaused = false;
	private decimal displayExp = 0;
	public bool spinOnMaxBet = false;
	public bool useDecimals = false;
	public bool forceFastExp = false;
	public bool forceNoExp = false;
	/// <summary>
	/// Experience per second for the bar animation; each UpdateExperienceUI run recomputes it.
	/// </summary>
	private decimal updateExpSpeed = 2;
	public decimal decimalDivider = 10;
	/// <summary>
	/// Set by AddExp when experience reaches Economy.xpNeeded and cleared only at the end of
	/// CheckForLevelUp; read through isLevelingUp.
	/// </summary>
	private bool checkForLevelUp = false;
	private decimal secretGiftAmount = 0;
	private float timeUntilCountUpComplete;

	public bool isLevelingUp
	{
		get { return checkForLevelUp; }
	}

	void Awake ()
	{
		CacheInstance();
		
		// destroy game object if is not the singleton
		if (PlayerScore._Instance != this)
		{
			// A second copy destroys its whole GameObject, so the instance cached by CacheInstance
			// stays the only one.
			Destroy(this.gameObject);
		}
			
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCollectBonus");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCollectMegaBonus");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
		NotificationCenter.DefaultCenter.AddObserver(this, "FirstCoinHasReachedDestination");
	}
	
	public static bool NewBetIsAvailable = false;
	public GameObject newBetShine;
	public bool usingCollectIncrease = false;	
	
	private bool ftuxOutOfCredits = true;
	
	private string localizedNextLevel = "Next Level:";

	void Start()
	{
		ClearNewBetAvailable();
		// Starting just below the real total makes the UpdateExperienceUI loop run once, so the
		// level and experience labels and the slider are drawn on load even with no gain.
		displayExp = App.Player.experience - 0.01m;
		StartCoroutine(UpdateExperienceUI(0f));
		localizedNextLevel = Localization.Localize("Next Level:");
		UpdateCreditsTextNow();
	}
	
	/*
	 * Returns a value based upon a given percentage
	 */
	public decimal GetBetFromPercentage(decimal percent, decimal minCreds, decimal maxCreds)
	{
		// Credits are clamped to maxCreds and then raised to minCreds, so minCreds wins if the two
		// cross.
		decimal creds = Math.Max(Math.Min(App.Player.credits, maxCreds), minCreds);
		decimal amount = creds * percent / MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.betBaseMult;
		int decimals = 0;
		// Keeps only the two leading digits: credits 12345, percent 0.1 and betBaseMult 1 give
		// 1234.5, divided down to 12.345 with decimals 2, truncated to 12 and scaled back to 1200.
		// Amounts under 100 are only truncated.
		while (amount >= 100)
		{
			amount /= 10;
			decimals++;
		}
		amount = Math.Truncate(amount);
		while (decimals > 0)
		{
			amount *= 10;
			decimals--;
		}
		return amount;
	}

	public static void SetDisplayCredits (decimal amt)
	{
		displayCredits = amt;
	}

	public void AddCredits (decimal num)
	{
		// Unlike the delayed overload, this posts no UpdatePlayerStats, so on-screen credits
		// refresh only when something else posts it.
		App.Player.AddCredits(num, "Not Tracked");
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.CreditBalance(App.Player.credits);
		App.Tracker.superProperty(Events.CURRENT_CREDITS, App.Player.credits.ToString());
	}

	public void AddCredits (decimal num, float updateDelay, bool tournamentMode = false, bool postNotification = true, string sourceOfCredits = "Not Tracked")
	{
		// Tournament winnings go only to the tournament score; player credits, tracking and
		// notifications are left untouched.
		if (tournamentMode)
		{
			Game.tournamentPlayer.score += num;
			return;
		}
		// Snapshot of the balance before the addition, held in the same static field that
		// SetDisplayCredits writes.
		displayCredits = App.Player.credits;
		App.Player.AddCredits(num, sourceOfCredits);
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.CreditBalance(App.Player.credits);

		// The balance changes at once either way; only the UpdatePlayerStats notification and the
		// analytics property wait for the delay.
		if (updateDelay > 0)
		{
			StartCoroutine(yieldUpdatePlayerWithCredits(num, updateDelay, postNotification));
		}
		else
		{
			UpdatePlayerWithCredits(num, postNotification);
		}
	}

	System.Collections.IEnumerator yieldUpdatePlayerWithCredits(decimal num, float updateDelay, bool postNotifcation)
	{
		yield return new WaitForSeconds(updateDelay);
		UpdatePlayerWithCredits(num, postNotifcation);
	}

	private void UpdatePlayerWithCredits(decimal num, bool postNotification)
	{
		if (postNotification)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		App.Tracker.superProperty(Events.CURRENT_CREDITS, App.Player.credits.ToString());
	}

	public void RemoveCredits (decimal num)
	{
		// Removal is an addition of the negated amount, so a negative num adds credits.
		App.Player.AddCredits(-num);
		UpdateCreditsDisplays(false);
		// The credits are already deducted and displays notified, so a tracking exception is
		// logged instead of escaping.
		try
		{
			Dictionary<string, object> arg = new Dictionary<string, object>();
			arg.Add("Consumable Used", "Credits");
			arg.Add("Count", num.ToString()); // track the amount of credits used
			App.Tracker.track(Events.CREDITS_VALUE, arg);
			App.Tracker.superProperty(Events.CURRENT_CREDITS, App.Player.credits.ToString());
		}
		catch (Exception e)
		{
			Debug.LogError("Error / Exception while tracking in PlayerScore.RemoveCredits(" + num + ")");
			Debug.LogException(e);
		}
		
	}

	public void SetCredits (decimal num)
	{
		App.Player.SetCredits(num);
		UpdateCreditsDisplays(false);
	}

	public void UpdateCreditsDisplays (bool animated = true, float updateDelay = 0f)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		
		// Outside the game scene, or while credits stay at or below the low-credits threshold, the
		// credits prompt is left open.
		if (Game.currentScene == Game.GameScenes.game && GameControlUI.Instance != null && App.Player.credits > GameControlUI.Instance.lowCreditsThreshold)
			GameControlUI.Instance.InvokeCloseCreditsPrompt(2);      
	}
	
	public void UpdateCreditsTextNow()
	{
		UpdateCreditsDisplays(false);
	}
	
	public void creditsUpdatePause (bool state)
	{
		displayCreditsPaused = state;
	}
	
	public void creditsUpdateUnpause()
	{
		creditsUpdatePause(false);
	}
	
	void updateCreditsTextNow ()
	{

	}
	
	public static decimal restedMult	= 2;
	public static decimal restedExp		= 0;
	/// <summary>
	/// Multiplies experience by restedMult while the rested pool lasts. With restedMult 2 and
	/// restedExp 100, a gain of 30 becomes 60 and leaves 70 in the pool; a gain of 150 becomes 150
	/// + 100 × 1 = 250 and empties it. The pool is filled by the bonus collect handlers.
	/// </summary>
	private decimal ApplyRest(decimal exp)
	{
		if (Economy.rubySymbolsPerSpinPercent > 0) // Disable rest to prevent ruby farming
		{
			restedExp = 0;
		}
		if (restedExp <= 0)
			return exp;
		
		if (exp < restedExp)
		{
			restedExp -= exp;
			exp *= restedMult;
		}
		else
		{
			exp += (restedExp * (restedMult - 1));
			restedExp = 0;
		}
		return exp;
	}

	public void SetExp(decimal num)
	{
		// With no experience label, nothing happens, not even storing num.
		if (GameControlUI.Instance.expLabel == null)
			return;
		// Shows floor(displayExp / xpNeeded × 100) capped at 100, so 450 of 1000 shows 45; the %
		// sign is added only when rubySymbolsPerSpinPercent is zero or below.
		displayExp = num;
		// HACK: Overwrite percent if this is an exp level
		if (Economy.rubySymbolsPerSpinPercent <= 0)
			GameControlUI.Instance.expLabel.text = string.Format("{0:N0}%", Mathf.Min(Mathf.Floor(ExperiencePercent() * 10000 / 100), 100));
		else
			GameControlUI.Instance.expLabel.text = string.Format("{0:N0}", Mathf.Min(Mathf.Floor(ExperiencePercent() * 10000 / 100), 100));
	}


	public void AddExp(decimal num)
	{
		// Decrease rapid leveling
		num = Math.Min(num, Economy.xpNeeded * Economy.xpThrottle);
		num = ApplyRest(num);
		// test for double/triple experience specials
		if (SpecialsManager.IsActive(SpecialsManager.double_xp))
		{
			// The multipliers stack: double and triple specials together give ×6, and each later
			// one multiplies again.
			num = num * 2;
		}
		
		if (SpecialsManager.IsActive(SpecialsManager.triple_xp))
		{
			num = num * 3;
		}
		
		// Each AddExp call uses up one double-XP spin, whatever the amount.
		if (Game.double_xp_spins > 0)
		{
			num = num * 2;
			Game.double_xp_spins--;
		}
		
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale8_2xXP))
		{
			num = num * 2;
		}
		
		// Overrides everything above; with xpNeeded 1000 the gain is 501, so two calls from zero
		// cross the threshold.
		if (forceFastExp)
		{
			num = Economy.xpNeeded/2+1;
		}
		// Checked last, so it wins over forceFastExp.
		if (forceNoExp)
		{
			num = 0;
		}
		
		App.Player.experience += num;

		// check for level up
		decimal xpLeft = App.Player.experience - Economy.xpNeeded;
		// Only flags the level-up; the level change and rewards wait for CheckForLevelUp.
		if (xpLeft >= 0)
		{
			checkForLevelUp = true;
		}

		// Animates the bar after 0.8 seconds; UpdateExperienceUI exits at once outside the game
		// scene.
		StartCoroutine(UpdateExperienceUI(0.8f));
	}
	
	public void CheckForLevelUp()
	{
		Player player = App.Player;
		// Raises the level by at most one per call: with xpNeeded 1000 and experience 1300, the
		// level goes up by one and 300 carries over.
		decimal xpLeft = player.experience - Economy.xpNeeded;
		if (xpLeft >= 0)
		{
			displayExp = 0;
	
			// level up
			player.level += 1;
			SlotsEngine.WaitForLevelUp = true;
			
			// secret gift animation coins are shown in the level up ui
			if (FeatureLocker.FeatureExists(FeatureLockerConfig.FeatureNames.SECRET_GIFT) && 
			    App.Player.level == Economy.nextSecretCreditBonusLevel)
			{
				// The amount is read before Economy.setLevel runs but against the already
				// incremented level, and is handed to the secret gift window below.
				secretGiftAmount = Economy.GetSecretCreditBonus();
			}
	
			Economy.setLevel(player.level);
			// Leftover experience is capped one below Economy.xpNeeded as read after setLevel, so
			// it never fills the new level outright.
			player.experience = Math.Min(xpLeft, Economy.xpNeeded-1);
			player.SaveState();
	
			if (secretGiftAmount != 0)
			{
				SecretGiftAnimation secretGiftAnimation = ConnectionlessPopupManager.EnableWindow<SecretGiftAnimation>(128);
				secretGiftAnimation.UpdateSecretGift(secretGiftAmount);
				// Cleared after use so the next level-up starts with no pending gift.
				secretGiftAmount = 0;
				Economy.SecretGiftCollected();
			}
	
			// Unlock Achievements
			// 7 - Unlocked Mega Collect & Playtime Bonus
			if (player.level >= 7)
				AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_REACH_LEVEL_7);
			
			// Reports the same figure addRewardsToPlayer computes; no credits are granted here.
			trackLevelUp(Economy.levelCreditBonus * (SpecialsManager.IsActive(SpecialsManager.double_levelup_reward)? 2: 1));
	
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelUp");
			
			if (MapHandler.Instance != null)
			{
				MapHandler.Instance.QueueShowMap();
			}
			
			// When a map handler exists the map is queued and the window opens with false; the
			// clubs contribution also needs the map.
			GameControlUI.Instance.ShowLevelUpWindow(MapHandler.Instance == null);
			if (MapHandler.Instance != null && FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUBS, 12, true))
				ClubManager.contribute (ClubManager.ClubPointsEarned_LevelUp * ClubManager.ClubPointsMultiplier, ContributionCondition.LEVEL_UP);
			
			BonusPerk.Refresh();
			BonusPerk.CheckBonusPerkReward();
	
			MonoSingletonSelfGenerating<SaveGameManager>.Instance.showSaveProgressAdvice();
	
			TryShowNewlyUnlockedMachine();
			
			TryShowGiftOrTeaser();
			
			// update preview window
			if (Economy.incMaxBet)
			{
				BetControls.Instance.UpdateBetPopupChoices(false);
				PlayerScore.Instance.SetNewBetAvailable();
			}
	
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.LeveledUp(player.level);
		
			// With zero experience, a displayExp of 0 would not be below it, so -1 forces one pass
			// of the animation loop to redraw the bar empty.
			if (App.Player.experience == 0)
			{
				displayExp = -1;
			}
			
			StartCoroutine(UpdateExperienceUI(0f));
		}
		
		// Cleared whether or not a level was gained.
		checkForLevelUp = false;
	}
	
	private void TryShowNewlyUnlockedMachine()
	{
		// No unlock popups during tournament play or right after it.
		if (Game.tournamentMode || Game.wasPlayingTournamentMode)
			return;

		string isNewlyUnlocked = LevelManager.getNewlyUnlockedMachine(App.Player.level);
		// An empty or null result means this level unlocks no machine.
		if (string.IsNullOrEmpty(isNewlyUnlocked)) {
			return;
		}

		// Show the New Machine Unlocked window, but not for upcoming machines
		if (SlotsApp.game == GlobalGameNames.GameNames.Hit_It_Rich
			&& SlotsApp.umbrellaGame == UmbrellaGames.GameNames.HIR_Main_Game)
		{
			// if the machine has already been unlocked than the timed sale was already shown
			if (LevelManager.isMachineComingsoon(LevelManager.Instance.GetLevelDefinition(isNewlyUnlocked)))
			{
				// don't show new machine popup - the sale has already been shown.
				return;
			}
			// make sure that this game is only showing the new machine window if there's no sale active
			if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale5_UnlockMachines))
				return;
			
			
			// handle next window enable
			MachineUnlockedShowNextWindow window = ConnectionlessPopupManager.GetWindow<MachineUnlockedShowNextWindow>();
			// In both branches the window opens only if it exists and is enabled for this game, at
			// ten above the default priority.
			if (window && window.EnabledInThisGame())
			{
				ConnectionlessPopupManager.EnableWindow<MachineUnlockedShowNextWindow>(OtherWindowsManager.WindowAttributes.DefaultPriorityIndex + 10);
				window.SetGame(isNewlyUnlocked, LevelManager.getNextToBeUnlockedMachine(App.Player.level));
			}
			
		}
		else
		{
			NewMachineUnlockedWindow window = ConnectionlessPopupManager.GetWindow<NewMachineUnlockedWindow>();
			if (window && window.EnabledInThisGame())
			{
				ConnectionlessPopupManager.EnableWindow<NewMachineUnlockedWindow>(OtherWindowsManager.WindowAttributes.DefaultPriorityIndex + 10);
				window.SetGame(isNewlyUnlocked);
			}
		}
	}
	
	private void TryShowGiftOrTeaser()
	{
		// The teaser appears on every level-up below level 5 while the feature exists, except in
		// Shark_Bite.
		if (FeatureLocker.FeatureExists(FeatureLockerConfig.FeatureNames.SECRET_GIFT) && 
		    App.Player.level < 5 && 
		    SlotsApp.game != GlobalGameNames.GameNames.Shark_Bite)
		{
			ConnectionlessPopupManager.EnableWindow<SecretGiftTeaser>(OtherWindowsManager.WindowAttributes.DefaultPriorityIndex + 20);
		}
	}
	
	public int addBonusIncreaseReward()
	{
		return 0;
	}

	public decimal addRewardsToPlayer()
	{
		// Credits go straight to App.Player, skipping the challenge tracker and analytics calls
		// that AddCredits makes; the possibly doubled amount is returned.
		decimal reward = Economy.levelCreditBonus;
		
		if (SpecialsManager.IsActive(SpecialsManager.double_levelup_reward))
		{
			reward = reward * 2;
		}
			
		App.Player.AddCredits(reward);
		Debug.Log("addRewardsToPlayer");
			
		UpdateCreditsDisplays(true, 2.5f);
		return reward;
	}
	
	public void trackLevelUp(decimal creditsRewarded)
	{
		string newLevel = App.Player.level.ToString();
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("Level", newLevel);
		App.Tracker.track(Events.CURRENT_LEVEL, arg);
		App.Tracker.superProperty(Events.CURRENT_LEVEL, newLevel);
		App.Tracker.peopleProperty(Events.CURRENT_LEVEL, newLevel);
		// Reaching level 2 also marks the first-time experience as completed.
		if(App.Player.level == 2)
		{
			Dictionary<string, object> arg2 = new Dictionary<string, object>();
			arg2.Add("Count", "1");
			App.Tracker.track(Events.FTUX_COMPLETED, arg2);
		}
		
		Dictionary<string, object> arg3 = new Dictionary<string, object>();
		arg3.Add("Amount", creditsRewarded.ToString());
		App.Tracker.track(Events.LEVELUP_CREDITS, arg3);
		
		Dictionary<string, object> arg4 = new Dictionary<string, object>();
		arg4.Add("Current Level", App.Player.level);
		App.Tracker.track(Events.LEVEL_UP, arg4);
	}
	
	public void ResetToDefaultLevel()
	{
		displayExp = 0;
		App.Player.level = 1;
		Economy.setLevel(1);
		BonusPerk.Refresh();

		// Credits are set after Economy.setLevel(1) has run, so initialCredits is read at level 1.
		App.Player.SetCredits(Economy.initialCredits);
		App.Player.experience = 0;
		App.Player.TotalPurchase = 0;

		// Reset BIGWIN and FREESPIN related repeats chances!!
		App.Player.PLAYER_STATS.Remove("forcedScatter");
		App.Player.PLAYER_STATS.Remove("forcedMinigame");
		App.Player.PLAYER_STATS.Remove("forcedStairway");
		App.Player.PLAYER_STATS.Remove("forcedBigwin");

		// Reset Currency Mode pick stats!!
		CurrencyMode.resetData();
		if (QueensFavorManager.Instance)
			QueensFavorManager.Instance.ResetFavor();
		
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	public void ResetPurchaseStatus()
	{
		App.Player.MaxItemPurchased = " ";
		App.Player.TotalPurchase = 0.0f;
		App.Player.no_ads = 0;

		App.Player.SaveState();
	}

	//Adds exp to the level bar overtime / animation etc~
	//revamped in 2.0

	public IEnumerator UpdateExperienceUI(float delay)
	{
		// Exits at once outside the game scene or with no control UI, leaving displayExp
		// unchanged.
		if (GameLevelLoadLogic.GetCurrentLoadedScene() != Game.GameScenes.game || !GameControlUI.Instance)
		{
			yield break;
		}
				
		if (delay > 0.001f)
		{
			yield return new WaitForSeconds(delay);
		}


		if (App.Player.experience != displayExp && GameControlUI.Instance.expSliderEffect != null)
		{
			GameControlUI.Instance.expSliderEffect.StartEffect();
		}

		// Speed equals the gap, with a floor of 1 per second, so the bar catches up in about one
		// second: displayExp 200 and experience 700 give 500 per second.
		updateExpSpeed = Math.Max(Math.Abs(App.Player.experience - displayExp), 1);

		// Only rising values animate; if displayExp is above the real total, the loop is skipped
		// and only the slider is set below.
		while (displayExp < App.Player.experience)
		{
			displayExp += (decimal)UnityEngine.Time.deltaTime * updateExpSpeed;
			if (displayExp > App.Player.experience)
			{
				displayExp = App.Player.experience;
			}
			if (GameControlUI.Instance.expLabel)
			{
				if (Economy.rubySymbolsPerSpinPercent <= 0)
					GameControlUI.Instance.expLabel.text = string.Format("{0:N0}%", Mathf.Min(Mathf.Floor(ExperiencePercent() * 10000 / 100), 100));
				else
					GameControlUI.Instance.expLabel.text = string.Format("{0:N0}", Mathf.Min(Mathf.Floor(ExperiencePercent() * 10000 / 100), 100));
			}
			if (GameControlUI.Instance.levelLabel)
			{

				GameControlUI.Instance.levelLabel.text = App.Player.level.ToString("n0");
			}
			if (GameControlUI.Instance.nextLevelLabel)
			{
				GameControlUI.Instance.nextLevelLabel.text = Economy.xpNeeded.ToString("n0");
			}
			if (GameControlUI.Instance.expSlider)
			{
				// Any positive experience shows at least 1% of the slider.
				if (App.Player.experience > 0)
				{
					GameControlUI.Instance.expSlider.sliderValue =  Mathf.Max(ExperiencePercent(), .01f);
				}
				else
				{
					GameControlUI.Instance.expSlider.sliderValue =  0;
				}
			}
			yield return null;
		}

		if (GameControlUI.Instance.expSlider != null)
		{
			GameControlUI.Instance.expSlider.sliderValue = Mathf.Max(ExperiencePercent(), .01f);
		}

		if (GameControlUI.Instance.expSliderEffect != null)
		{
			GameControlUI.Instance.expSliderEffect.StopEffect();
		}
	}

	/// <summary>
	/// Updates the player level UI.
	/// </summary>
	public void UpdatePlayerLevelText ()
	{
		if (GameControlUI.Instance == null)
			return;
		if (GameControlUI.Instance.levelLabel)
		{
			GameControlUI.Instance.levelLabel.text = App.Player.level.ToString("n0");
		}
		if (GameControlUI.Instance.nextLevelLabel)
		{
			GameControlUI.Instance.nextLevelLabel.text = Economy.xpNeeded.ToString("n0");
		}
	}
	
	public float ExperiencePercent()
	{
		// A negative displayExp, such as the -1 set by CheckForLevelUp, reads as 0.
		return Mathf.Max((float)(displayExp/Economy.xpNeeded), 0);
	}
	
	/// <summary>
	/// new implementation where we draw the credits in the ui animation in the level up window
	/// </summary>
	public void OnCollectBonus(Notification notification)
	{
		Debug.Log("OnCollectBonus notification");

		int totalBonus = 0;
		
		// sizzler coins have the amount attached as a data dictionary param
		if (notification.data != null)
		{
			// The data must hold an "amount" entry that unboxes to int.
			totalBonus = (int) notification.data["amount"];
		}
		else
		{
			totalBonus = Economy.periodicCreditBonus;
		}
		// A MachineLeveling instance, when found, replaces either amount with its own total and is
		// told what to show.
		MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, null) as MachineLeveling;
		if (machineLeveling != null)
		{
			totalBonus = machineLeveling.getTotalBonus();
			machineLeveling.totalBonusCreditsShow = totalBonus;
		}

		Debug.Log("adding bonus credits " + totalBonus);

		// Paid after 0.6 seconds without posting UpdatePlayerStats.
		AddCredits(totalBonus, 0.6f, false, false);
		// Each collected bonus also adds its credit value to the rested experience pool spent by
		// ApplyRest.
		restedExp += totalBonus;
	}
	
	public void OnCollectMegaBonus(Notification notification)
	{
		// Unlike OnCollectBonus, data must be present; any extra machine-leveling bonus is added,
		// and the payout posts UpdatePlayerStats.
		int totalBonus = (int)notification.data["amount"];
		
		MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, null) as MachineLeveling;
		if (machineLeveling != null)
		{
			totalBonus += machineLeveling.getTotalExtraBonus();
		}
		
		if (machineLeveling)
		{
			machineLeveling.totalBonusCreditsShow = totalBonus;
		}
		
		Debug.Log("adding bonus credits " + totalBonus);		
		AddCredits(totalBonus, 0.6f, false, true);
		restedExp += totalBonus;
	}
	
	public void OnStoreClose()
	{
		UpdateCreditsDisplays(true, 0);
	}
	
	public void FirstCoinHasReachedDestination()
	{
		UpdateCreditsDisplays(true, 0);
	}
	
	public void UpdateCreditsByEvent()
	{
		UpdateCreditsDisplays(true, 0);
	}
	
	public void SetNewBetAvailable()
	{
		// The static flag and the shine renderer are set together; Start clears both.
		NewBetIsAvailable = true;
		
		if (newBetShine)
		{
			newBetShine.GetComponent<Renderer>().enabled = true;
		}
	}
	
	public void ClearNewBetAvailable()
	{
		NewBetIsAvailable = false;
		
		if (newBetShine)
		{
			newBetShine.GetComponent<Renderer>().enabled = false;
		}
	}
}
