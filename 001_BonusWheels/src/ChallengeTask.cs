using System;
using System.Collections.Generic;
using System.Globalization;

// A challenge that the ChallengeTracker runs: progress on one kind of play (on one machine when machine is set) towards
// a target, reported to the notification named callback. A sticky challenge is kept until done and stays done; any
// other ends with the day it began on.
public class ChallengeTask
{
	public int id;
	public ChallengeType type;
	public string callback;
	public decimal target;
	public decimal param;
	public string machine;
	public bool sticky;
	public bool cumulative;
	public decimal progress;
	public DateTime day;

	public ChallengeTask()
	{
	}

	public ChallengeTask(Dictionary<string, object> saved)
	{
		id = Convert.ToInt32(saved["id"]);
		type = (ChallengeType)Convert.ToInt32(saved["type"]);
		callback = saved["callback"].ToString();
		target = decimal.Parse(saved["target"].ToString(), CultureInfo.InvariantCulture);
		param = decimal.Parse(saved["param"].ToString(), CultureInfo.InvariantCulture);
		machine = saved["machine"].ToString();
		sticky = (bool)saved["sticky"];
		cumulative = (bool)saved["cumulative"];
		progress = decimal.Parse(saved["progress"].ToString(), CultureInfo.InvariantCulture);
		day = new DateTime(long.Parse(saved["day"].ToString()), DateTimeKind.Utc);
	}

	public bool isComplete()
	{
		return progress >= target;
	}

	public Dictionary<string, object> ToDictionary()
	{
		return new Dictionary<string, object>
		{
			{ "id", id },
			{ "type", (int)type },
			{ "callback", callback },
			{ "target", target.ToString(CultureInfo.InvariantCulture) },
			{ "param", param.ToString(CultureInfo.InvariantCulture) },
			{ "machine", machine },
			{ "sticky", sticky },
			{ "cumulative", cumulative },
			{ "progress", progress.ToString(CultureInfo.InvariantCulture) },
			{ "day", day.Ticks.ToString() }
		};
	}
}
