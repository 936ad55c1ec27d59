using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// Turns what the player does (spins, bets, wins, levels, balance, days played, Facebook actions) into progress on the
// challenges that achievements and daily goals subscribe. A challenge whose progress changes posts its callback
// notification with itself under "ChallengeTask". The challenges and the days-in-a-row count are kept in PlayerPrefs.
public class ChallengeTracker : MonoSingletonSelfGenerating<ChallengeTracker>
{
	const string KEY_CHALLENGES = "challenge_tracker";
	const string KEY_NEXT_ID = "challenge_tracker_next_id";
	const string KEY_LAST_DAY = "challenge_last_day";
	const string KEY_DAYS_IN_A_ROW = "challenge_days_in_a_row";

	private List<ChallengeTask> challenges = new List<ChallengeTask>();
	private int nextId = 1;
	private int daysInARow;
	private DateTime lastDay;

	public bool Initialized { get; private set; }

	void Awake()
	{
		CacheInstance();
		if (_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		nextId = PlayerPrefs.GetInt(KEY_NEXT_ID, 1);
		List<object> saved = Json.Deserialize(PlayerPrefs.GetString(KEY_CHALLENGES, "[]")) as List<object>;
		if (saved != null)
		{
			foreach (object task in saved)
			{
				challenges.Add(new ChallengeTask(task as Dictionary<string, object>));
			}
		}
		lastDay = new DateTime(long.Parse(PlayerPrefs.GetString(KEY_LAST_DAY, "0")), DateTimeKind.Utc);
		daysInARow = PlayerPrefs.GetInt(KEY_DAYS_IN_A_ROW, 0);
		CountDay();
		Initialized = true;
	}

	public int addChallenge(ChallengeType type, string callback, decimal target, decimal param, string machine, bool sticky, bool cumulative)
	{
		ChallengeTask task = new ChallengeTask();
		task.id = nextId++;
		task.type = type;
		task.callback = callback;
		task.target = target;
		task.param = param;
		task.machine = machine ?? string.Empty;
		task.sticky = sticky;
		task.cumulative = cumulative;
		task.day = DateTimeCheat.UtcNow.Date;
		task.progress = CurrentValue(task);
		challenges.Add(task);
		storeData();
		return task.id;
	}

	public ChallengeTask getChallenge(int id)
	{
		return challenges.Find(task => task.id == id);
	}

	public void debugMakeComplete(int id)
	{
		ChallengeTask task = getChallenge(id);
		if (task != null)
		{
			SetProgress(task, Math.Max(task.progress, task.target));
		}
	}

	public void storeData()
	{
		List<object> saved = new List<object>();
		foreach (ChallengeTask task in challenges)
		{
			saved.Add(task.ToDictionary());
		}
		PlayerPrefs.SetString(KEY_CHALLENGES, Json.Serialize(saved));
		PlayerPrefs.SetInt(KEY_NEXT_ID, nextId);
	}

	public void Spun(string machine)
	{
		CountDay();
		Record(ChallengeType.Spin, 1, true, machine);
	}

	public void Bet(decimal amount)
	{
		Record(ChallengeType.Bet, amount, true);
	}

	public void Won(decimal amount)
	{
		Record(ChallengeType.Win, amount, true);
		Record(ChallengeType.RecordWinAmount, amount, false);
	}

	public void GotBigWin(decimal amount)
	{
		Record(ChallengeType.BigWin, 1, true);
	}

	public void FreespinsWon(decimal amount)
	{
		Record(ChallengeType.FreespinsWon, amount, true);
	}

	public void WonJackpot(decimal amount)
	{
		Record(ChallengeType.WonJackpot, 1, true);
	}

	public void FreeSpinsEarned(int count)
	{
		Record(ChallengeType.FreeSpinsEarned, count, true);
	}

	public void CreditBalance(decimal credits)
	{
		Record(ChallengeType.RecordCreditBalance, credits, false);
		Record(ChallengeType.HaveAmountCredits, credits, false);
		Record(ChallengeType.RecordVIPLevel, VipHandler.Instance.GetVIPLevel(), false);
	}

	public void LeveledUp(int level)
	{
		Record(ChallengeType.LevelUp, 1, true);
		Record(ChallengeType.RecordPlayerLevel, level, false);
	}

	public void HousePrizeLeveledUp(int level)
	{
		Record(ChallengeType.RecordHousePrizeLevel, level, false);
	}

	public void PlacedInTournament(int place)
	{
		Record(ChallengeType.PlacedInTournament, 1, true);
	}

	public void FacebookAction()
	{
		Record(ChallengeType.FacebookTask, 1, true);
	}

	// On the first report of a new day: counts the days played in a row and ends the day's non-sticky challenges.
	private void CountDay()
	{
		DateTime today = DateTimeCheat.UtcNow.Date;
		if (lastDay == today)
		{
			return;
		}
		daysInARow = lastDay == today.AddDays(-1) ? daysInARow + 1 : 1;
		lastDay = today;
		PlayerPrefs.SetString(KEY_LAST_DAY, today.Ticks.ToString());
		PlayerPrefs.SetInt(KEY_DAYS_IN_A_ROW, daysInARow);
		challenges.RemoveAll(task => !task.sticky && task.day < today);
		storeData();
		Record(ChallengeType.ReturnDaysInARow, daysInARow, false);
	}

	// The value a challenge of a kind that follows the player's state starts from.
	private decimal CurrentValue(ChallengeTask task)
	{
		switch (task.type)
		{
			case ChallengeType.HaveAmountCredits:
				return App.Player.credits >= task.param ? 1 : 0;
			case ChallengeType.RecordCreditBalance:
				return App.Player.credits;
			case ChallengeType.RecordPlayerLevel:
				return App.Player.level;
			case ChallengeType.RecordVIPLevel:
				return VipHandler.Instance.GetVIPLevel();
			case ChallengeType.RecordHousePrizeLevel:
				return App.Player.Properties.queensFavorLevel;
			case ChallengeType.ReturnDaysInARow:
				return daysInARow;
			default:
				return 0;
		}
	}

	// A counted value adds to a cumulative challenge; a state value keeps the best in a cumulative one. A challenge that
	// is not cumulative holds the last value (a balance challenge: whether the balance reaches its param).
	private void Record(ChallengeType type, decimal value, bool counted, string machine = null)
	{
		foreach (ChallengeTask task in challenges.ToArray())
		{
			if (task.type != type || (task.sticky && task.isComplete()) || (task.machine.Length > 0 && task.machine != machine))
			{
				continue;
			}
			decimal taskValue = type == ChallengeType.HaveAmountCredits ? (value >= task.param ? 1 : 0) : value;
			SetProgress(task, !task.cumulative ? taskValue : counted ? task.progress + taskValue : Math.Max(task.progress, taskValue));
		}
	}

	private void SetProgress(ChallengeTask task, decimal progress)
	{
		if (progress == task.progress)
		{
			return;
		}
		task.progress = progress;
		if (task.isComplete())
		{
			storeData();
			PlayerPrefs.Save();
		}
		NotificationCenter.DefaultCenter.PostNotification(this, task.callback, new Hashtable { { "ChallengeTask", task } });
	}
}
