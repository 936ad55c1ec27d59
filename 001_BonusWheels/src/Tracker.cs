using System.Collections.Generic;

/// <summary>
/// Analytics: counts each event it is given and hands every event, property, identity, flush and cache clearing on
/// to the trackers added to it. App.Tracker is the one the game tracks through; the analytics services' trackers
/// are added to it.
/// </summary>
public class Tracker
{
	private readonly List<Tracker> trackers = new List<Tracker>();
	private readonly Dictionary<string, int> eventCounter = new Dictionary<string, int>();

	public List<Tracker> Trackers
	{
		get { return trackers; }
	}

	/// <summary>
	/// How many times each event was tracked since the counters were last cleared.
	/// </summary>
	public Dictionary<string, int> EventCounter
	{
		get { return eventCounter; }
	}

	public void addTracker(Tracker tracker)
	{
		trackers.Add(tracker);
	}

	/// <summary>
	/// Sets every counter back to zero; the events stay listed.
	/// </summary>
	public void ClearCounters()
	{
		foreach (string eventName in new List<string>(eventCounter.Keys))
		{
			eventCounter[eventName] = 0;
		}
	}

	public void track(string eventName)
	{
		track(eventName, new Dictionary<string, object>(), false);
	}

	public void track(string eventName, Dictionary<string, object> properties)
	{
		track(eventName, properties, false);
	}

	/// <summary>
	/// An event with one property, e.g. track(Events.PLAY_PORTRAIT, "Amount", 1).
	/// </summary>
	public void track(string eventName, string property, decimal value)
	{
		track(eventName, new Dictionary<string, object> { { property, value } }, false);
	}

	/// <summary>
	/// flushNow flushes the trackers right after handing them the event.
	/// </summary>
	public virtual void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		int count;
		eventCounter.TryGetValue(eventName, out count);
		eventCounter[eventName] = count + 1;
		foreach (Tracker tracker in trackers)
		{
			tracker.track(eventName, properties, false);
		}
		if (flushNow)
		{
			flush();
		}
	}

	/// <summary>
	/// A property sent with every later event.
	/// </summary>
	public virtual void superProperty(string name, object value)
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.superProperty(name, value);
		}
	}

	/// <summary>
	/// A property of the player's profile.
	/// </summary>
	public virtual void peopleProperty(string name, object value)
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.peopleProperty(name, value);
		}
	}

	public virtual void identify(string userId)
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.identify(userId);
		}
	}

	public virtual void flush()
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.flush();
		}
	}

	/// <summary>
	/// Drops the events queued and not yet sent.
	/// </summary>
	public virtual void clearCache()
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.clearCache();
		}
	}
}
