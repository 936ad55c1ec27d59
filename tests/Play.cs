using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the Host does, in a fresh world with its own PlayerPrefs folder; the game's static fields
// start from their first values again, as they do when the app starts.
static class Play
{
	static List<KeyValuePair<FieldInfo, object>> firstValues;

	// The server's data file holds running tournaments, which end at times of the clock, and an event, whose promo window
	// stands before the lobby's other windows: a test gets them only when it asks.
	public static string Start(string prefsFolder = null, bool serverData = false)
	{
		prefsFolder = prefsFolder ?? Path.Combine(Path.GetTempPath(), "bonuswheels-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("BONUSWHEELS_PREFS", prefsFolder);
		UnityEngine.StandIn.World.Reset(1);
		RestoreStatics();
		Host.GameHost.Start();
		if (!serverData)
			foreach (string path in new[] { GameEventsManager.EventsUrl, "/api/byoc_tournaments" })
				GameServer.Server.Put(path, new Dictionary<string, object>());
		return prefsFolder;
	}

	// A player's tap on the object of that name, then that much game time.
	public static void Tap(string name, float seconds = 1f)
	{
		Assert.Equal("", Host.GameHost.Execute("click " + name));
		UnityEngine.StandIn.World.RunFor(seconds);
	}

	// The lobby's login bonus wheel spun, its prize shown and collected.
	public static void CollectTheLoginWheel()
	{
		Tap("spinButton", 17f);
		Tap("continueButton", 1f);
		Tap("collectButton", 3f);
	}

	// A spin whose reels show three "10" on the top line, then its win counted.
	public static SlotMachine WinningSpin()
	{
		Tap("SpinButton", 0f);
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 4; row++)
				machine.SetSymbol(reel, row, reel < 3 && row == 0 ? "10" : "0" + (2 + (reel * 4 + row) % 8));
		machine.Tally();
		UnityEngine.StandIn.World.RunFor(10f);
		return machine;
	}

	// A tap that buys: the store stand-in answers this one purchase as paid, as only tests may have it do.
	public static void PaidTap(string name, float seconds = 1f)
	{
		Billing.AppStore.paid = true;
		try
		{
			Tap(name, seconds);
		}
		finally
		{
			Billing.AppStore.paid = false;
		}
	}

	// Runs frames, a quarter second at a time, until the screen shows what is asked or the time is up; then reads it.
	public static string ScreenWhen(Func<string, bool> shown, float seconds = 240f)
	{
		for (float waited = 0f; waited < seconds && !shown(Host.GameHost.Screen()); waited += 0.25f)
			UnityEngine.StandIn.World.RunFor(0.25f);
		return Host.GameHost.Screen();
	}

	public static string ScreenWhen(string text, float seconds = 240f)
	{
		return ScreenWhen(s => s.Contains(text), seconds);
	}

	[ModuleInitializer]
	internal static void RecordStatics()
	{
		RestoreStatics();
	}

	static void RestoreStatics()
	{
		if (firstValues == null)
		{
			firstValues = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(App).Assembly.GetTypes().SelectMany(BaseTypes).Where(t => !t.ContainsGenericParameters).Distinct())
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral)
						firstValues.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstValues)
		{
			if (!first.Key.IsInitOnly)
				first.Key.SetValue(null, Copy(first.Value));
			else if (first.Key.GetValue(null) is IDictionary dictionary)
			{
				dictionary.Clear();
				foreach (DictionaryEntry entry in (IDictionary)first.Value)
					dictionary.Add(entry.Key, entry.Value);
			}
			else if (first.Key.GetValue(null) is IList list && !list.IsFixedSize)
			{
				list.Clear();
				foreach (object item in (IList)first.Value)
					list.Add(item);
			}
		}
	}

	// A class and the classes it derives from, so that the statics of a generic base (MonoSingleton<SlotsEngine>) count too.
	static IEnumerable<Type> BaseTypes(Type type)
	{
		for (Type t = type; t != null && t.Assembly == typeof(App).Assembly; t = t.BaseType)
			yield return t;
	}

	static object Copy(object value)
	{
		if (value is Array array)
			return array.Clone();
		if (value is IEnumerable && !(value is string) && value.GetType().GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(ItemType(value.GetType())) }) is ConstructorInfo fromItems)
			return fromItems.Invoke(new[] { value });
		return value;
	}

	static Type ItemType(Type collection)
	{
		Type enumerable = collection.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
		return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
	}
}
