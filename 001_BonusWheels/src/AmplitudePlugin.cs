using System.Collections.Generic;

// Amplitude analytics: sends the events registered with AddEvent, each with the super properties under its own,
// for the identified user (the device id until identify). The SDK's part records what it is sent in sent.
public class AmplitudePlugin : Tracker
{
	public readonly string apiKey;
	public string userId;

	public readonly List<string> events = new List<string>();
	public readonly Dictionary<string, object> superProperties = new Dictionary<string, object>();
	public readonly Dictionary<string, object> userProperties = new Dictionary<string, object>();
	public readonly List<KeyValuePair<string, Dictionary<string, object>>> sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public AmplitudePlugin(string apiKey, string deviceId)
	{
		this.apiKey = apiKey;
		userId = deviceId;
	}

	public void AddEvent(string eventName)
	{
		events.Add(eventName);
	}

	public override void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		if (!events.Contains(eventName))
		{
			return;
		}
		Dictionary<string, object> eventProperties = new Dictionary<string, object>(superProperties);
		foreach (KeyValuePair<string, object> property in properties)
		{
			eventProperties[property.Key] = property.Value;
		}
		sent.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventProperties));
		base.track(eventName, properties, flushNow);
	}

	public override void superProperty(string name, object value)
	{
		superProperties[name] = value;
	}

	public override void peopleProperty(string name, object value)
	{
		userProperties[name] = value;
	}

	public override void identify(string userId)
	{
		this.userId = userId;
	}
}
