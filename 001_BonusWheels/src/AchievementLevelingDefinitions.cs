/*
 * Data model for achievement levels. A ScriptableObject asset holds the ordered level list, each
 * level owns its tasks, and both levels and tasks round-trip through MiniJSON strings. The
 * AchievementLevel constructor expects each element of "tasks" to be a string that holds one
 * task's own JSON, as AchievementTask.ToString produces. The static task helpers turn a task's
 * type, target string and multiplier into the target and parameter numbers given to challenge
 * tracking, and into localized description text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class AchievementLevelingDefinitions : ScriptableObject 
{	
	public AchievementLevel[] levels;
}

[Serializable]
public class AchievementLevel
{
	[SerializeField]string name = string.Empty;
	/// <summary>
	/// The name is stored as given and upper-cased on every read.
	/// </summary>
	public string Name { get { return name.ToUpper(); } }
	public bool completed = false;
	public AchievementTask[] tasks;
	private bool isNew = false;
	/// <summary>
	/// True only when set through the constructor. The manager registers challenges only for levels
	/// flagged new.
	/// </summary>
	public bool IsNew { get { return isNew; } }

	public AchievementLevel(string serialized, bool isNew = false)
	{
		Dictionary<string, object> deserialized = Json.Deserialize(serialized) as Dictionary<string, object>;
		// The "name", "completed" and "tasks" keys are required; a missing key throws.
		name = deserialized["name"].ToString();
		completed = bool.Parse(deserialized["completed"].ToString());
		tasks = new AchievementTask[(deserialized["tasks"] as IList).Count];
		for (int i = 0; i < tasks.Length; ++i)
		{
			// Each list entry is itself a JSON string, so it is deserialized a second time into a
			// task dictionary.
			tasks[i] = new AchievementTask(Json.Deserialize((deserialized["tasks"] as IList)[i] as string) as Dictionary<string, object>);
		}
		this.isNew = isNew;
	}

	/// <summary>
	/// Matches on TaskType alone, so the first task of the same type wins. When nothing matches it
	/// returns 0, which looks the same as the first task.
	/// </summary>
	public int IndexOfTask(AchievementTask task)
	{
		for (int i = 0; i < tasks.Length; ++i)
		{
			if (task.TaskType == tasks[i].TaskType)
			{
				return i;
			}
		}
		return 0;
	}

	public int CompletedTasks()
	{
		int amount = 0;
		for (int i = 0; i < tasks.Length; ++i)
		{
			if (tasks[i].completed)
			{
				++amount;
			}
		}
		return amount;
	}

	/// <summary>
	/// Produces the format the constructor reads back. The manager uses it both to copy definitions
	/// and to save progress in PlayerPrefs.
	/// </summary>
	public override string ToString()
	{
		Dictionary<string, object> serialized = new Dictionary<string, object>();
		serialized.Add("name", name);
		serialized.Add("completed", completed);
		serialized.Add("tasks", tasks);
		return Json.Serialize(serialized);
	}
}

[Serializable]
public class AchievementTask
{
	public AchievementTask(Dictionary<string, object> loaded)
	{
		// taskId is optional and defaults to −1. All other keys are required; TaskType is stored
		// as the enum's integer value.
		this.taskId = loaded.ContainsKey("taskId") ? int.Parse(loaded["taskId"].ToString()) : -1;
		this.TaskType = (ChallengeType)(int.Parse(loaded["TaskType"].ToString()));
		this.targetValue = loaded["targetValue"].ToString();
		this.multiplier = float.Parse(loaded["multiplier"].ToString(), System.Globalization.NumberStyles.Any);
		this.completed = bool.Parse(loaded["completed"].ToString());
	}

	/// <summary>
	/// unique id for this task.
	/// this is important as other scripts will want to be able to identify this task by an ID only
	/// </summary>
	public int taskId { get; set; }
	/// <summary>
	/// Position of the task inside its level. The manager sets it from IndexOfTask when the task
	/// completes.
	/// </summary>
	public int index { get; set; }
	public ChallengeType TaskType;
	public float multiplier;
	public string targetValue;
	[HideInInspector]
	public bool completed;

	const string numberFormat = "##,##0";

	public override string ToString()
	{
		Dictionary<string, object> serialized = new Dictionary<string, object>();
		serialized.Add("taskId", taskId);
		serialized.Add("TaskType", (int)(TaskType));
		serialized.Add("targetValue", targetValue);
		serialized.Add("multiplier", multiplier);
		serialized.Add("completed", completed);
		return Json.Serialize(serialized);
	}

	/// <summary>
	/// Ignores taskId and completed, so a saved copy matches its definition. The manager's
	/// LevelIndexOfTask relies on this.
	/// </summary>
	public bool equals(AchievementTask t)
	{
		return TaskType == t.TaskType && multiplier == t.multiplier && targetValue == t.targetValue;
	}

	/// <summary>
	/// Level and day types use targetValue as a literal number. Win and balance types scale the
	/// base credit pack size by the multiplier and round to the nearest even value on ties; for
	/// example, 1001 × 0.5 = 500.5 gives 500. All other types return 1.
	/// </summary>
	public static decimal TargetValue(AchievementTask task)
	{
		switch (task.TaskType)
		{
			case ChallengeType.RecordPlayerLevel:
			case ChallengeType.RecordVIPLevel:
			case ChallengeType.RecordHousePrizeLevel:
			case ChallengeType.ReturnDaysInARow:
				return decimal.Parse(task.targetValue);
			case ChallengeType.RecordWinAmount:
			case ChallengeType.RecordCreditBalance:
				return Math.Round(Game.base199CreditPackSize * (decimal)task.multiplier);
			default:
				return 1;
		}
	}

	/// <summary>
	/// Only HaveAmountCredits carries a scaled parameter; every other type returns 1.
	/// </summary>
	public static decimal ParamValue(AchievementTask task)
	{
		switch (task.TaskType)
		{
			case ChallengeType.HaveAmountCredits:
				return Math.Round(Game.base199CreditPackSize * (decimal)task.multiplier);
			default:
				return 1.0m;
		}
	}

	/// <summary>
	/// Every task type is sticky.
	/// </summary>
	public static bool IsSticky(ChallengeType taskType)
	{
		switch (taskType) 
		{
			default: return true;
		}
	}

	public static bool IsCumulative(ChallengeType taskType)
	{
		switch (taskType) 
		{
			// player level must be strictly above 
			case ChallengeType.RecordPlayerLevel: return false;
			// current balance is what matters more than past values
			case ChallengeType.HaveAmountCredits: return false;
			// any other type implies cumulative progress
			default: return true;
		}
	}

	public static string GetDescriptionForTask(AchievementTask task)
	{
		// Each type carries its real figure in only one of TargetValue and ParamValue, and the
		// other is 1. Taking the maximum therefore shows the meaningful number for both kinds.
		string targetValuePrint = MetricSystem.Abbreviate(Math.Max(AchievementTask.TargetValue(task), AchievementTask.ParamValue(task)), 3, true, true, 1000);
		switch (task.TaskType)
		{
			case ChallengeType.RecordPlayerLevel:
				return string.Format(Localization.Localize("abl_record_player_level", "Reach Player Level {0}"), targetValuePrint);
			case ChallengeType.RecordWinAmount:
				return string.Format(Localization.Localize("abl_big_win_above", "Biggest Win Above\n{0} #currency"), targetValuePrint);
			case ChallengeType.ReturnDaysInARow:
				// Appends live tracker progress such as " (2/5)", or "?" in place of the count
				// when the tracker cannot supply it.
				string challengeProgress = string.Format(" ({0}/{1})", AchievementTask.GetChallengeProgress(task), targetValuePrint);

				return string.Format(Localization.Localize("abl_return_consecutive_days", "Return {0} Days in a row"), targetValuePrint)
									 + challengeProgress;
			case ChallengeType.HaveAmountCredits:
				return string.Format(Localization.Localize("abl_have_credit_balance", "Have {0} #currency"), targetValuePrint);
			case ChallengeType.RecordCreditBalance:
				return string.Format(Localization.Localize("abl_record_credit_balance", "Biggest Balance above {0} #currency"), targetValuePrint);
			case ChallengeType.RecordHousePrizeLevel:
				return string.Format(Localization.Localize("abl_reach_house_prize_level", "Reach House Prize Level {0}"), targetValuePrint);
			case ChallengeType.RecordVIPLevel:
				return string.Format(Localization.Localize("abl_record_vip_level", "Reach VIP Level {0}"), targetValuePrint);
			case ChallengeType.FacebookTask:
				return Localization.Localize("goal_facebook_connect", "Connect To Facebook");
			default:
				// Unknown task types show this text instead of a localized string.
				return "Unsupported = " + task.TaskType.ToString();
		}
	}

	/// <summary>
	/// Looks up the tracker challenge by the task's taskId. It returns "?" and logs a client error
	/// when the tracker or the challenge is missing.
	/// </summary>
	public static string GetChallengeProgress(AchievementTask task)
	{
		string progress = "?";

		if (MonoSingletonSelfGenerating<ChallengeTracker>.Instance != null && MonoSingletonSelfGenerating<ChallengeTracker>.Instance.getChallenge(task.taskId) != null)
		{
			progress = MonoSingletonSelfGenerating<ChallengeTracker>.Instance.getChallenge(task.taskId).progress.ToString();
		}
		else
		{
			D.LogClientError("Attempting to show achievement days-in-a-row progress when ChallengeTracker is null or a taskId that can't be found.", "default", null);
		}

		return progress;
	}
}
