using System.Collections.Generic;

// Adjust attribution: sends each event registered with AddEvent under the event token that the settings link to
// its name; an event without a token is not sent. The SDK's part records what it is sent in sent, by token.
public class AdjustTracking : Tracker
{
	public readonly string appToken;

	public readonly List<string> events = new List<string>();
	public readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
	public readonly List<KeyValuePair<string, Dictionary<string, object>>> sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public AdjustTracking(string appToken)
	{
		this.appToken = appToken;
	}

	public void AddEvent(string eventName)
	{
		events.Add(eventName);
	}

	public void SetToken(string eventName, string token)
	{
		tokens[eventName] = token;
	}

	public override void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		string token;
		if (!events.Contains(eventName) || !tokens.TryGetValue(eventName, out token))
		{
			return;
		}
		sent.Add(new KeyValuePair<string, Dictionary<string, object>>(token, new Dictionary<string, object>(properties)));
		base.track(eventName, properties, flushNow);
	}
}
