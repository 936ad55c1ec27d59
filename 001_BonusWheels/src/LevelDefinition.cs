/*
 * Inspector data for one machine: lobby and unlock rules, release and expiry dates, reel layout,
 * colours and sounds. Availability combines the client version check with the level manager's
 * coming-soon and expired tests. Lock state also compares the player's level with unlockLevel.
 * Call SetupTimeDate to turn the date strings into the DateTime fields.
 */
using System;
using System.Globalization;
using UnityEngine;

public class LevelDefinition : MonoBehaviour
{
	public string levelName = "";
	public string displayName = "";
	public SlotMachine.MachineType machineType;
	public BlazingFactorySlotMachine.FactoryMode factoryMode;
	public LevelManager.MiniGame miniGame;
	public ReelsManager.SpinStyle spinStyle = ReelsManager.SpinStyle.Staggered;
	public float price = 1f;
	public int unlockLevel;
	public int vipReqLevel;
	public int jackpotSeed;
	public bool progressiveJackPot;
	public bool showInLobby = true;
	public bool downloadOnly;
	public int bundleVersion;
	[Tooltip("Lowest client version that can show this machine; empty for any")]
	public string minClientVersion = "";
	public string backgroundSetName = "";
	public Texture loadScreen;
	public MachineSoundSet soundSet;

	public bool isGameEvent;
	public GameEvent.Type gameEventType;

	public bool isTimedRelease;
	public string releaseDate = "";
	public bool isLimitedTime;
	public string expirationDate = "";
	/// <summary>
	/// These are not serialized and keep their defaults (always released, never expiring) until
	/// SetupTimeDate parses the strings.
	/// </summary>
	[NonSerialized]
	public DateTime releaseDateTime = DateTime.MinValue;
	[NonSerialized]
	public DateTime expirationDateTime = DateTime.MaxValue;

	[SerializeField]
	bool isClassicStyle;
	public bool useSpecialSymbolFX;
	public SymbolColorSet.SymbolColorSetDef[] specialSymbolColors;

	public Color buttons = Color.white;
	public Color reelsBG = Color.white;
	public Color machineLevelColor = Color.white;
	public Color spinButtonColor = Color.white;
	public Color reelColumn = Color.white;

	public int symbolWidth = 200;
	public int symbolHeight = 200;
	public float symbolScale = 1f;
	public float symbolSpacing = 200f;
	public float gridColumnWidth = 200f;
	public GameObject reelColumnBGPrefab;
	public Texture reelColumnTexture;
	public float reelColumnBGWidth = 200f;
	public float reelColumnBGHeight = 800f;
	public Vector3 viewportTopLeft;
	public Vector3 viewportBottomRight;
	public Vector3 customBackgroundPosition;
	public Vector3 customBackgroundScale = Vector3.one;
	public Vector3 catapultLeafTransform = Vector3.one;

	public bool IsClassicStyle
	{
		get { return isClassicStyle; }
	}

	public bool isVersionOK
	{
		// Version compares field by field, so 1.10 ranks above 1.9. Both strings need at least a
		// major.minor form, or the Version constructor throws.
		get { return string.IsNullOrEmpty(minClientVersion) || new Version(DeviceIdPlugin.GetClientVersion()) >= new Version(minClientVersion); }
	}

	public bool IsAvailableRightNow
	{
		get { return isVersionOK && !LevelManager.isMachineComingsoon(this) && !LevelManager.isMachineExpired(this); }
	}

	public bool IsStillLocked
	{
		// A machine stays locked if it is unavailable for any reason, even when the player's level
		// is high enough.
		get { return !IsAvailableRightNow || App.Player.level < unlockLevel; }
	}

	public void SetupTimeDate()
	{
		releaseDateTime = ParseDate(releaseDate, DateTime.MinValue);
		expirationDateTime = ParseDate(expirationDate, DateTime.MaxValue);
	}

	/// <summary>
	/// Parsing uses the invariant culture so every device reads the date the same way. An empty or
	/// unreadable string gives the fallback; for example, an empty expirationDate becomes MaxValue,
	/// meaning no expiry.
	/// </summary>
	static DateTime ParseDate(string text, DateTime fallback)
	{
		DateTime date;
		return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : fallback;
	}

	public Color GetSpecialSymbolColor(string symbol, Color defaultColor)
	{
		// The first entry whose symbolName matches wins; later duplicates are ignored.
		foreach (SymbolColorSet.SymbolColorSetDef symbolColor in specialSymbolColors)
		{
			if (symbolColor.symbolName == symbol)
			{
				return symbolColor.tileColor;
			}
		}
		return defaultColor;
	}
}
