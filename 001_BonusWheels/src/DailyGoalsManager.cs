/*
 * Keeps nine daily goals, three per tier, in one array where index i belongs to tier i /
 * GOALS_IN_GROUP and slot i % GOALS_IN_GROUP. Goals are rolled lazily: any read through
 * getCurrentGoalInfo on a new UTC day of the game clock replaces them, registers one challenge per
 * goal and clears the collected tiers. Completion arrives either through the progress notification
 * or through RefreshDailyGoals. Both go through Complete, which marks the goal, saves and asks the
 * goals UI for a toast. State survives restarts through one JSON string that Save writes and Load
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

// The day's goals: GROUP_COUNT tiers of GOALS_IN_GROUP goals, chosen anew each (UTC) day. Each goal is a challenge of the
// ChallengeTracker that ends with the day; a goal done is handed to the goals UI, which collects a tier's reward once all
// its goals are done. The day's goals and the tiers collected are kept in PlayerPrefs.
public class DailyGoalsManager : MonoSingletonSelfGenerating<DailyGoalsManager>
{
	public const int GROUP_COUNT = 3;
	public const int GOALS_IN_GROUP = 3;

	const string KEY_GOALS = "daily_goals";
	/// <summary>
	/// This name serves twice. It is the observer name that reaches the OnDailyGoalProgress method,
	/// and it is handed to every challenge NewGoals adds.
	/// </summary>
	const string OnGoalProgress = "OnDailyGoalProgress";

	// A tier's goals, each times the tier's number: first SPINS spins (or MACHINE_SPINS on one machine); then winning
	// WIN_BONUSES or betting BET_BONUSES periodic bonuses; then BIG_WINS big wins, FREE_SPINS free spins earned, a balance
	// BALANCE_BONUSES periodic bonuses above today's, or the Facebook task.
	const int SPINS = 25;
	const int MACHINE_SPINS = 10;
	const int WIN_BONUSES = 1;
	const int BET_BONUSES = 5;
	const int BIG_WINS = 1;
	const int FREE_SPINS = 5;
	const int BALANCE_BONUSES = 2;

	/// <summary>
	/// Until Load or NewGoals fills them, the entries are null; day then holds the default date, so
	/// the first read rolls new goals.
	/// </summary>
	private GoalInfo[] goals = new GoalInfo[GROUP_COUNT * GOALS_IN_GROUP];
	private bool[] collected = new bool[GROUP_COUNT];
	private DateTime day;

	/// <summary>
	/// A second copy destroys itself before registering or loading, so only the kept instance
	/// observes progress.
	/// </summary>
	void Awake()
	{
		CacheInstance();
		if (_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, OnGoalProgress);
		Load();
	}

	/// <summary>
	/// Every index read may roll the day over, so callers never see yesterday's goals after
	/// midnight.
	/// </summary>
	public GoalInfo getCurrentGoalInfo(int index)
	{
		if (day != DateTimeCheat.UtcNow.Date)
		{
			NewGoals();
		}
		return goals[index];
	}

	/// <summary>
	/// Catches goals whose challenge finished without the progress notification reaching this
	/// object, such as one completed before it existed.
	/// </summary>
	public void RefreshDailyGoals()
	{
		for (int i = 0; i < goals.Length; i++)
		{
			ChallengeTask challenge = ChallengeTracker.Instance.getChallenge(getCurrentGoalInfo(i).challengeId);
			if (!goals[i].completed && challenge != null && challenge.isComplete())
			{
				Complete(i);
			}
		}
	}

	/// <summary>
	/// The tier is flagged and saved before any credits are added, so it pays at most once per day.
	/// The reward is the tier's reward plus bonus; at level 1 the periodic bonus is 500, so Gold
	/// with bonus 0 pays 2000. Credits go through PlayerScore when one exists, otherwise straight
	/// to the player with a stats refresh.
	/// </summary>
	public void collectReward(int tier, int bonus)
	{
		if (collected[tier])
		{
			return;
		}
		collected[tier] = true;
		Save();
		decimal reward = DailyGoalTierManager.GetReward((DailyGoalTierManager.DailyGoalTier)tier) + bonus;
		if (MonoSingleton<PlayerScore>.Instance != null)
		{
			MonoSingleton<PlayerScore>.Instance.AddCredits(reward, 0f, false, true, Events.DAILY_GOALS);
		}
		else
		{
			App.Player.AddCredits(reward, Events.DAILY_GOALS);
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		App.Player.SaveState();
	}

	/// <summary>
	/// DefaultButton and Text goals have no action here.
	/// </summary>
	public void DispatchAction(GoalInfo info)
	{
		switch (info.uiType)
		{
			case GoalUIType.MachineButton:
				MachineStateManager_03.LaunchMachineFromAnyScene(info.machine);
				break;
			case GoalUIType.StoreButton:
				StoreController.Instance.ShowBuyWindow();
				break;
			case GoalUIType.FacebookButton:
				FacebookPlugin.PerformTask();
				break;
		}
	}

	void OnDailyGoalProgress(Notification notification)
	{
		ChallengeTask challenge = notification.data["ChallengeTask"] as ChallengeTask;
		for (int i = 0; i < goals.Length; i++)
		{
			// The null check covers progress that arrives before any goals exist; already
			// completed goals are skipped so none completes twice.
			if (goals[i] != null && goals[i].challengeId == challenge.id && !goals[i].completed && challenge.isComplete())
			{
				Complete(i);
			}
		}
	}

	private void Complete(int index)
	{
		DailyGoalsUIManager ui = MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance;
		// The UI is initialised before the toast is shown.
		ui.Init();
		goals[index].completed = true;
		Save();
		ui.ShowToastNotification(goals[index], index);
	}

	private void NewGoals()
	{
		day = DateTimeCheat.UtcNow.Date;
		// The seed is the day number, so rolling twice on one day repeats the same draws. The
		// outcome can still differ if the unlocked machines, the Facebook task or the balance have
		// changed in between.
		System.Random random = new System.Random((int)(day.Ticks / TimeSpan.TicksPerDay));
		for (int i = 0; i < goals.Length; i++)
		{
			// The scale is the tier counted from one. Index 5 makes slot 2 of the second tier with
			// scale 2.
			GoalInfo goal = Describe(MakeGoal(i / GOALS_IN_GROUP + 1, i % GOALS_IN_GROUP, random));
			bool balance = goal.type == ChallengeType.HaveAmountCredits;
			// For the credit balance goal, 1 goes in the third argument and the target in the
			// fourth; every other goal passes them the other way round.
			goal.challengeId = ChallengeTracker.Instance.addChallenge(goal.type, OnGoalProgress, balance ? 1 : goal.target, balance ? goal.target : 1, goal.machine, false, true);
			goals[i] = goal;
		}
		// A new day reopens every tier's reward.
		collected = new bool[GROUP_COUNT];
		Save();
		App.Tracker.track(Events.DAILY_GOALS_TURNOVER);
		if (MonoSingleton<DailyGoalsUIManager>.Instance != null)
		{
			// Init(true) refreshes an existing goals UI with the new goals.
			MonoSingleton<DailyGoalsUIManager>.Instance.Init(true);
		}
	}

	private GoalInfo MakeGoal(int scale, int slot, System.Random random)
	{
		decimal bonus = Economy.periodicCreditBonus;
		GoalInfo goal = new GoalInfo();
		if (slot == 0)
		{
			List<LevelDefinition> machines = UnlockedMachines();
			goal.type = ChallengeType.Spin;
			// When a machine is unlocked, half the draws pick one at random; otherwise the spins
			// count on any machine.
			goal.machine = machines.Count > 0 && random.Next(2) == 0 ? machines[random.Next(machines.Count)].levelName : string.Empty;
			// For example, a third-tier goal on one machine needs 30 spins, and one on any machine
			// needs 75.
			goal.target = (goal.machine.Length > 0 ? MACHINE_SPINS : SPINS) * scale;
		}
		else if (slot == 1)
		{
			bool win = random.Next(2) == 0;
			goal.type = win ? ChallengeType.Win : ChallengeType.Bet;
			// At level 1 the bonus is 500, so a second-tier bet goal needs 500 × 5 × 2 = 5000
			// credits.
			goal.target = bonus * (win ? WIN_BONUSES : BET_BONUSES) * scale;
		}
		else
		{
			ChallengeType[] kinds = { ChallengeType.BigWin, ChallengeType.FreeSpinsEarned, ChallengeType.HaveAmountCredits, ChallengeType.FacebookTask };
			// The Facebook task, last in the list, can be drawn only while a task is available.
			goal.type = kinds[random.Next(string.IsNullOrEmpty(FacebookPlugin.AvailableTask) ? kinds.Length - 1 : kinds.Length)];
			switch (goal.type)
			{
				case ChallengeType.BigWin:
					goal.target = BIG_WINS * scale;
					break;
				case ChallengeType.FreeSpinsEarned:
					goal.target = FREE_SPINS * scale;
					break;
				case ChallengeType.HaveAmountCredits:
					// The target is measured from the balance at roll time. With 10000 credits and
					// bonus 500, the first tier asks for 11000.
					goal.target = Math.Ceiling(App.Player.credits + bonus * BALANCE_BONUSES * scale);
					break;
				default:
					goal.target = 1;
					break;
			}
		}
		return goal;
	}

	/// <summary>
	/// Rebuilds text and button from type, target and machine alone, which lets Load store only
	/// those fields.
	/// </summary>
	private static GoalInfo Describe(GoalInfo goal)
	{
		string amount = goal.target.ToString(Game.numberFormatInt);
		goal.uiType = GoalUIType.DefaultButton;
		goal.buttonDescription = Localization.Localize("play_upper", "PLAY");
		switch (goal.type)
		{
			case ChallengeType.Spin:
				if (goal.machine.Length > 0)
				{
					LevelDefinition level = UnlockedMachines().Find(l => l.levelName == goal.machine);
					goal.uiType = GoalUIType.MachineButton;
					// The machine's display name is used when found and non-empty; otherwise the
					// stored level name is shown.
					goal.description = string.Format(Localization.Localize("goal_spin_machine", "Spin {0} Times on {1}"), amount, level != null && !string.IsNullOrEmpty(level.displayName) ? level.displayName : goal.machine);
				}
				else
				{
					goal.description = string.Format(Localization.Localize("goal_spin", "Spin {0} Times"), amount);
				}
				break;
			case ChallengeType.Win:
				goal.description = string.Format(Localization.Localize("goal_win", "Win {0} Credits"), amount);
				break;
			case ChallengeType.Bet:
				goal.description = string.Format(Localization.Localize("goal_bet", "Bet {0} Credits"), amount);
				break;
			case ChallengeType.BigWin:
				goal.uiType = GoalUIType.Text;
				goal.description = string.Format(Localization.Localize("goal_big_wins", "Get {0} Big Wins"), amount);
				break;
			case ChallengeType.FreeSpinsEarned:
				goal.uiType = GoalUIType.Text;
				goal.description = string.Format(Localization.Localize("goal_free_spins", "Earn {0} Free Spins"), amount);
				break;
			case ChallengeType.HaveAmountCredits:
				goal.uiType = GoalUIType.StoreButton;
				goal.description = string.Format(Localization.Localize("goal_have_credits", "Have {0} Credits"), amount);
				break;
			default:
				goal.uiType = GoalUIType.FacebookButton;
				goal.buttonDescription = Localization.Localize("facebook_upper", "FACEBOOK");
				goal.description = Localization.Localize("goal_facebook_connect", "Connect To Facebook");
				break;
		}
		return goal;
	}

	/// <summary>
	/// Machines unlocked at the player's level, without game events. The list is empty when no
	/// LevelManager is in the scene.
	/// </summary>
	private static List<LevelDefinition> UnlockedMachines()
	{
		List<LevelDefinition> machines = new List<LevelDefinition>();
		LevelManager manager = FindObjectOfType<LevelManager>();
		if (manager != null && manager.levels != null)
		{
			foreach (LevelDefinition level in manager.levels)
			{
				if (level != null && level.unlockLevel <= App.Player.level && !level.isGameEvent)
				{
					machines.Add(level);
				}
			}
		}
		return machines;
	}

	private void Load()
	{
		Dictionary<string, object> saved = Json.Deserialize(PlayerPrefs.GetString(KEY_GOALS, "{}")) as Dictionary<string, object>;
		// With nothing saved, the goals stay null and the next read rolls new ones.
		if (saved == null || !saved.ContainsKey("day"))
		{
			return;
		}
		List<object> savedCollected = (List<object>)saved["collected"];
		List<object> savedGoals = (List<object>)saved["goals"];
		for (int i = 0; i < collected.Length; i++)
		{
			collected[i] = (bool)savedCollected[i];
		}
		for (int i = 0; i < goals.Length; i++)
		{
			Dictionary<string, object> g = (Dictionary<string, object>)savedGoals[i];
			GoalInfo goal = new GoalInfo();
			goal.type = (ChallengeType)Convert.ToInt32(g["type"]);
			goal.target = decimal.Parse(g["target"].ToString(), CultureInfo.InvariantCulture);
			goal.machine = g["machine"].ToString();
			goal.challengeId = Convert.ToInt32(g["challengeId"]);
			goal.completed = (bool)g["completed"];
			goals[i] = Describe(goal);
		}
		// day is restored last. A save from an earlier day is therefore replaced on the next read.
		day = new DateTime(long.Parse(saved["day"].ToString()), DateTimeKind.Utc);
	}

	private void Save()
	{
		List<object> savedGoals = new List<object>();
		foreach (GoalInfo goal in goals)
		{
			savedGoals.Add(new Dictionary<string, object>
			{
				{ "type", (int)goal.type },
				{ "target", goal.target.ToString(CultureInfo.InvariantCulture) },
				{ "machine", goal.machine },
				{ "challengeId", goal.challengeId },
				{ "completed", goal.completed }
			});
		}
		// Day ticks go out as a string so Load parses the whole long back. Targets are stored as
		// invariant strings so they parse the same in any culture.
		PlayerPrefs.SetString(KEY_GOALS, Json.Serialize(new Dictionary<string, object> { { "day", day.Ticks.ToString() }, { "collected", collected }, { "goals", savedGoals } }));
		PlayerPrefs.Save();
	}
}
