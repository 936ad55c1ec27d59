/*
 * Tracks the player's place in the achievement level sequence. indexOfCurrentLevel is the last
 * level reached, and indexOfLevelInProgress is the next level, whose copy in
 * inProgressAchievementLevel records per-task completion. Awake loads the asset, restores state
 * from PlayerPrefs, registers the level's tasks with ChallengeTracker, checks them and saves.
 * Tracker progress arrives through GainedProgressCallback. Each finished task posts
 * OnTaskCompleted and saves; when every task in the level is done, both indices advance and the
 * next level is set up one frame later. Successful profile responses can move the player forward
 * to the server's level, never back. When both indices sit on the last level, the in-progress
 * level is marked completed and has no tasks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AchievementLevelingManager : MonoSingletonSelfGenerating<AchievementLevelingManager>, IFeature
{
	private const string KEY_current_save = "abl_current_level";
	private const string KEY_level_current = "abl_curr_level_key";
	private const string KEY_level_inprogress = "ach_level_key";

	/// <summary>
	/// Equals the name of the GainedProgressCallback method. LoadDefinition observes this name, and
	/// SubscribeToCurrentChallenges passes it to ChallengeTracker.
	/// </summary>
	private const string OnGainedProgress = "GainedProgressCallback";
	public const string OnTaskCompleted = "OnTaskCompleted";
	public const string OnServerUpdate = "OnServerUpdate";

	private AchievementLevelingDefinitions achievementsDefinition;

	[SerializeField] private int indexOfCurrentLevel = 0;
	[SerializeField] private int indexOfLevelInProgress = 0;
	/// <summary>
	/// Built from a definition's JSON, so setting completion flags never changes the loaded asset.
	/// </summary>
	[SerializeField] private AchievementLevel inProgressAchievementLevel;

	public AchievementLevel GetDefinitionForIndex(int index)
	{
		return achievementsDefinition.levels[index];
	}

	public int LevelInProgressIndex { get { return indexOfLevelInProgress; } }
	public AchievementLevel LevelInProgress { get { return inProgressAchievementLevel; } }

	public int CurrentLevelIndex { get { return indexOfCurrentLevel; } }
	public AchievementLevel CurrentLevelDefinition { get { return achievementsDefinition.levels[indexOfCurrentLevel]; } }
	public string GetLevelNameForIndex(int level) { return achievementsDefinition.levels[level].Name; }

	public string GetProgress() { return string.Format("{0}/{1}", inProgressAchievementLevel.CompletedTasks(), inProgressAchievementLevel.tasks.Length); }

	/// <summary>
	/// Compares tasks by type, multiplier and target through AchievementTask.equals, and returns
	/// the first matching level index or −1.
	/// </summary>
	public int LevelIndexOfTask(AchievementTask task)
	{
		for (int i = 0; i < this.achievementsDefinition.levels.Length; i++)
		{
			AchievementTask[] tasks = this.achievementsDefinition.levels[i].tasks;
			foreach (AchievementTask t in tasks)
			{
				if (t.equals(task))
				{
					return i;
				}
			}
		}
		return -1;
	}

	/************************
	 * manager setup
	 */
	void Awake()
	{
		// The feature removes its own object in the UCLobby game, before registering or loading
		// anything.
		if (!IsAvailable)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}

		FD.RegisterManager(this);
		LoadData();
	}

	private bool initialized = false;
	private void LoadData()
	{
		// Guards against registering observers and challenges twice.
		if (initialized)
		{
			return;
		}

		NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");

		LoadDefinition();
		LoadCurrentState();
		SubscribeToCurrentChallenges();
		CheckCurrentChallenges();
		SaveCurrent();

		initialized = true;
	}

	private void OnProfileResponse(Notification notif)
	{
		if (!notif.data.Contains("success"))
		{
			return;
		}

		if (!(bool)notif.data["success"])
		{
			return;
		}
		// ResetLevel sets this flag so that the next successful profile response is skipped once.
		if (resetHackUsed)
		{
			resetHackUsed = false;
			// this call happens twice - for some reason
			return;
		}

		PlayerProfile profile = MonoSingletonSelfGenerating<SocialManager>.Instance.GetCachedProfile("me");
		if (profile == null)
		{
			return;
		}

		int achievementLevel = profile.AchievementLevel;

		// Only a server level above the local one is applied.
		if (CurrentLevelIndex >= achievementLevel)
		{
			return;
		}

		// With 10 levels, a server level of 3 gives current 3 and in-progress 4. A server level of
		// 20 gives 9 and 9, which leaves a completed level with no tasks.
		indexOfCurrentLevel = Math.Min(Math.Max(0, achievementLevel), achievementsDefinition.levels.Length - 1);
		indexOfLevelInProgress = Math.Min(indexOfCurrentLevel + 1, achievementsDefinition.levels.Length - 1);
		// The copy is flagged new only when a level lies ahead, so SubscribeToCurrentChallenges
		// registers its tasks.
		inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);
		if (indexOfCurrentLevel == indexOfLevelInProgress)
		{
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}

		SubscribeToCurrentChallenges();
		CheckCurrentChallenges();
		SaveCurrent();

		// AchievementLevelUIHandler turns this into a delayed OnUpdate.
		NotificationCenter.DefaultCenter.PostNotification(this, OnServerUpdate);
	}

	private void LoadDefinition()
	{
		achievementsDefinition = Resources.Load<AchievementLevelingDefinitions>("prefabs/AchievementLeveling/AchievementLevelingDefinitions");
		NotificationCenter.DefaultCenter.AddObserver(this, OnGainedProgress);
	}

	private void LoadCurrentState()
	{
		indexOfCurrentLevel = PlayerPrefs.GetInt(KEY_level_current, 0);
		indexOfCurrentLevel = Math.Min(Math.Max(0, indexOfCurrentLevel), achievementsDefinition.levels.Length - 1);
		// The in-progress index defaults to 1 and is never below 1. Each index is clamped on its
		// own, so a saved pair need not differ by exactly one.
		indexOfLevelInProgress = PlayerPrefs.GetInt(KEY_level_inprogress, 1);
		indexOfLevelInProgress = Math.Min(Math.Max(1, indexOfLevelInProgress), achievementsDefinition.levels.Length - 1);
		LoadCurrent();
	}

	private void SubscribeToCurrentChallenges()
	{
		// A level restored from the save is not new and keeps its saved taskIds, so it is not
		// registered again.
		if (!inProgressAchievementLevel.IsNew)
		{
			return;
		}

		for (int i = 0; i < inProgressAchievementLevel.tasks.Length; ++i)
		{
			AchievementTask task = inProgressAchievementLevel.tasks[i];
			// The id returned by the tracker is stored on the task; GetTaskForChallenge later
			// matches notifications by this id.
			task.taskId = MonoSingletonSelfGenerating<ChallengeTracker>.Instance.addChallenge(task.TaskType, OnGainedProgress, AchievementTask.TargetValue(task), AchievementTask.ParamValue(task), string.Empty, AchievementTask.IsSticky(task.TaskType), AchievementTask.IsCumulative(task.TaskType));

			if (task.TaskType == ChallengeType.FacebookTask && FacebookPlugin.AvailableTask == "task_invite")
			{
				MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
			}
		}
	}

	// check available tasks
	private void CheckCurrentChallenges()
	{
		// When the tracker is missing or not ready, nothing is checked. Tasks then wait for the
		// next progress notification or the next call here.
		if (MonoSingletonSelfGenerating<ChallengeTracker>.Instance == null || MonoSingletonSelfGenerating<ChallengeTracker>.Instance.Initialized == false)
		{
			return;
		}
		foreach (AchievementTask task in inProgressAchievementLevel.tasks)
		{
			ChallengeTask challengeTask = MonoSingletonSelfGenerating<ChallengeTracker>.Instance.getChallenge(task.taskId);
			// A taskId the tracker does not know returns null here, which UpdateProgress counts as
			// completed.
			UpdateProgress(task, challengeTask, inProgressAchievementLevel);
		}
	}

	// react to challenge signal
	void GainedProgressCallback(Notification notif)
	{
		ChallengeTask challenge = notif.data["ChallengeTask"] as ChallengeTask;
		AchievementTask completed = GetTaskForChallenge(challenge, inProgressAchievementLevel);
		if (completed == null)
		{
			return;
		}
		UpdateProgress(completed, challenge, inProgressAchievementLevel);
	}

	void UpdateProgress(AchievementTask task, ChallengeTask challenge, AchievementLevel level)
	{
		if (challenge == null || (challenge.isComplete()))
		{
			task.completed = true;
			// Records the task's position so listeners of OnTaskCompleted can locate it within the
			// level.
			task.index = level.IndexOfTask(task);

			Hashtable hash = new Hashtable();
			hash.Add("task", task);
			NotificationCenter.DefaultCenter.PostNotification(this, OnTaskCompleted, hash);
			SaveCurrent();

			// Completing the last open task advances the level from inside this call.
			CheckAchievement(level);
		}
	}

	void CheckAchievement(AchievementLevel level)
	{
		for (int i = 0; i < level.tasks.Length; i++)
		{
			if (!level.tasks[i].completed)
			{
				return; // if a single one is left undone, it's not complete
			}
		}
		// notify level complete
		ProgressAndNotify(level);
	}

	void ProgressAndNotify(AchievementLevel level)
	{
		level.completed = true;
		// The += increments the field before clamping. At 9 with 10 levels, it becomes 10 and is
		// then clamped back to 9.
		indexOfCurrentLevel = Mathf.Min(indexOfCurrentLevel += 1, achievementsDefinition.levels.Length - 1);
		indexOfLevelInProgress = Mathf.Min(indexOfLevelInProgress += 1, achievementsDefinition.levels.Length - 1);
		inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);
		if (indexOfCurrentLevel == indexOfLevelInProgress)
		{
			// no way to go
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}

		// Subscribing, checking and saving the new level run one frame later in Progress. Until
		// then, the new level's tasks still have default ids.
		StartCoroutine(Progress());
	}

	private IEnumerator Progress()
	{
		yield return null; // wait a frame
		SubscribeToCurrentChallenges();
		CheckCurrentChallenges();
		SaveCurrent();
	}

	AchievementTask GetTaskForChallenge(ChallengeTask challengeTask, AchievementLevel achievementLevel)
	{
		for (int i = 0; i < achievementLevel.tasks.Length; i++)
		{
			if (achievementLevel.tasks[i].taskId == challengeTask.id)
			{
				return achievementLevel.tasks[i];
			}
		}
		return null;
	}

	public bool IsAvailable
	{
		get
		{
			if (SlotsApp.game == GlobalGameNames.GameNames.UCLobby)
			{
				return false;
			}
			return true;
		}
	}

	/**
	 * debugging
	 */
	public static void CompleteLevel(bool taskOnly = false)
	{
		// Debug helper that completes unfinished tasks through the tracker; with taskOnly, it
		// completes only the first such task.
		foreach (AchievementTask task in MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel.tasks)
		{
			if (!task.completed)
			{
				CompleteTask(task);
				if (taskOnly)
				{
					return; // only one
				}
			}
		}
	}

	public static void CompleteTask(ChallengeType taskType)
	{
		// Completes every task of the given type, including ones already completed.
		foreach (AchievementTask task in MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel.tasks)
		{
			if (task.TaskType == taskType)
			{
				CompleteTask(task);
			}
		}
	}

	public static void CompleteTask(AchievementTask task)
	{
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.debugMakeComplete(task.taskId);
	}

	private static bool resetHackUsed = false;
	/// <summary>
	/// Debug reset to level 0 with level 1 in progress. It re-registers tasks, saves and posts
	/// OnTaskCompleted without data, then asks SocialManager to reset the server's
	/// achievement_level.
	/// </summary>
	public static void ResetLevel()
	{
		resetHackUsed = true;
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfCurrentLevel = 0;
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfLevelInProgress = 1;
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel = new AchievementLevel(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.achievementsDefinition.levels[MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfLevelInProgress].ToString(), true);
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.SubscribeToCurrentChallenges();
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.SaveCurrent();
		NotificationCenter.DefaultCenter.PostNotification(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance, OnTaskCompleted);
		MonoSingletonSelfGenerating<SocialManager>.Instance.ResetPlayer(new List<string> { "achievement_level" });
	}


	/**
	 * saving
	 */
	void LoadCurrent()
	{
		// The saved level is used only while a level lies ahead. It is not checked against
		// indexOfLevelInProgress and is loaded as not new.
		if (PlayerPrefs.HasKey(KEY_current_save) && indexOfCurrentLevel < indexOfLevelInProgress)
		{
			inProgressAchievementLevel = new AchievementLevel(PlayerPrefs.GetString(KEY_current_save), false);
		}
		else
		{
			inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);
		}
		if (indexOfCurrentLevel == indexOfLevelInProgress)
		{
			// no way to go
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}
	}

	/// <summary>
	/// Writes both indices and the in-progress level's JSON, then flushes PlayerPrefs.
	/// </summary>
	void SaveCurrent()
	{
		PlayerPrefs.SetInt(KEY_level_current, indexOfCurrentLevel);
		PlayerPrefs.SetInt(KEY_level_inprogress, indexOfLevelInProgress);
		PlayerPrefs.SetString(KEY_current_save, inProgressAchievementLevel.ToString());
		PlayerPrefs.Save();
	}
}
