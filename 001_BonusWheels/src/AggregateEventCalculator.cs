using UnityEngine;

// A count kept in PlayerPrefs under an event's name, added to until it is flushed (e.g. big win animations a session).
public class AggregateEventCalculator
{
	private readonly string key;

	public AggregateEventCalculator(string eventName)
	{
		key = "aggregate_event_" + eventName;
	}

	public int Aggregate
	{
		get { return PlayerPrefs.GetInt(key, 0); }
	}

	public virtual void Calculate(int amount)
	{
		PlayerPrefs.SetInt(key, Aggregate + amount);
	}

	public void Flush()
	{
		PlayerPrefs.DeleteKey(key);
	}
}
