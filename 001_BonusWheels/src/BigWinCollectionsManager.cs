/*
 * Keeps six ascending win thresholds and the player's best win for each machine, and maps a win to
 * a collection level for the display classes. Both are stored in PlayerPrefs as JSON. Awake loads
 * them once per process through loadDataFromPrefs, which either generates thresholds, regenerates
 * them and rescales the stored wins, or loads both as saved. Wins arrive through saveWin, and
 * OnSaveBigWin keeps the larger value, tracks each level gained, saves and refreshes the side
 * bars.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;

public class BigWinCollectionsManager : MonoBehaviour
{
	/// <summary>
	/// JSON object mapping machine name to best win.
	/// </summary>
	public const string BWC_BigWins_KEY = "PREFS_BigWinCollectionsData_KEY"; // bigWins
	/// <summary>
	/// JSON object mapping machine name to its encoded threshold list.
	/// </summary>
	public const string BWC_Thresholds_KEY = "PREFS_BigWinCollectionsGeneratedData_KEY";
	public static Dictionary<string, decimal> machineNameToCollectedNumber = new Dictionary<string, decimal>();
	public static string lastMachineName = string.Empty;
	public static System.Action<string> showCollectionInfo = delegate { };
	public static System.Action<string, decimal> saveWin = delegate { };

	/// <summary>
	/// Only the presence of this key is checked on load; SaveCurrentData writes it, so after any
	/// save the next load uses the stored data as is.
	/// </summary>
	private const string BWC_CONVERTED = "BWC_Conv_v3"; // used for v3 conversion, to force recalculation of values
	private static BigWinCollectionsManager Instance;
	private static List<BigWinCollectionDataItem> collectionDataList = new List<BigWinCollectionDataItem>();
	private static Dictionary<string, BigWinCollectionDataItem> nameToData = new Dictionary<string, BigWinCollectionDataItem>();
	/// <summary>
	/// Set once loading has run; the display classes skip updating until then.
	/// </summary>
	public static bool isReady = false;
	private static bool loaded = false;

	// NOTE: These affect how the numbers are calculated. You can adjust them to change the curve of the collection.
	private static float[] baseVal = { 0.005f, 0.0075f, 0.01f, 0.0125f, 0.0175f, 0.025f, 0.0375f, 0.05f, 0.0625f, 0.075f, 0.0875f, 0.1f, 0.125f, 0.175f, 0.2f, 0.225f, 0.25f, 0.3f, 0.35f, 0.375f, 0.4f, 0.45f, 0.5f, 1.25f, 2.5f, 3.75f, 5f, 12.5f, 25f, 37.5f, 50f };
	private static int[] baseMul = { 2, 3, 4, 5 };

	#region Callbacks

	private void Awake()
	{
		// A second instance is destroyed at the end of the frame; it still subscribes below, and
		// its OnDestroy removes those handlers again.
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		showCollectionInfo += OnShowBigWinCollectionInfo;
		saveWin += OnSaveBigWin;
		// When the level list is rebuilt, thresholds are added for any new levels and saved.
		LevelManager.onRebuildLevelList += checkForMissingMachines;

		// The static flag stops a second manager or a scene reload from resetting wins that are
		// already loaded.
		if (!isReady)
		{
			loadDataFromPrefs();
			isReady = true;
		}
	}

	private void OnDestroy()
	{
		showCollectionInfo -= OnShowBigWinCollectionInfo;
		saveWin -= OnSaveBigWin;
		LevelManager.onRebuildLevelList -= checkForMissingMachines;
	}
	#endregion

	private static void CreateFreshData()
	{
		// Display values as the cheapest credit package in the store
		decimal baseCredits = StoreController.GetPackageList_NearestToPrice(Consumable.credits, StoreController.GetAvailablePricePoints(Consumable.credits)[0])[0].Credits;
		// Example: if that package gives 100000 credits, level 0 gets base 0.005 × 100000 = 500
		// and multiplier start 0, giving 500, 1000, 3000, 12000, 60000, 120000. baseVal and
		// baseMul wrap by index for levels beyond their lengths.
		for (int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{
			decimal basePrize = (decimal)(baseVal[i % baseVal.Length]) * baseCredits;
			List<object> currentMachineValues = CalcValues(basePrize, i % baseMul.Length);
			string levelName = LevelManager.Instance.levels[i].levelName;
			string prettyName = LevelManager.Instance.levels[i].displayName;

			var newData = new BigWinCollectionDataItem(prettyName, levelName, currentMachineValues);
			if (!collectionDataList.Contains(newData))
				collectionDataList.Add(newData);

			// Existing entries are kept, so known machines keep their thresholds and only new
			// levels get fresh ones here.
			if (!nameToData.ContainsKey(levelName))
				nameToData.Add(levelName, newData);
		}
	}

	private static void LoadCurrentData()
	{
		string collectionInput = PlayerPrefs.GetString(BWC_Thresholds_KEY, string.Empty);

		// With no stored thresholds, the stored wins are not read either.
		if (string.IsNullOrEmpty(collectionInput))
		{
			return;
		}

		var dict = Json.Deserialize(collectionInput) as Dictionary<string, object>;
		foreach (string machine in dict.Keys)
		{
			// findPrettyNameFor returns an explanatory message instead of a display name when no
			// level matches.
			string thresholds = dict[machine] as string;
			var data = new BigWinCollectionDataItem(findPrettyNameFor(machine), machine, thresholds);
			if (!collectionDataList.Contains(data))
				collectionDataList.Add(data);

			if (!nameToData.ContainsKey(machine))
				nameToData.Add(machine, data);
			else
				nameToData[machine] = data;
		}
		LoadBigWins();
	}

	/// <summary>
	/// multiplier scales every stored win as it is read. An exception is logged and stops the loop,
	/// leaving the entries already read in place.
	/// </summary>
	private static void LoadBigWins(decimal multiplier = 1.0m)
	{
		string bigWinsInput = PlayerPrefs.GetString(BWC_BigWins_KEY, "{}");

		try
		{
			if (string.IsNullOrEmpty(bigWinsInput))
			{
				return;
			}

			var winData = Json.Deserialize(bigWinsInput) as Dictionary<string, object>;

			if (winData == null)
			{
				Debug.LogError("BigWinCollectionsManager Error: Malformed data could not be deserialized: " + bigWinsInput);
				return;
			}

			foreach (string machine in winData.Keys)
			{
				if (string.IsNullOrEmpty(machine) || winData[machine] == null)
				{
					continue;
				}

				if (machineNameToCollectedNumber.ContainsKey(machine))
					machineNameToCollectedNumber[machine] = decimal.Parse(winData[machine].ToString(), System.Globalization.NumberStyles.Any) * multiplier;
				else
					machineNameToCollectedNumber.Add(machine, decimal.Parse(winData[machine].ToString(), System.Globalization.NumberStyles.Any) * multiplier);
			}
		}
		catch (System.Exception)
		{
			Debug.LogError("BigWinCollectionsManager Error: LoadBigWins(" + multiplier.ToString() + ") somehow failed when loading from bigWinsInput " + bigWinsInput);
		}
	}

	private static void SaveCurrentData()
	{
		// Don't overwrite the system until we've updated it, and then force an immediate save to ensure it happens
		if (!loaded)
			return;

		// The loaded guard keeps a save made before loadDataFromPrefs from overwriting the stored
		// data with empty dictionaries. Writing the marker here sends the next load down the
		// stored-data path.
		PlayerPrefs.SetInt(BWC_CONVERTED, 2);
		PlayerPrefs.SetString(BWC_BigWins_KEY, Json.Serialize(machineNameToCollectedNumber));

		var savedCollectionList = new Dictionary<string, string>();
		foreach (var name in nameToData.Keys)
		{
			savedCollectionList.Add(name, nameToData[name].Encode());
		}

		PlayerPrefs.SetString(BWC_Thresholds_KEY, Json.Serialize(savedCollectionList));
		PlayerPrefs.Save(); // force save
	}

	private static void loadDataFromPrefs()
	{
		machineNameToCollectedNumber = new Dictionary<string, decimal>();

		bool converted = PlayerPrefs.HasKey(BWC_CONVERTED);
		// This must be set before the branches, since SaveCurrentData does nothing while it is
		// false.
		loaded = true;

		// a: never converted or foreach value = do a fresh pass
		if (!PlayerPrefs.HasKey(BWC_Thresholds_KEY))
		{
			CreateFreshData();
			SaveCurrentData();
		}

		// b: they have run the game before but converted is is not set, so do a fresh pass and save
		else if (!converted)
		{
			// Stored thresholds are ignored in this case: they come from CreateFreshData, the
			// stored wins are reloaded scaled by the game's multiplier, and both are saved along
			// with the marker.
			CreateFreshData();
			machineNameToCollectedNumber = new Dictionary<string, decimal>();
			LoadBigWins(PickMultiplierForGame());
			SaveCurrentData();
		}
		else
		{
			LoadCurrentData();
		}

		loaded = true;
	}

	/// <summary>
	/// Returns 5 or 10 only for Dragon_Valley with the listed umbrella games, and 1 otherwise.
	/// </summary>
	private static decimal PickMultiplierForGame()
	{
		switch (SlotsApp.game)
		{
			case GlobalGameNames.GameNames.Dragon_Valley:
			{
				switch (SlotsApp.umbrellaGame)
				{
					case UmbrellaGames.GameNames.SlotMachine: // Classic DV (not V1)
					case UmbrellaGames.GameNames.Slot_BonusGame: // V2
						return 5.0m;

					case UmbrellaGames.GameNames.Jackpot2: // High Limit games
					case UmbrellaGames.GameNames.Jackpot3:
					case UmbrellaGames.GameNames.Fortune_888:
					case UmbrellaGames.GameNames.Fortune_Coin_Hir_Mix:
						return 10.0m;

					default:
						return 1.0m;
				}
			}
			default:
				return 1.0m;
		}
	}

	private static List<object> CalcValues(decimal basePrize, int multiplierIndex)
	{
		var values = CalculateValues(basePrize, multiplierIndex);
		List<object> thresholds = new List<object>();
		foreach (var val in values)
		{
			thresholds.Add(val);
		}
		return thresholds;
	}

	private static decimal[] CalculateValues(decimal basePrize, int multiplierIndex)
	{
		decimal[] thresholds = new decimal[6]; // array ensures pass-by-value
		thresholds[0] = basePrize;
		// Decremented because the loop pre-increments, so the first multiplier applied is baseMul
		// at the index passed in.
		multiplierIndex--;
		for (int i = 1; i < thresholds.Length; i++)
		{
			thresholds[i] = thresholds[i - 1] * baseMul[++multiplierIndex % baseMul.Length];
		}

		return thresholds;
	}

	private static void checkForMissingMachines()
	{
		CreateFreshData();
		SaveCurrentData();
	}

	private void TrackBigWinStar(bool isStar, string machineName)
	{
		var eventData = new Dictionary<string, object>
		{
			{ "Machine", machineName },
			{ "Type", isStar ? "Star" : "Diamond" }
		};
		App.Tracker.track("Big Win Star", eventData);
	}

	private static string findPrettyNameFor(string machineName)
	{
		foreach (var levelDef in LevelManager.Instance.levels)
		{
			if (levelDef.levelName == machineName)
			{
				return levelDef.displayName;
			}
		}

		return "Could not find Level Definition with name: " + machineName;
	}

	private void OnShowBigWinCollectionInfo(string machineName)
	{
		lastMachineName = machineName;
		ConnectionlessPopupManager.EnableWindow<BigWinCollectionInfoWindow>();
	}

	private void OnSaveBigWin(string machineName, decimal bigWinValue)
	{
		if (machineName.Length < 1)
		{
			return;
		}

		int currentCollectedLevel = -1;
		// The new win's level is compared with the stored best's level. A smaller win gains no
		// level and tracks nothing, but the data is still saved.
		int collectedLevel = getClosestLevelFromAmount(machineName, bigWinValue);

		if (machineNameToCollectedNumber.ContainsKey(machineName))
		{
			currentCollectedLevel = getClosestLevelFromAmount(machineName, machineNameToCollectedNumber[machineName]);

			// keep only the biggest win for this object
			if (bigWinValue > machineNameToCollectedNumber[machineName])
			{
				machineNameToCollectedNumber[machineName] = bigWinValue;
			}
		}
		else
		{
			machineNameToCollectedNumber.Add(machineName, bigWinValue);
		}

		if (currentCollectedLevel < collectedLevel)
		{
			// Sends one event per level gained. Going from -1 to 3 sends four: three Star events,
			// since -1, 0 and 1 are below 2, then one Diamond.
			for (int i = 0; i < collectedLevel - currentCollectedLevel; i++)
			{
				TrackBigWinStar((currentCollectedLevel + i) < 2, machineName);
			}
		}

		SaveCurrentData();
		BigWinCollectionInGameSideBar.refresh();
	}

	public static string getPrettyNameForMachine(string machineName)
	{
		foreach (var item in collectionDataList)
		{
			if (item.machineName == machineName)
			{
				return item.prettyName;
			}
		}

		return "NA";
	}

	public static List<decimal> getValuesForMachine(string machineName)
	{
		foreach (var item in collectionDataList)
		{
			if (item.machineName == machineName)
			{
				return item.levelThresholds;
			}
		}

		// Machines without generated data fall back to these six thresholds.
		return new List<decimal> { 1000, 10000, 30000, 100000, 1000000, 1000000000 };
	}

	/// <summary>
	/// Returns the index of the highest threshold not above amount, or -1 below the first. With
	/// 500, 1000, 3000 and so on: 2500 stops at index 2 and gives 1, 200000 passes all six and
	/// gives 5, and 400 gives -1.
	/// </summary>
	public static int getClosestLevelFromAmount(string machineName, decimal amount)
	{
		int i = 0; // need to declare this to continue using it outside the "for" block
		List<decimal> levels = getValuesForMachine(machineName);
		int n = levels.Count;

		for (i = 0; i < n; i++)
		{
			if (amount < levels[i])
			{
				break;
			}
		}

		if (i == 0 && amount < levels[0])
		{
			// means they havent won a prize that is eligible for a star
			// e.g. only won $90 but there is no $1 star
			return -1;
		}
		else
		{
			return (i != 0) ? i - 1 : 0; // if we are on index 0, it means we subtract 1 to get -1, the index of no stars level
		}
	}

	public static decimal getMachineLevelAmount(string machineName, int level)
	{
		var values = getValuesForMachine(machineName);
		// level must lie within the list's six entries, or the List indexer throws.
		return values[level];
	}

	public static decimal getLastSavedBigWin(string machineName)
	{
		decimal value = new decimal(0);

		if (machineNameToCollectedNumber.ContainsKey(machineName))
		{
			value = machineNameToCollectedNumber[machineName];
		}

		return value;
	}

	/// <summary>
	/// Clears the best wins and reruns the whole load path.
	/// </summary>
	public static void reloadData()
	{
		loadDataFromPrefs();
	}
}
