using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

// Tracks the currency that events move: each event registered by name, or matching a registered pattern, gives the
// amount held in its registered property (Amount, Quantity or Count); the first match counts. The amounts are
// recorded in sent, under the economy version.
public class CurrencyTracker : Tracker
{
	public string economyVersion = string.Empty;

	private readonly List<KeyValuePair<Regex, string>> patterns = new List<KeyValuePair<Regex, string>>();
	public readonly List<KeyValuePair<string, decimal>> sent = new List<KeyValuePair<string, decimal>>();

	public void initEconomyVersion(string version)
	{
		economyVersion = version;
	}

	public void AddEvent(string eventName, string property)
	{
		AddEvent(new Regex("^" + Regex.Escape(eventName) + "$"), property);
	}

	public void AddEvent(Regex pattern, string property)
	{
		patterns.Add(new KeyValuePair<Regex, string>(pattern, property));
	}

	public override void track(string eventName, Dictionary<string, object> properties, bool flushNow)
	{
		foreach (KeyValuePair<Regex, string> pattern in patterns)
		{
			if (!pattern.Key.IsMatch(eventName))
			{
				continue;
			}
			object value;
			decimal amount;
			if (properties.TryGetValue(pattern.Value, out value)
				&& decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
			{
				sent.Add(new KeyValuePair<string, decimal>(eventName, amount));
				base.track(eventName, properties, flushNow);
			}
			return;
		}
	}
}
