using System;
using System.Collections.Generic;
using System.Globalization;

// Facebook app events: sends the events registered with AddEvent; an event registered with a property also sends
// that property's number as its value to sum ("_valueToSum"). The SDK's part records what it is sent in sent.
public class FacebookTracker : Tracker
{
	public const string VALUE_TO_SUM = "_valueToSum";

	private readonly Dictionary<string, string> events = new Dictionary<string, string>();
	public readonly List<KeyValuePair<string, Dictionary<string, object>>> sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public void AddEvent(string eventName, string valueProperty = null)
	{
		events[eventName] = valueProperty;
	}

	public override void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		string valueProperty;
		if (!events.TryGetValue(eventName, out valueProperty))
		{
			return;
		}
		Dictionary<string, object> parameters = new Dictionary<string, object>(properties);
		object value;
		float valueToSum;
		if (valueProperty != null && properties.TryGetValue(valueProperty, out value)
			&& float.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out valueToSum))
		{
			parameters[VALUE_TO_SUM] = valueToSum;
		}
		sent.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, parameters));
		base.track(eventName, properties, flushNow);
	}
}
