/*
 * Holds a named list of level thresholds as decimals. It is built either from a list of raw
 * objects or from a MiniJSON string that Decode reads. Encode writes the list under
 * "levelThresholds", which is the same key Decode reads back. Decode appends to the existing list,
 * so calling it twice doubles the entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


public class BigWinCollectionDataItem
{
	public string prettyName;
	public string machineName;
	public List<decimal> levelThresholds = new List<decimal>();
	
	public BigWinCollectionDataItem(string prettyName, string machineName, List<object> thresholds)
	{
		this.prettyName = prettyName;
		this.machineName = machineName;
		for (int i = 0; i < thresholds.Count; ++i)
		{
			// Each element is turned into text and parsed with NumberStyles.Any in the current
			// culture, so numbers and numeric strings both work; text that does not parse throws a
			// FormatException.
			levelThresholds.Add(Decimal.Parse(thresholds[i].ToString(), NumberStyles.Any));		
		}
	}
	
	public BigWinCollectionDataItem(string prettyName, string machineName, string encodedData)
	{
		this.prettyName = prettyName;
		this.machineName = machineName;
		Decode(encodedData);
	}

	public string Encode()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("levelThresholds", levelThresholds);
		return MiniJSON.Json.Serialize(data);
	}

	public void Decode(string encodedString)
	{
	    Dictionary<string, object> data = MiniJSON.Json.Deserialize(encodedString) as Dictionary<string, object>;
		// Needs a JSON object with a "levelThresholds" array; a missing key makes the dictionary
		// indexer throw, and a non-object top level leaves data null.
		List<object> thresholds = data["levelThresholds"] as List<object>;

		foreach (object o in thresholds)
		{
			this.levelThresholds.Add(Decimal.Parse(o.ToString(), NumberStyles.Any));
		}
	}
}
