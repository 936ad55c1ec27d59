/*
 * Checks the services the game rests on. Loading and saving the player across restarts, with the
 * server's id adopted. Singletons placed in the scene and singletons that make themselves. FD
 * calls against a small test feature. JsonDictionary's typed reads with defaults. RandomSet's
 * weighted draws and draws without replacement. PlayerProperties saved, loaded again and merged
 * with server data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiniJSON;
using pririto.storage;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void TheAppLoadsThePlayerFromSavedPrefsStartsItsComponentsAndTakesTheServersUpdate()
	{
		// Play.Start returns the prefs folder it used, so a later start on that folder reloads
		// what this run saved.
		string prefs = Play.Start();
		World.RunFor(1f);
		Player first = App.Player;
		// The id the game server holds for this player; the client must take it at start and keep
		// it after the restart.
		string served = (string)GameServer.Server.Get(ServerHandler.PLAYER_DATA_URL)["id"];

		Assert.Equal(Economy.initialCredits, first.credits);
		Assert.Equal(Economy.initialCredits, decimal.Parse(PlayerPrefs.GetString("player_credits")));
		Assert.Equal(1, App.Tracker.EventCounter[Events.APP_LAUNCHED]);
		Assert.Equal(served, first.id);

		// SaveState writes the raised balance to prefs, so the restarted player must show
		// initialCredits + 2500 in a new Player object.
		first.AddCredits(2500m, Events.DO_NOT_TRACK);
		first.SaveState();
		Play.Start(prefs);
		World.RunFor(1f);

		Assert.NotSame(first, App.Player);
		Assert.Equal(Economy.initialCredits + 2500m, App.Player.credits);
		Assert.Equal(served, App.Player.id);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SingletonsFindTheScenesOneAndASelfGeneratingOneMakesItsOwnOnlyWhenNoneIsThere()
	{
		Play.Start();
		ResourceCleaner placed = World.Build<ResourceCleaner>("Cleaner");

		// Both singleton kinds return the component already placed in the scene, so the
		// self-generating kind makes nothing while one exists.
		Assert.Same(placed, MonoSingleton<ResourceCleaner>.Instance);
		Assert.Same(placed, MonoSingletonSelfGenerating<ResourceCleaner>.Instance);

		UnityEngine.Object.Destroy(placed.gameObject);
		// Destroy only takes effect at the end of a frame, so one Step is needed before Exists
		// turns false.
		World.Step();
		Assert.False(MonoSingleton<ResourceCleaner>.Exists);
		ResourceCleaner made = MonoSingletonSelfGenerating<ResourceCleaner>.Instance;

		Assert.NotNull(made);
		Assert.NotSame(placed, made);
		// The object that is made is named after the type. Asking again returns that same object,
		// so only one ResourceCleaner is left in the scene.
		Assert.Equal("ResourceCleaner", made.gameObject.name);
		Assert.Same(made, MonoSingletonSelfGenerating<ResourceCleaner>.Instance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ResourceCleaner>());
	}

	/// <summary>
	/// Test feature: Add and Total carry FeatureAction, while Unmarked has the same body as Total
	/// but no attribute. IsAvailable can be set to false to take the feature out of use without
	/// destroying it.
	/// </summary>
	class Counter : MonoBehaviour, IFeature
	{
		public bool IsAvailable { get; set; } = true;
		int total;

		[FeatureAction]
		public void Add(int amount)
		{
			total += amount;
		}

		[FeatureAction]
		public int Total()
		{
			return total;
		}

		public int Unmarked()
		{
			return total;
		}
	}

	[Fact]
	public void FeatureDirectoryRunsMarkedActionsByNameAndGivesTheDefaultWhileTheFeatureIsNotThere()
	{
		Play.Start();
		Counter counter = World.Build<Counter>("Counter");
		// Before RegisterManager the call gives back the default passed in, here -1.
		Assert.Equal(-1, FD.Execute<Counter, int>("Total", -1));

		FD.RegisterManager(counter);
		FD.Execute<Counter>("Add", 5);

		Assert.True(FD.IsAvailable<Counter>());
		Assert.Equal(5, FD.Execute<Counter, int>("Total", -1));
		// Unmarked gives the default -1 even though total is 5, so only methods with FeatureAction
		// are run by name.
		Assert.Equal(-1, FD.Execute<Counter, int>("Unmarked", -1));
		counter.IsAvailable = false;
		Assert.Equal(-1, FD.Execute<Counter, int>("Total", -1));
		counter.IsAvailable = true;
		// IsAvailable is set back first, so the last checks show that destroying the object by
		// itself makes the feature unavailable.
		UnityEngine.Object.Destroy(counter.gameObject);
		World.Step();
		Assert.False(FD.IsAvailable<Counter>());
		Assert.Equal(-1, FD.Execute<Counter, int>("Total", -1));
	}

	/// <summary>
	/// Shared fixture with one value of each JSON kind: a whole number, a fraction, a numeric
	/// string, a non-numeric string, false, null, a list and an object.
	/// </summary>
	static readonly JsonDictionary json = new JsonDictionary((IDictionary)Json.Deserialize(
		"{\"n\": 12, \"d\": 2.5, \"s\": \"7\", \"w\": \"yes\", \"f\": false, \"z\": null, \"l\": [1, 2], \"o\": {\"k\": 3}}"));

	/// <summary>
	/// Each row reads one key with the getter named by type. Rows whose expected value equals the
	/// default (-1, none, True, null) are the missing, null or wrong-typed cases. For example, 'w'
	/// = "yes" read as int gives -1, while 's' = "7" parses to 7.
	/// </summary>
	[Theory]
	[InlineData("int", "n", "12")]
	[InlineData("int", "s", "7")]
	[InlineData("int", "w", "-1")]
	[InlineData("int", "z", "-1")]
	[InlineData("int", "missing", "-1")]
	[InlineData("decimal", "d", "2.5")]
	[InlineData("decimal", "l", "-1")]
	[InlineData("bool", "f", "False")]
	[InlineData("bool", "w", "True")]
	[InlineData("string", "n", "12")]
	[InlineData("string", "missing", "none")]
	[InlineData("list", "l", "2")]
	[InlineData("list", "s", "null")]
	[InlineData("list", "o", "null")]
	[InlineData("dictionary", "o", "3")]
	[InlineData("dictionary", "l", "null")]
	public void JsonDictionaryReadsConvertibleValuesAndGivesTheDefaultForMissingNullOrWrongTypedOnes(string type, string key, string expected)
	{
		object read;
		switch (type)
		{
			case "int": read = json.getInt(key, -1); break;
			case "decimal": read = json.getDecimal(key, -1m); break;
			case "bool": read = json.getBool(key, true); break;
			case "string": read = json.getString(key, "none"); break;
			// A list or dictionary read gives null on a miss, and ?. carries that null through so
			// that it is printed as 'null'.
			case "list": read = json.getList(key)?.Count; break;
			default: read = json.getJsonDictionary(key)?.getInt("k"); break;
		}

		// InvariantCulture makes 2.5 print with a point whatever culture the test machine uses.
		Assert.Equal(expected, read == null ? "null" : Convert.ToString(read, CultureInfo.InvariantCulture));
	}

	[Fact]
	public void RandomSetDrawsByWeightAndWithoutReplacementUsesValuesUpUntilReset()
	{
		// Values 1, 2 and 3 get weights 0, 1 and 3, so 1 must never come up and 3 should come
		// about three times as often as 2. The 2x to 5x range leaves room for chance over 1000
		// rolls.
		RandomSet weighted = new RandomSet { replacement = true };
		weighted.add(1, 0);
		weighted.add(2, 1);
		weighted.add(3, 3);
		int[] rolled = new int[4];
		for (int i = 0; i < 1000; i++)
			rolled[weighted.roll()]++;

		Assert.Equal(0, rolled[1]);
		Assert.InRange(rolled[3], 2 * rolled[2], 5 * rolled[2]);

		RandomSet drawn = new RandomSet();
		// addIntRange(1, 3) adds 1, 2 and 3, as the count of 3 after reset shows. use(2) takes 2
		// out, so three draws with false give 1 and 3 in either order, and then -1 once nothing is
		// left.
		drawn.addIntRange(1, 3);
		drawn.use(2);
		int[] draws = { drawn.roll(false), drawn.roll(false), drawn.roll(false) };

		Assert.Equal(new[] { -1, 1, 3 }, draws.OrderBy(d => d));
		Assert.Equal(0, drawn.count());
		// A plain roll still gives a value from 1 to 3 while count() is 0, and reset makes all
		// three drawable again.
		Assert.InRange(drawn.roll(), 1, 3);
		drawn.reset();
		Assert.Equal(3, drawn.count());
	}

	[Fact]
	public void PlayerPropertiesSurviveSaveAndANewLoadAndTheServerFillsOnlyWhatIsUnset()
	{
		Play.Start();
		PlayerProperties saved = App.Player.Properties;
		DateTime spun = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
		saved.TotalSpins = 42;
		saved.TotalWon = 1234.5m;
		saved.profile_name = "Ada";
		saved.Eggs.Add("gold");
		saved.AddWinningToMachine("Wheel", 99m);
		saved.last_wheel_spin = spun;
		App.Player.SaveState();

		// A new PlayerProperties(false) reads the saved state. The server data then sets BigWins,
		// which was unset, but its TotalSpins of 5 does not replace the saved 42.
		PlayerProperties loaded = new PlayerProperties(false);
		loaded.UpdateData(new Dictionary<string, object> { { "TotalSpins", 5L }, { "BigWins", 3L } });

		Assert.Equal(42, loaded.TotalSpins);
		Assert.Equal(1234.5m, loaded.TotalWon);
		Assert.Equal("Ada", loaded.profile_name);
		Assert.Equal(new[] { "gold" }, loaded.Eggs);
		Assert.Equal(99m, loaded.MachineTotals["Wheel"]);
		// The comparison is made in UTC, so it holds whichever DateTimeKind the loaded value comes
		// back with.
		Assert.Equal(spun, loaded.last_wheel_spin.ToUniversalTime());
		Assert.Equal(3, loaded.BigWins);
		// PlayerProperties(true) gives TotalSpins 0 despite the 42 saved above.
		Assert.Equal(0, new PlayerProperties(true).TotalSpins);
	}
}
