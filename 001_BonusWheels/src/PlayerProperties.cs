/*
 * The saved fields are found by reflection as every public instance field, so a new public field
 * is saved, sent and read with no other code. Save writes the Encode output as JSON to
 * PlayerPrefs. The constructor, Update and UpdateData all read through Read, which converts each
 * JSON value to the field's type. The static defaults instance is what UpdateData compares against
 * to judge whether a field is still unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MiniJSON;
using UnityEngine;

// The player's stats, profile and feature state beside Player's own data. Each public field is kept in PlayerPrefs
// (as one JSON object) and sent to the server under its own name with Player.Encode.
public class PlayerProperties
{
	const string PREFS_KEY = "player_properties";
	/// <summary>
	/// Built with isNew true, so it never reads PlayerPrefs and holds only the field initialisers.
	/// </summary>
	static readonly PlayerProperties defaults = new PlayerProperties(true);

	// Spin stats
	public int TotalSpins;
	public int PaidSpins;
	public decimal TotalSpent;
	public decimal TotalWon;
	public decimal AverageNormalizedBet;
	public int FreespinFeatureHits;
	public decimal FreespinWon;
	public int BigWins;
	public int JackpotWins;
	public int TournamentWins;
	public decimal biggest_win;
	public decimal best_balance;
	public Dictionary<string, decimal> MachineTotals = new Dictionary<string, decimal>();

	// Collectables
	public int keys;
	public int coins;
	public List<string> Eggs = new List<string>();
	public Dictionary<string, int> powerups = new Dictionary<string, int>();

	// Profile
	public string profile_name = "Player";
	public string profile_location = string.Empty;
	public int profile_avatar_id;
	public string offline_fb_id = string.Empty;

	// Features
	public int queensFavorLevel = 1;
	public int SeasonGift;
	public DateTime last_vip_gift_collected = DateTime.MinValue;
	public List<string> VipUnlockedMachines = new List<string>();
	public DateTime last_wheel_spin = pririto.storage.JsonDictionary.UnixTimeZero;
	public int wheel_spins;
	public int twoJackpotWedges;

	// A new player starts from the defaults; a returning one from what Save kept.
	public PlayerProperties(bool isNew)
	{
		if (!isNew)
		{
			// A missing key reads as an empty object, which leaves every field at its initial
			// value.
			Read(Json.Deserialize(PlayerPrefs.GetString(PREFS_KEY, "{}")) as IDictionary, false);
		}
	}

	static IEnumerable<FieldInfo> Fields
	{
		get { return typeof(PlayerProperties).GetFields(BindingFlags.Public | BindingFlags.Instance); }
	}

	public void Save()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		Encode(ref data);
		PlayerPrefs.SetString(PREFS_KEY, Json.Serialize(data));
	}

	public void Encode(ref Dictionary<string, object> response)
	{
		foreach (FieldInfo field in Fields)
		{
			object value = field.GetValue(this);
			// DateTimes are written as round-trip "o" strings, which Convert parses with
			// RoundtripKind so that their Kind survives. Other values go to Json.Serialize as they
			// are.
			response[field.Name] = value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture) : value;
		}
	}

	// The server's data, trusted: each value it holds replaces ours.
	public void Update(IDictionary diff)
	{
		Read(diff, false);
	}

	// The server's data, not trusted: it fills in only what this device has not set.
	public void UpdateData(IDictionary diff)
	{
		Read(diff, true);
		// Only this path saves; Update leaves the fields changed in memory without calling Save.
		Save();
	}

	void Read(IDictionary data, bool onlyUnset)
	{
		if (data == null)
		{
			return;
		}
		foreach (FieldInfo field in Fields)
		{
			// Absent or null keys leave a field as it is. In onlyUnset mode, a field that differs
			// from defaults is kept.
			if (!data.Contains(field.Name) || data[field.Name] == null || onlyUnset && !IsUnset(field))
			{
				continue;
			}
			try
			{
				// A failed conversion only logs; that field keeps its value and the remaining
				// fields are still read.
				field.SetValue(this, Convert(data[field.Name], field.FieldType));
			}
			catch (Exception e)
			{
				D.LogClientError("PlayerProperties :: can't read " + field.Name + ": " + e.Message);
			}
		}
	}

	bool IsUnset(FieldInfo field)
	{
		object value = field.GetValue(this);
		ICollection collection = value as ICollection;
		// A collection is unset when it is empty. Any other field is unset when it equals the
		// default: queensFavorLevel 1 or profile_name "Player" is unset, while queensFavorLevel 2
		// is set.
		return collection != null ? collection.Count == 0 : Equals(value, field.GetValue(defaults));
	}

	static object Convert(object value, Type type)
	{
		if (type == typeof(DateTime))
		{
			return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		if (type == typeof(List<string>))
		{
			// JSON arrays arrive as lists of objects, and each item is turned into its string.
			return ((IEnumerable)value).Cast<object>().Select(item => item.ToString()).ToList();
		}
		if (typeof(IDictionary).IsAssignableFrom(type))
		{
			// A new dictionary of the field's own type is filled with string keys and values
			// converted recursively to its second generic argument. For example, powerups {"x": 3}
			// becomes an int entry of 3.
			IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
			Type valueType = type.GetGenericArguments()[1];
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				dictionary[entry.Key.ToString()] = Convert(entry.Value, valueType);
			}
			return dictionary;
		}
		// This covers the plain numeric and string fields; the invariant culture keeps "1.5"
		// parsing with a dot on every device.
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	public int GetPowerupTotalQuantity()
	{
		return powerups.Values.Sum();
	}

	public void AddWinningToMachine(string machine, decimal amount)
	{
		decimal total;
		// For a machine not yet listed, total stays 0, so the first win creates the entry.
		MachineTotals.TryGetValue(machine, out total);
		MachineTotals[machine] = total + amount;
	}

	public void IncreaseQueensFavorLevel()
	{
		queensFavorLevel++;
	}

	public void SaveJackpotWedgePurchase(int purchased)
	{
		// These two setters save at once, while IncreaseQueensFavorLevel and AddWinningToMachine
		// only change memory.
		twoJackpotWedges = purchased;
		Save();
	}

	public void SaveWheelSpins(int spins, DateTime lastReset)
	{
		wheel_spins = spins;
		last_wheel_spin = lastReset;
		Save();
	}
}
