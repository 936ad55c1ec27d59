/*
 * Copies any IDictionary into string keys and reads every typed value through Read, which tries
 * one conversion and falls back to the caller's default. Nested objects are wrapped when they are
 * read, not when they are stored. Unless a value is already a JsonDictionary, each
 * getJsonDictionary call builds a fresh shallow copy, and edits to that copy don't reach the
 * stored value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace pririto.storage
{
	// Decoded JSON (MiniJSON's Dictionary<string, object>, List<object>, long, double, bool and string values) with
	// typed reads: a missing, null or unconvertible value gives the default.
	public class JsonDictionary : Dictionary<string, object>
	{
		public static readonly DateTime UnixTimeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public JsonDictionary()
		{
		}

		public JsonDictionary(IDictionary data)
		{
			if (data != null)
			{
				foreach (DictionaryEntry entry in data)
				{
					// Keys go through ToString, so a key 1 and a key "1" share one entry, and the
					// later one wins.
					this[entry.Key.ToString()] = entry.Value;
				}
			}
		}

		// Seconds since 1970-01-01 as a UTC time.
		public static DateTime ConvertToUTC(long unixSeconds)
		{
			// 86400 gives 1970-01-02 00:00 UTC, and negative seconds go back before 1970.
			return UnixTimeZero.AddSeconds(unixSeconds);
		}

		public bool Contains(string key)
		{
			return ContainsKey(key);
		}

		public int getInt(string key, int defaultValue = 0)
		{
			// Doubles round half to even, so 2.5 gives 2 and 3.5 gives 4. A value outside int's
			// range throws OverflowException and gives defaultValue.
			return Read(key, defaultValue, v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
		}

		public float getFloat(string key, float defaultValue = 0f)
		{
			return Read(key, defaultValue, v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
		}

		public decimal getDecimal(string key, decimal defaultValue = 0m)
		{
			return Read(key, defaultValue, v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
		}

		public bool getBool(string key, bool defaultValue = false)
		{
			// "true" and "false" convert in any letter case, and a number converts to true when it
			// is nonzero. Any other string gives defaultValue.
			return Read(key, defaultValue, v => Convert.ToBoolean(v, CultureInfo.InvariantCulture));
		}

		public string getString(string key, string defaultValue = null)
		{
			return Read(key, defaultValue, v => Convert.ToString(v, CultureInfo.InvariantCulture));
		}

		public List<object> getList(string key)
		{
			// A string or a number fails the cast to IEnumerable<object> and reads as null, like a
			// missing key.
			return Read<List<object>>(key, null, v => v as List<object> ?? new List<object>((IEnumerable<object>)v));
		}

		public Dictionary<string, object> getDictionary(string key)
		{
			return getJsonDictionary(key);
		}

		public JsonDictionary getJsonDictionary(string key)
		{
			return Read<JsonDictionary>(key, null, v => v as JsonDictionary ?? new JsonDictionary((IDictionary)v));
		}

		private T Read<T>(string key, T defaultValue, Func<object, T> convert)
		{
			object value;
			// The null key is checked here because TryGetValue would throw ArgumentNullException
			// on it.
			if (key == null || !TryGetValue(key, out value) || value == null)
			{
				return defaultValue;
			}
			try
			{
				// Any exception, a failed cast included, gives defaultValue, so a value of the
				// wrong type reads the same as a missing one.
				return convert(value);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}
	}
}
