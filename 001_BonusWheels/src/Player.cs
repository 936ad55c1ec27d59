/// <summary>
/// Player.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Represents the player is the game
/// </summary>
public class Player : ScriptableObject
{
	/// <summary>
	/// PlayerPrefs key that ConvertVIPLevel sets to 1 once it has turned the old spend-based VIP
	/// level into VIP points.
	/// </summary>
	private const string converted_vip_level = "p_cvipl";
	/// <summary>
	/// Balance just before the latest AddCredits call, reported as "Previous Balance" in the "Free
	/// Credits" tracking event.
	/// </summary>
	private decimal prevBalance;
	
	public string id;
	public string uuid;
	public string support;
	/// <summary>
	/// The SoftSaved name is the same PlayerPrefs key that Save writes and ParseCredits reads, so
	/// SoftSave and the regular save path share one slot.
	/// </summary>
	[SoftSaved("player_credits")]
	private decimal _credits;
	[SerializeField][SoftSaved("player_experience")]
	private decimal _experience;
	public DateTime created_at;
	public string playerBucket;
	public int clientCreated;
	
	[SoftSaved("player_level")]
	public int level;
	public int last_daily_amount;
	public int levelGift;
	public int no_ads;
	[SerializeField]
	private int lifetimePlays;
	public int bonuses_collected;
	public string linkCode;
	private string email;
	private string country;
	private Dictionary<string, string> network_promo;
	public DateTime last_daily_credits = DateTime.MinValue;
	
	//transactions
	public DateTime last_purchase = System.DateTime.UtcNow.AddSeconds(-172800.0);
	/// <summary>
	/// A single space marks "nothing purchased yet"; CreateNewPlayer resets to the same value.
	/// </summary>
	public string max_item_purchased = " ";
	public string last_item_purchased = " ";
	public float total_purchased = 0;
	private int num_purchase=0;
	public int totalRevenue;
	private float lastPurchasePrice=0;
	private float transactionsAverageAmount;
	/// <summary>
	/// Running sum of every free credit amount that passes AddFreeCredits' source filter; it is
	/// persisted as a string so decimal precision survives PlayerPrefs.
	/// </summary>
	private decimal totalFreeCreditsCollected;
	private DateTime last_free_credits = DateTime.UtcNow;
	public decimal total_bonus_wheel;
	public decimal total_bonus_collect;
	public decimal total_treasure;
	public decimal total_secret_gift;
	public decimal total_clubs;
	public decimal total_level_up;
	public decimal total_tournaments;
	public decimal total_rating_flow;
	public decimal total_awards;
	public decimal total_daily_goals;
	/// <summary>
	/// Holds the finished sum of the last UTC day that had free credits; AverageDailyFreeCredits
	/// averages it with the current day's running sum.
	/// </summary>
	private decimal previous_average_free_daily_credits;
	private decimal average_free_daily_credits;
	
	public Dictionary<string, decimal> playerStats = new Dictionary<string, decimal>();
	// Records whether or not the player is new.
	public bool isNew = true;
	private bool receivedHDAward = false;
	/// <summary>
	/// Substrings checked against both the given source and the captured stack trace; a match on
	/// either makes AddFreeCredits skip totals and tracking.
	/// </summary>
	private List<string> invalidTrackPoints = new List<string>{"PurchasesHandler", "Reel", "ChainBonus", "GameEvent", "DailyGoals", "Not Tracked"};
	
	// This tracks a players purchase history.
	// Default True. Set to falso if we determine that
	// a player's "high" balance might be abnormal.
	private bool samePurchases = true;
	
	// Vip points
	private int vipPoints = 0;

	// VIP econ tracking
	private int vip_econ = 1;

	/// <summary>
	/// Debug log of recent credit gains, kept only on company devices and trimmed to the newest 30
	/// entries by TraceAddedCredits.
	/// </summary>
	private Queue<string> tracedCreditsStrings = new Queue<string>();
	
	/// <summary>
	/// Scratch buffer rebuilt on every TraceAddedCredits call; it holds the labels for the current
	/// entry only.
	/// </summary>
	private string translated = string.Empty;

	public DateTime lastLoad;
	public TimeSpan TimeSinceLastLogin = new TimeSpan ();

	private int adsCount = 0;
	private bool isHacker = false;
	private string hackerType = "Unknown";

	public string hacker_purchase="Purchase Fraud";
	public string hacker_time_traveler="Time Traveler";
	public string hacker_suspect="Suspect";

	/// <summary>
	/// Extra player data kept in a separate object; it is replaced on Load and HardReset and is
	/// saved, encoded and updated alongside this class.
	/// </summary>
	[SerializeField]
	private PlayerProperties properties;
	
	#region Public Methods
	public Player()
	{
		
	}

	/// <summary>
	/// Must run before any other member is used, because Load creates the properties object that
	/// saving, encoding and AddCredits rely on.
	/// </summary>
	public void Initialize()
	{
		this.Load();
	}
	
	//NOT CURRENTLY UTILIZED
	public void SoftSave() {
		// Reflection collects only fields declared on this class, public or private, that carry
		// SoftSaved, and writes each one under the attribute's serializedName.
		foreach(FieldInfo field in GetType().GetFields(
			BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where(field => Attribute.IsDefined(field, typeof(SoftSaved)))) {

			var guid = ((SoftSaved)field.GetCustomAttributes(typeof(SoftSaved), true)[0]).serializedName;
			var type = field.FieldType;
			
			// Decimal and bool go through SetString because PlayerPrefs has no native slot for
			// them; ParseCredits and ParseExperience read credits and experience back as strings.
			if(type == typeof(string) || type == typeof(decimal) || type == typeof(bool)) {
				PlayerPrefs.SetString(guid, field.GetValue(this).ToString());
			} else if(type == typeof(int)) {
				PlayerPrefs.SetInt(guid, (int)field.GetValue(this));
			} else if(type == typeof(float) || type == typeof(float)) {
				PlayerPrefs.SetFloat(guid, (float)field.GetValue(this));
			} else {
				D.LogClientError($"Can't Serialize property {field.Name} because type {type} is not supported.");
			}
		}

		// One flush after all keys are written, so a partial loop never leaves some keys flushed
		// and others not.
		PlayerPrefs.Save();
	}

	public void SaveState()
	{
		// The core player fields are written first, so a throw from properties.Save cannot block
		// them.
		Save();

		try
		{
			// Failures here are caught and logged so the final flush below still runs.
			properties.Save();
		}
		catch (Exception e)
		{
			D.LogClientError($"Player :: WARNING exception while saving player properties : {e.ToString()}, {e.StackTrace}");
		}

		// Flushes again so the keys PlayerPrefs got from properties.Save reach disk too; Save
		// already flushed its own keys.
		PlayerPrefs.Save();
	}
	
	// Synchronizes user data with the one in the server
	public void UpdateData (IDictionary diff)
	{
		// The server id is taken only while the local id is still the " " placeholder from
		// CreateNewPlayer, so a known id is never replaced.
		if (diff.Contains("id") && this.id == " ") {
			this.id = diff["id"].ToString();
		}
		 
		if (diff.Contains("support")) {
			this.support = diff["support"].ToString();
		}
		 
		if (diff.Contains("link_code")) {
			this.linkCode = diff["link_code"].ToString();
		}
		
		if(diff.Contains("hacker"))
		{
			// bool.Parse throws on anything but "true" or "false" (case-insensitive); any server
			// flag marks the player with the generic suspect type.
			bool h = bool.Parse(diff["hacker"].ToString());
			isHacker = h; 
			HackerType = hacker_suspect;
		}
		
		// Properties get the diff before ProcessRemainingAttributes, which may call
		// TrustServerData and then properties.Update with the same diff.
		properties.UpdateData(diff);
		ProcessRemainingAttributes(diff);
		// Runs even when TrustServerData already saved, so ids, support and link code set above
		// are always persisted.
		Save();
	}
	#endregion
	
	#region Properties

	/// <summary>
	/// Read-only; writes go through SetCredits or AddCredits, which clamp at zero and fire
	/// out-of-credits tracking.
	/// </summary>
	public decimal credits
	{
		get { return this._credits; }
	}
	
	public decimal experience
	{
		get{ return this._experience;}
		set{ this._experience = value;}
	}
	
	public int LifetimePlays
	{
		get{ return lifetimePlays;}
		set{ lifetimePlays = value;}
	}
	
	public string MaxItemPurchased
	{
		get{ return max_item_purchased;}
		set{ max_item_purchased = value;}
	}
	
	public string LastItemPurchased
	{
		get{ return last_item_purchased;}
		set{ last_item_purchased = value;}
	}
	
	public float TotalPurchase
	{
		get{ return total_purchased;}
		set{ total_purchased = value;}
	}
	
	public int NumPurchase
	{
		get{ return num_purchase;}
		set{ num_purchase = value;}
	}

	public int TotalRevenue
	{
		get{ return totalRevenue;}
		set{ totalRevenue = value;}
	}

	public float TransactionsAverageAmount
	{
		get{ return transactionsAverageAmount;}
		set{ transactionsAverageAmount = value;}
	}

	public decimal TotalFreeCreditsCollected
	{
		get{ return totalFreeCreditsCollected;}
		set{ totalFreeCreditsCollected = value;}
	}

	public decimal AverageDailyFreeCredits
	{
		// Mean of the last finished day and the current day; with 400 yesterday and 600 so far
		// today it returns 500.
		get { return (previous_average_free_daily_credits + average_free_daily_credits) / new decimal(2); }
	}
	
	public float LastPurchasePrice
	{
		get{ return lastPurchasePrice;}
		set{ lastPurchasePrice = value;}
	}
	
	public Dictionary<string, decimal> PLAYER_STATS
	{
		get{ return playerStats;}	
		set{ playerStats = value;}
	}
	
	public Dictionary<string, string> networkPromo
	{
		get{ 
			// Created on demand, so callers never get null even before any load or server diff
			// filled it.
			if(network_promo == null)
				network_promo = new Dictionary<string, string>();
			return network_promo;}
	}

	/// <summary>
	/// One-shot read: the flag is cleared when it is reported, so a second call returns false until
	/// it is set again.
	/// </summary>
	public bool ReceivedHDGift()
	{
		if (receivedHDAward)
			{
				receivedHDAward = false;
				return true;
			}
		return false;
	}
	
	public bool SamePurchases
	{
		get{ return samePurchases;}
		set{ samePurchases = value;}
	}
	
	public string Email
	{
		get 
		{
			// A non-empty device email wins over the stored one; the setter changes only the
			// stored fallback.
			string deviceEmail = DeviceIdPlugin.GetEmail();
			if(deviceEmail != null && deviceEmail != string.Empty) {
				return deviceEmail;	
			}
			else{
				return this.email;
			}
			
		}
		set
		{
			this.email = value;	
		}
	}
	
	public string Country
	{
		get
		{
			// The device country is fetched only while no country is stored, and is then cached so
			// later calls skip the plugin.
			if(string.IsNullOrEmpty(this.country) && !string.IsNullOrEmpty(DeviceIdPlugin.GetCountry()))
			{
				this.country = DeviceIdPlugin.GetCountry();
			}
			return this.country;
		}
		set
		{
			this.country = value;
		}
	}
	
	/// <summary>
	/// One-shot flag: ProcessRemainingAttributes clears it the first time it accepts a server diff
	/// because of it.
	/// </summary>
	public bool forceUpdateFromServer { get; set; }
	
	#region VIP Econ Changes
	/// <summary>
	/// Maps the old using total amount spend to get VIP Level to VIP Level NOW using VIP Points
	/// </summary>
	private void ConvertVIPLevel()
	{
		if (AllowedDevices.CompanyDevice())
			D.LogClientError("CS:::Converting VIP Level!");

		// Starts from the old level computed from lifetime spend, then uses the version 2 table to
		// turn it into points.
		int vipLevel = VipHandler.GetVIPLevelOld(total_purchased);
		int maxLevel = VipEconomy.GetVipConfiguration(2).Count;
		// Uses req_points of the entry at index vipLevel, capped at the last entry; with 10
		// entries and old level 12 it reads index 9.
		vipPoints = vipLevel < maxLevel ? VipEconomy.GetVipConfiguration(2)[vipLevel]["req_points"] : VipEconomy.GetVipConfiguration(2)[maxLevel - 1]["req_points"];
		// Records that the conversion ran by setting the key to 1 and flushing.
		PlayerPrefs.SetInt(converted_vip_level, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// FAKE TESTING ON FAKE TOTAL PURCHASED
	/// </summary>
	/// <param name="totalPurchased"></param>
	public void PrintVIPLevelConversion(float totalPurchased)
	{
		// Same lookup as ConvertVIPLevel, but for a given spend, and it only logs the result
		// without touching vipPoints or PlayerPrefs.
		int vipLevel = VipHandler.GetVIPLevelOld(totalPurchased);
		int maxLevel = VipEconomy.GetVipConfiguration(2).Count;
		int dollarToPointsConverted = vipLevel < maxLevel ? VipEconomy.GetVipConfiguration(2)[vipLevel]["req_points"] : VipEconomy.GetVipConfiguration(2)[maxLevel - 1]["req_points"];
		Debug.LogError("FAKE User total purchase = " + totalPurchased.ToString("$0.00") + " Converted old vip level " + vipLevel + " to " + dollarToPointsConverted + " vip points ~~ new vip level " + VipHandler.Instance.GetVIPLevel(dollarToPointsConverted, 2));
	}

	/// <summary>
	/// Moves vipPoints from one VIP table to another while keeping the player's progress through
	/// the current level as a fraction.
	/// </summary>
	private void ConvertVIPVersion(int prevEcon = 1, int currentEcon = 2)
	{
		if (AllowedDevices.CompanyDevice())
			Debug.LogError(string.Format("CS:::Converting VIP Version from v{0} to v{1} ...", prevEcon, currentEcon));

		int currentVIPPoints = vipPoints;
		int prevLevel = VipHandler.Instance.GetVIPLevel(currentVIPPoints, prevEcon);
		float prevLevelProgress = 0f;

		// At the old table's max level the progress is set to zero, so the points become the
		// converted level's base.
		if (VipHandler.Instance.IsMaxLevel(prevEcon))
			prevLevelProgress = 0f;
		else
			prevLevelProgress = VipHandler.Instance.GetLevelProgressPercent(prevLevel, currentVIPPoints, prevEcon);

		// Maps the old level to a level in the new table, then rebuilds points as that level's
		// base plus the same fraction of its span.
		int currentLevel = VipHandler.Instance.GetConvertedVIPLevel(prevLevel, prevEcon, currentEcon);
		int currentTotalPointsThisLevel = VipHandler.Instance.GetTotalPointsToEarnThisLevel(currentLevel, currentEcon);
		int currentPointsRemainder = Mathf.RoundToInt(prevLevelProgress * currentTotalPointsThisLevel);
		// Worked case: progress 0.5 with 1000 points in the new level gives a remainder of 500,
		// which is added to the required points at index currentLevel - 1.
		int convertedPoints = currentPointsRemainder + VipHandler.Instance.GetRequiredPointsByIndex(currentLevel - 1, currentEcon);
		vipPoints = convertedPoints;
		// Points and version are written and flushed right away, so a restart cannot run the
		// conversion twice.
		PlayerPrefs.SetInt("player_vip_points", vipPoints);

		vip_econ = currentEcon;
		PlayerPrefs.SetInt("vip_econ", vip_econ);
		PlayerPrefs.Save();

		if (AllowedDevices.CompanyDevice())
			Debug.LogError(string.Format("CS:::Successfully converted VIP Version from v{0} to v{1}, VIP Level from {2} to {3}, VIP Points from {4} to {5}, VIP Level Progress from {6}% to {7}%", prevEcon, currentEcon, prevLevel, currentLevel, currentVIPPoints, convertedPoints, (prevLevelProgress * 100.0f).ToString("0.00"), (VipHandler.Instance.GetLevelProgressPercent(currentLevel, convertedPoints, currentEcon) * 100.0f).ToString("0.00")));
	}

	public int VipPonts
	{
		get { return vipPoints;}
		set { vipPoints = value;}
	}

	#endregion

	public int AdsCount
	{
		get{ return adsCount;}
		set{ adsCount = value;}
	}
	
	public bool IsHacker
	{
		get { return isHacker; }
		set { isHacker = value; }
	}

	public string HackerType
	{
		get { return hackerType; }
		set { hackerType = value; }
	}

	public PlayerProperties Properties
	{
		get { return properties; }
		set { properties = value; }
	}
	#endregion
	
	#region Setters
	
	/// <summary>
	/// Negative amounts clamp to zero; a result below the cheapest bet fires the out-of-credits
	/// event.
	/// </summary>
	public void SetCredits(decimal amount)
	{
		this._credits = Math.Max(0, amount);
		if(this._credits < GetMinimumBet()) {
			TrackOOC();
		}
	}
	
	[Obsolete("Integer credits amounts are deprecated - use decimal instead!")]
	public void AddCredits(int amount)
	{
		AddCredits((decimal)amount);
	}
	
	[Obsolete("Please include a string source argument, used for free credits tracking. Use Events.DO_NOT_TRACK if no free credits tracking needed.")]
	public void AddCredits(decimal amount) {
		// Stores the pre-change balance for the tracking event in AddFreeCredits.
		this.prevBalance = this._credits;
		decimal temp = this._credits + amount;
		this._credits = Math.Max(0, temp);
		if(this._credits < GetMinimumBet()) {
			TrackOOC();
		}
		// Spending stops here after the clamp; e.g. balance 100 plus -150 leaves 0, with no
		// best-balance update and no free-credit tracking.
		if(amount < 0) {
			return;
		}

		// best_balance only rises, so it always holds the highest balance reached through credit
		// additions.
		properties.best_balance = Math.Max(properties.best_balance, this._credits);
		AddFreeCredits(amount);
	}
	
	public void AddCredits(decimal amount, string source) {
		// Same flow as the overload without a source, but the caller's source goes to
		// AddFreeCredits instead of the default empty string.
		this.prevBalance = this._credits;
		decimal temp = this._credits + amount;
		this._credits = Math.Max(0, temp);
		if(this._credits < GetMinimumBet()) {
			TrackOOC();
		}
		// Negative amounts return here, so only gains count as free credits.
		if(amount < 0) {
			return;
		}

		properties.best_balance = Math.Max(properties.best_balance, this._credits);
		AddFreeCredits(amount, source);
	}
	#endregion

	/// <summary>
	/// Check to see if free credits were earned via an expected avenue and record the sum value
	/// </summary>
	/// <param name="amount"></param>
	private void AddFreeCredits(decimal amount, string predefinedSource = "")
	{
		// The stack trace drives the debug log, the skip list and source attribution, so it is
		// captured once at entry.
		string stackTrace = StackTraceUtility.ExtractStackTrace();

		// Debug log entries are built only on company devices and only for positive amounts.
		if(AllowedDevices.CompanyDevice() && amount > 0)
			TraceAddedCredits(amount, stackTrace, predefinedSource);

		foreach(string blacklist in invalidTrackPoints)
		{
			// Substring match, so a stack frame containing any listed word, such as "Reel" from a
			// spin, leaves totals and tracking untouched.
			if (predefinedSource == blacklist || stackTrace.Contains(blacklist))
				return;
		}
		
		// Get the true source regardless of whether they setup their call correctly
		string trueSource = predefinedSource;
		// An empty source falls back to PickSourceForStack, which logs an error and returns
		// "Unknown"; that value matches no total in AddToFreeCredits.
		if (string.IsNullOrEmpty(trueSource))
			trueSource = PickSourceForStack(stackTrace);

		AddToFreeCredits(amount, trueSource);
		Dictionary <string , object> eventProperties = new Dictionary<string , object> ();
		// Previous balance is clamped at zero for the event, matching how _credits itself is
		// clamped.
		eventProperties.Add ("Previous Balance", Math.Max (0, this.prevBalance));
		eventProperties.Add("Amount Collected", amount);
		eventProperties.Add("timestamp", DateTime.UtcNow.ToString());
		eventProperties.Add("Source", trueSource);
		eventProperties.Add("current_level", this.level);
		// A point value of -1 is passed along with table version 2 to get the level reported with
		// the event.
		eventProperties.Add("vip_level", VipHandler.Instance.GetVIPLevel(-1, 2));
		App.Tracker.track("Free Credits", eventProperties, false);
	}

	public Queue<string> DebugTracedCreditGains
	{
		get { return tracedCreditsStrings; }
	}

	/// <summary>
	/// Builds one colored debug line per gain: every matching stack substring adds its label, and
	/// the last match decides the color tag.
	/// </summary>
	private void TraceAddedCredits(decimal credits, string stack, string predefinedSource = "")
	{
		string color = "[ffffff]";
		translated = string.Empty;

		if (stack.Contains("PurchasesHandler"))
		{
			translated += " Purchase";
			color = "[00ff00]";
		}
		if(stack.Contains("SalesHandler"))
		{
			translated += " Sale";
			color = "[ffffaa]";
		}
		if(stack.Contains("ChainBonus"))
		{
			translated += " Chain/Pyramid Bonus";
		}
		if (stack.Contains("VipHandler"))
		{
			translated += " VIP Bonus";
			color = "[cc00ff]";
		}
		if (stack.Contains("PharaohsIdolBonusReceipt"))
		{
			translated += " Pharaohs Idol Bonus";
			color = "[ffff55]";
		}
		if (stack.Contains("ScratchCard"))
		{
			translated += " Scratch Card";
			color = "[5555cc]";
		}
		if(stack.Contains("Reel"))
		{
			translated += " Spin";
			color = "[aaaaaa]";
		}
		if(stack.Contains("LoginBonusPopup"))
		{
			translated += " Bonus Collect";
			color = "[cccc00]";
		}
		if(stack.Contains("SecretGiftAnimation"))
		{
			translated += " Secret Gift";
			color = "[0000ff]";
		}
		if(stack.Contains("DailyGoal"))
		{
			translated += " Daily Goal";
			color = "[00ccff]";
		}
		if(stack.Contains("UIClub"))
		{
			translated += " Clubs";
			color = "[0050cc]";
		}
		if(stack.Contains("LevelupFrictionless"))
		{
			translated += " Level Up";
			color = "[0000ff]";
		}
		if(stack.Contains("VIPGiftPopup"))
		{
			translated += " VIP Gift (Friday)";
			color = "[cc00ff]";
		}
		if(stack.Contains("ConsolationAwardPopup"))
		{
			translated += " VIP Gift (OOC Consolation)";
			color = "[cc00ff]";
		}
		if (stack.Contains("GameOfTheWeek"))
		{
			translated += " GameOfTheWeek";
		}
		if (stack.Contains("Tournament"))
		{
			translated += " Tournaments";
		}
		if (stack.Contains("BYOCTourneyJackpot"))
		{
			translated += " Jackpot";
			color = "[E4A80D]";
		}
		if (stack.Contains("DoubleUpManager"))
		{
			translated += " DoubleUp";
		}
		if (stack.Contains("QueensFavorReward"))
		{
			translated += " QueensFavor";
		}
		if (stack.Contains("CashOutAward"))
		{
			translated += " Server Award";
		}
		if (stack.Contains("CreditsGainedFrictionless"))
		{
			translated += " (Frictionless) Tap";
		}
		if (stack.Contains("OnCollectJackpot"))
		{
			translated += " Seasonal Sale Jackpot";
		}
		if (stack.Contains("FastFortuneSuccess"))
		{
			translated += " Fast Fortune Collect";
		}
		if (stack.Contains("AmbassadorManager"))
		{
			translated += " Ambassador Program Reward";
		}
		if (stack.Contains("RatingsFlow"))
		{
			translated += " Leave Feedback Award";
		}
		if (stack.Contains("NewPlayerGiftsManager"))
		{
			translated += " New Gift Donnor Reward";
		}
		if (stack.Contains("collectDonations"))
		{
			translated += " Donations";
		}

		// Only gains with no matching label and no given source are marked untracked; in the
		// editor the full stack is also logged.
		if (string.IsNullOrEmpty(translated) && string.IsNullOrEmpty(predefinedSource))
		{
			if(Application.isEditor)
				Debug.LogError("Unknown stack trace for credit add trace. (Non-Blocker) " + stack);
			translated = " UNTRACKED?";
			color = "[ff0000]";
		}

		// A given source is always appended after any stack-based labels, wrapped in its own color
		// tag.
		if (!string.IsNullOrEmpty(predefinedSource))
		{
			translated += string.Format(" [FFD700][{0}][-]", predefinedSource);
		}

		// The amount is formatted with thousands separators and no decimals, and the entry is
		// closed with the "[-]" end tag.
		tracedCreditsStrings.Enqueue(color + "+ " + credits.ToString("#,##0") + " :" + translated + "[-]");
		// The queue keeps the newest 30 entries; each enqueue past that drops the oldest one.
		if (tracedCreditsStrings.Count > 30)
			tracedCreditsStrings.Dequeue();
	}

	/// <summary>
	/// Ignores the stack it is given: it always logs an error and returns "Unknown".
	/// </summary>
	private static string PickSourceForStack(string stackTrace)
	{
		Debug.LogError("No source found for free credits addition. Please include a source for free credits additions!");
		return "Unknown";
	}

	/// <summary>
	/// Adds to the lifetime total, rolls the daily window on a new UTC date, then adds to the total
	/// named by source.
	/// </summary>
	private void AddToFreeCredits(decimal amount, string source)
	{
		totalFreeCreditsCollected += amount;
		// Comparison is by UTC date, not by 24 hours: a gain at 23:59 and another at 00:01 fall on
		// different days.
		if (DateTime.UtcNow.Date != last_free_credits.Date)
		{
			last_free_credits = DateTime.UtcNow;
			// On rollover the finished day moves to the previous slot and the new day starts at
			// this amount rather than zero.
			previous_average_free_daily_credits = average_free_daily_credits;
			average_free_daily_credits = amount;
		}
		else
		{
			average_free_daily_credits += amount;
		}

		// Sources not listed here, such as "Unknown", count only in the lifetime total and daily
		// average; both tournament sources share one total.
		switch (source)
		{
			case "BonusWheel":
				total_bonus_wheel += amount;
				break;
			case "BonusCollect":
				total_bonus_collect += amount;
				break;
			case "DailyTreasure":
				total_treasure += amount;
				break;
			case "SecretGift":
				total_secret_gift += amount;
				break;
			case "ClubsReward":
				total_clubs += amount;
				break;
			case "LevelUpReward":
				total_level_up += amount;
				break;
			case "TournamentReward":
			case "TournamentJackpotReward":
				total_tournaments += amount;
				break;
			case "RatingFeedback":
				total_rating_flow += amount;
				break;
			case "Award":
				total_awards += amount;
				break;
			case "DailyGoals":
				total_daily_goals += amount;
				break;
		}
	}
	
	/// <summary>
	/// With no bet levels configured it returns a fixed 25; otherwise it returns the machine's play
	/// price for bet level 0.
	/// </summary>
	public decimal GetMinimumBet() {
		if (Economy.getBetCount() < 1) return 25;
		return SlotsEngine.Instance.machine.PlayPriceForBetLevel(Economy.getBet(0));
	}

	private void TrackOOC()
	{
		App.Tracker.track(Events.OUT_OF_CREDITS);
	}
	
	#region Encode
	
	/// <summary>
	/// Builds the payload sent to the server; its keys match those read back by
	/// ShouldTakeServerData and TrustServerData.
	/// </summary>
	public Dictionary<string, object> Encode ()
	{
		Dictionary<string, object> response = new Dictionary<string, object> ();
		response.Add ("level", level);
		// The "0" format rounds experience to a whole-number string; TrustServerData parses it
		// back as a decimal.
		response.Add ("experience_bind", experience.ToString("0"));
		response.Add ("credits", credits);
		response.Add ("no_ads", no_ads);
		response.Add ("total_purchase", TotalPurchase.ToString());
		response.Add("lifetime_plays",lifetimePlays);
		response.Add("level_gift", levelGift);
		response.Add("google_ad_id", DeviceIdPlugin.GetGoogleAdId());
		response.Add("client_version", DeviceIdPlugin.GetClientVersion());
		// The Country getter may fill the cached country from the device first; the key is left
		// out when the country is empty.
		if (!string.IsNullOrEmpty(Country))
		{
			response.Add("country", Country);
		}
		response.Add("email", this.Email);
		response.Add("last_daily_credits", last_daily_credits);
		response.Add ("vip_points", vipPoints);
		// Sent only while the free-item marker that TrustServerData sets is present.
		if(PlayerPrefs.HasKey("player_got_free_item"))
			response.Add("free_item", 1);

		// VIP econ changes
		response.Add("vip_econ", vip_econ);

		// Properties append their own keys to the same dictionary, so their key names must not
		// clash with the ones above.
		properties.Encode(ref response);
		
		return response;
	}
	
	/// <summary>
	/// Besides building the device dictionary, this marks the player as a time traveler when the
	/// device property is set; the flag is saved on the next Save.
	/// </summary>
	public object GetDeviceProperties ()
	{
		Dictionary<string, object> deviceProps = new Dictionary<string, object> { 
			{ "mac", DeviceProperties.MacAddress },
			{ "model", DeviceProperties.DeviceModel },
			{ "os", DeviceProperties.OSVersion },
			{ "language", DeviceProperties.LanguageCode },
			{ "platform", DeviceProperties.Platform },
			{ "idfa", DeviceProperties.Idfa },
			{ "timetraveler", DeviceProperties.timeTraveler},
			{ "client_version", DeviceIdPlugin.GetClientVersion() },
			{ "timezone", DeviceIdPlugin.GetTimeZone() }

		};
		
		if(DeviceProperties.timeTraveler)
		{
			this.isHacker = true;
			this.hackerType = hacker_time_traveler;
		}
		
		string pushToken = DeviceProperties.notificationToken;
		// The notification token key is added only when a token exists.
		if(!string.IsNullOrEmpty(pushToken)) {
			deviceProps.Add("notification_token", pushToken);			
		}
		
		return deviceProps;
	}
	#endregion
	
	#region Initialize
	private string createNewUserId ()
	{
		return DeviceIdPlugin.GetDeviceId();
	}
	
	#region Player Attributes
	
	private string ParseUUID ()
	{
		string uuid = PlayerPrefs.GetString ("player_uuid");

		return uuid;
	}
	
	/// <summary>
	/// Credits are stored as strings; when that string does not parse, such as an empty value, the
	/// key is read as an int instead, defaulting to 0.
	/// </summary>
	private decimal ParseCredits ()
	{
		decimal _credits = 0;
		try {
			_credits = Decimal.Parse (PlayerPrefs.GetString ("player_credits"));
		} catch (Exception) {
			//there was a crash when _credits was int here... this solves that issue
			_credits = Decimal.Parse (PlayerPrefs.GetInt ("player_credits", 0).ToString());
		}

		return _credits;
	}
	
	/// <summary>
	/// Same string-first, int-fallback read as ParseCredits, applied to experience.
	/// </summary>
	private decimal ParseExperience ()
	{
		decimal _experience = 0;
		try {
			_experience = Decimal.Parse (PlayerPrefs.GetString ("player_experience"));
		} catch (Exception) {
			//there was a crash when _experience was int here... this solves that issue
			_experience = Decimal.Parse (PlayerPrefs.GetInt ("player_experience", 0).ToString());
		}
		return _experience;
	}
	
	/// <summary>
	/// Replaces the stats dictionary entirely; each JSON value is turned into a decimal through its
	/// string form.
	/// </summary>
	private void ParsePlayerStats(IDictionary definition) {
		playerStats = new Dictionary<string, decimal>();
		foreach (KeyValuePair<string, object> kvp in (Dictionary<string, object>) definition) {
			playerStats.Add (kvp.Key, Decimal.Parse (kvp.Value.ToString ()));
		}
	}
	
	/// <summary>
	/// A null input keeps the existing dictionary; otherwise it is rebuilt with each value stored
	/// as a string.
	/// </summary>
	private void ParseNetworkPromo(IDictionary objects) {
		if(objects == null) {
			return;
		}

		network_promo = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> kvp in (Dictionary<string, object>) objects) {
			network_promo.Add (kvp.Key, kvp.Value.ToString ());
		}		
	}
	
	/// <summary>
	/// Set to 1 through clientCreated once a player has been saved; Load uses it to decide between
	/// loading and creating.
	/// </summary>
	private string key_created = "player_client_created";
	
	private void Load ()
	{
		bool isPlayerNew = false;
		// A missing key reads as 0, so a first launch creates a new player and marks the session
		// as the first.
		if (PlayerPrefs.GetInt (key_created, 0) >= 1) {
			LoadFromLocal ();
		} else {
			this.CreateNewPlayer ();
			LoginManager.firstSession = true;
			isPlayerNew = true;
		}

		// Properties are always created after the player fields, with isPlayerNew telling them
		// whether this is a fresh player.
		CreateCustomProperties(isPlayerNew);

		// Saving right away writes clientCreated, so the next launch takes the load path.
		SaveState();
	}
	
	
	private void ValidateCurrentPlayer ()
	{
		// With no saved player there is nothing to check.
		if (PlayerPrefs.GetInt (key_created, 0) < 1) {
			return;
		}
		
		string local_uuid = this.ParseUUID ();
		// A stored uuid that differs from the current device id wipes every PlayerPrefs key, not
		// only this class's keys.
		if (local_uuid != DeviceIdPlugin.GetDeviceId()) {
			PlayerPrefs.DeleteAll ();
		}
	}
	
	private void ProcessRemainingAttributes (IDictionary diff)
	{
		// Diffs without a level are treated as partial, and none of the server progress is
		// applied.
		if (!diff.Contains ("level"))
		{
			return;
		}

		// Checked in order: explicit server override, then the one-shot force flag, then the
		// comparison of local and server progress.
		if (diff.Contains("override_user_data") && bool.Parse(diff["override_user_data"].ToString()))
		{
			this.TrustServerData (diff);
			return;
		}

		if (forceUpdateFromServer) {
			forceUpdateFromServer = false;
			this.TrustServerData (diff);
			return;
		}

		if (this.ShouldTakeServerData (ref diff)) {
			this.TrustServerData (diff);
			return;
		}
	}
	
	
	/// <summary>
	/// Returns true as soon as any server value is ahead of the local one, in order level,
	/// experience, VIP points, total purchase; ties and lower values keep local data.
	/// </summary>
	private bool ShouldTakeServerData (ref IDictionary _diff)
	{
		if (_diff.Contains ("level")) {
			// int.Parse throws on non-numeric server values, so these fields must arrive as plain
			// numbers.
			int server_level = int.Parse (_diff ["level"].ToString ());
			if (level < server_level) {
				return true;
			}
		}
		
		if (_diff.Contains ("experience_bind")) {
			decimal server_exp = Decimal.Parse (_diff ["experience_bind"].ToString ());
			if (experience < server_exp) {
				return true;
			}
		}

		if (_diff.Contains ("vip_points")) {
			int server_vip_points = int.Parse (_diff ["vip_points"].ToString ());
			if (vipPoints < server_vip_points) {
				return true;
			}
		}
		
		if (_diff.Contains ("total_purchase")) {
			float server_total_purchase = float.Parse (_diff ["total_purchase"].ToString ());
			if (total_purchased < server_total_purchase) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Applies server progress; level, credits and experience are overwritten even if lower, while
	/// purchases, plays and VIP points only ever increase.
	/// </summary>
	private void TrustServerData (IDictionary diff)
	{
		// A null entry, which includes a missing key for dictionary-backed diffs, keeps the
		// current level; the economy is updated with the result.
		level = diff ["level"] != null ? int.Parse (diff ["level"].ToString ()) : level;
		Economy.setLevel(level);
		// NumberStyles.Any accepts signs, thousands separators and decimal points, so a formatted
		// credits string also parses.
		_credits = diff ["credits"] != null ? Decimal.Parse (diff ["credits"].ToString (), System.Globalization.NumberStyles.Any) : _credits;
		decimal _experience = this.experience;
		if(diff.Contains("experience_bind")) {
			_experience = Decimal.Parse (diff ["experience_bind"].ToString (), System.Globalization.NumberStyles.Any);
		} 
		this.experience = _experience;
		
		if (diff ["total_purchase"] != null) {
			float _item = float.Parse (diff ["total_purchase"].ToString ());
			if (_item > this.TotalPurchase) {
				this.TotalPurchase = _item;
			}
		}
		
		// A missing play count reads as 0 and so never lowers the local count.
		int _lifetimePlays = diff.Contains ("lifetime_plays") ? int.Parse (diff ["lifetime_plays"].ToString ()) : 0;
		if (_lifetimePlays > this.lifetimePlays) {
			this.lifetimePlays = _lifetimePlays;
		}

		// Only the key's presence counts; its value is ignored.
		if (diff.Contains ("free_item")) {
			PlayerPrefs.SetInt ("player_got_free_item", 1);
		}

		if (diff.Contains("no_ads")) {
			int _no_ads = int.Parse(diff["no_ads"].ToString());
			// Only values above 1 are taken, so the server cannot set no_ads back to 1 or lower.
			if(_no_ads > 1) {
				no_ads = _no_ads;
			}
		}
		
		if(diff.Contains("same_purchases"))
			samePurchases = bool.Parse(diff["same_purchases"].ToString());
		
		// Keeps the larger of the server and local points, e.g. server 300 and local 450 keeps
		// 450.
		if(diff.Contains("vip_points"))
			vipPoints = Math.Max(int.Parse(diff["vip_points"].ToString()), vipPoints);
		
		if (diff.Contains("vip_econ"))
		{
			vip_econ = int.Parse(diff["vip_econ"].ToString());
		}

		// Any save still on another VIP table version is converted to version 2 before saving, so
		// points match the current table.
		if (vip_econ != 2)
			ConvertVIPVersion(vip_econ, 2);

		properties.Update(diff);
		// Persists everything and flushes before other listeners react to the notification below.
		SaveState();
		
		//Post a notification for the SlotsUserSessionData class to grab new values
		NotificationCenter.DefaultCenter.PostNotification(null, "TrustingServerData");
	}
	
	// This clears everything and creates a new player.
	public void HardReset ()
	{
		// Keeps the server id across the reset; every other field goes back to new-player defaults
		// and properties are recreated as new.
		string currentId = this.id;
		this.CreateNewPlayer( currentId );
		CreateCustomProperties(true);
	}
	
	/// <summary>
	/// The default " " id is the placeholder that lets UpdateData accept the first id from the
	/// server.
	/// </summary>
	private void CreateNewPlayer (string id = " ")
	{
		this.id = id;
		Economy.setLevel(1);
		this.uuid = this.createNewUserId ();
		this.support = "00-00-00";
		// The starting credits are converted to a whole number before being stored as a decimal.
		this._credits = Convert.ToInt64(Economy.initialCredits);
		this._experience = 0;
		this.created_at = DateTime.UtcNow;

		// Random.Range with ints excludes the top value, so it gives 1 to 10; values 1 to 5 go to
		// A and 6 to 10 to B, an even split.
		this.playerBucket = UnityEngine.Random.Range(1, 11) < 6 ? "A" : "B";

		this.last_daily_credits = DateTime.MinValue;
		this.last_daily_amount = 0;
		this.clientCreated = 1;
		this.level = 1;
		// New players start with no_ads at 1, the value TrustServerData's greater-than-1 check
		// never overwrites with 1 or less.
		this.no_ads = 1;
		this.lifetimePlays = 0;
		this.bonuses_collected = 0;
		this.linkCode = "000000";
		this.email = string.Empty;
		previous_average_free_daily_credits = 0;
		average_free_daily_credits = 0;
		last_free_credits = DateTime.UtcNow;
		totalFreeCreditsCollected = 0;
		total_bonus_wheel = 0;
		total_bonus_collect = 0;
		total_treasure = 0;
		total_secret_gift = 0;
		total_clubs = 0;
		total_level_up = 0;
		total_tournaments = 0;
		total_rating_flow = 0;
		total_awards = 0;
		total_daily_goals = 0;
		// Places the last purchase 172800 seconds, two days, in the past.
		this.last_purchase = System.DateTime.UtcNow.AddSeconds(-172800.0);
		this.max_item_purchased = " ";
		this.last_item_purchased = " ";
		this.total_purchased = 0;
		this.num_purchase = 0;
		this.lastPurchasePrice = 0;
		this.transactionsAverageAmount = 0;
		this.playerStats = new Dictionary<string, decimal>();
		this.levelGift = 0;
		this.samePurchases = true;
		this.vipPoints = 0;

		// Econ changes
		this.vip_econ = 2;

		isNew = true;
		this.network_promo = new Dictionary<string, string>();
		this.lastLoad = DateTime.UtcNow;
		this.adsCount = 0;

		isHacker = false;
		hackerType = "Unknown";

		country = string.Empty;
	}

	private void CreateCustomProperties(bool isPlayerNew)
	{
		properties = new PlayerProperties(isPlayerNew);
	}
	
	/// <summary>
	/// Reads every field from PlayerPrefs; dates are parsed from strings written by Save, so an
	/// empty or malformed date string makes DateTime.Parse throw.
	/// </summary>
	private void LoadFromLocal ()
	{
		this.id = PlayerPrefs.GetString ("player_id");
		this.uuid = this.ParseUUID ();
		this.support = PlayerPrefs.GetString ("player_support", "00-00-00");
		this._credits = ParseCredits ();
		this._experience = ParseExperience ();
		this.created_at = DateTime.Parse (PlayerPrefs.GetString ("player_created_at"));

		// Saves without a bucket get a fresh 50/50 draw, which Save then persists.
		playerBucket = PlayerPrefs.GetString ("player_bucket", UnityEngine.Random.Range(1, 11) < 6 ? "A" : "B");

		this.last_daily_credits = DateTime.Parse (PlayerPrefs.GetString ("player_last_daily_credits"));
		this.clientCreated = PlayerPrefs.GetInt ("player_client_created");
		this.level = PlayerPrefs.GetInt ("player_level");
		this.no_ads = PlayerPrefs.GetInt ("player_no_ads", 1);
		this.lifetimePlays = PlayerPrefs.GetInt ("player_lifetime_plays", 0);
		this.bonuses_collected = PlayerPrefs.GetInt ("player_bonuses_collected", 0);
		this.last_daily_amount = PlayerPrefs.GetInt ("player_last_daily_amount", 0);
		this.linkCode = PlayerPrefs.GetString ("player_link_code", "000000");
		this.email = PlayerPrefs.GetString ("player_email", string.Empty);

		average_free_daily_credits = Decimal.Parse(PlayerPrefs.GetString("player_average_free_daily_credits", "0"), System.Globalization.NumberStyles.Any);
		previous_average_free_daily_credits = Decimal.Parse(PlayerPrefs.GetString("player_previous_average_free_daily_credits", "0"), System.Globalization.NumberStyles.Any);
		// A save without this key starts the daily window now.
		last_free_credits = PlayerPrefs.HasKey("player_last_free_credits") ? DateTime.Parse (PlayerPrefs.GetString ("player_last_free_credits")) : DateTime.UtcNow;
		totalFreeCreditsCollected = Decimal.Parse(PlayerPrefs.GetString("player_total_free_credits_collected", "0"), System.Globalization.NumberStyles.Any);
		total_bonus_wheel = Decimal.Parse(PlayerPrefs.GetString("player_total_bonus_wheel", "0"), System.Globalization.NumberStyles.Any);
		total_bonus_collect = Decimal.Parse(PlayerPrefs.GetString("player_total_bonus_collect", "0"), System.Globalization.NumberStyles.Any);
		total_treasure = Decimal.Parse(PlayerPrefs.GetString("player_total_treasure", "0"), System.Globalization.NumberStyles.Any);
		total_secret_gift = Decimal.Parse(PlayerPrefs.GetString("player_total_secret_gift", "0"), System.Globalization.NumberStyles.Any);
		total_clubs = Decimal.Parse(PlayerPrefs.GetString("player_total_clubs", "0"), System.Globalization.NumberStyles.Any);
		total_level_up = Decimal.Parse(PlayerPrefs.GetString("player_total_level_up", "0"), System.Globalization.NumberStyles.Any);
		total_tournaments = Decimal.Parse(PlayerPrefs.GetString("player_total_tournaments", "0"), System.Globalization.NumberStyles.Any);
		total_rating_flow = Decimal.Parse(PlayerPrefs.GetString("player_total_rating_flow", "0"), System.Globalization.NumberStyles.Any);
		total_awards = Decimal.Parse(PlayerPrefs.GetString("player_total_awards", "0"), System.Globalization.NumberStyles.Any);
		total_daily_goals = Decimal.Parse(PlayerPrefs.GetString("player_total_daily_goals", "0"), System.Globalization.NumberStyles.Any);

		this.last_purchase = DateTime.Parse (PlayerPrefs.GetString ("player_last_purchase"));
		this.max_item_purchased = PlayerPrefs.GetString ("player_max_item_purchased");
		this.last_item_purchased = PlayerPrefs.GetString ("player_last_item_purchased");
		this.total_purchased = PlayerPrefs.GetFloat ("player_total_purchased");
		this.num_purchase = PlayerPrefs.GetInt ("player_num_purchase");
		this.lastPurchasePrice = PlayerPrefs.GetFloat ("player_last_purchase_price");
		this.transactionsAverageAmount = PlayerPrefs.GetFloat ("player_transactions_average_amount");

		// Stats are read with no default, so the stored JSON must be present; the promo list falls
		// back to an empty object.
		ParsePlayerStats((Dictionary<string, object>) Json.Deserialize (PlayerPrefs.GetString ("player_stats")));
		ParseNetworkPromo((Dictionary<string, object>) Json.Deserialize (PlayerPrefs.GetString ("player_network_promo", "{}")));
		
		this.levelGift = PlayerPrefs.GetInt ("player_levelGift");
		this.vipPoints = PlayerPrefs.GetInt ("player_vip_points", 0);
		// A missing version defaults to 1, so older saves are converted to version 2 at the end of
		// this method.
		this.vip_econ = PlayerPrefs.GetInt ("vip_econ", 1);
		this.samePurchases = bool.Parse (PlayerPrefs.GetString ("player_same_purchases", "true"));
		// Time away comes from the previous login stamp; a missing stamp means zero time away.
		lastLoad = PlayerPrefs.HasKey( "player_last_login") ? DateTime.Parse(PlayerPrefs.GetString("player_last_login")) : DateTime.UtcNow;
		TimeSinceLastLogin = DateTime.UtcNow.Subtract(lastLoad);
		
		SlotsRNGGod.setReturningUser(TimeSinceLastLogin);

		// The new login stamp is written right after the elapsed time is computed, so the next
		// launch measures from now.
		PlayerPrefs.SetString( "player_last_login" , System.DateTime.UtcNow.ToString());

		// Session and engagement loads are skipped during the first-time flow; lucky day and app
		// version checks always run.
		if (!SlotsRNGGod.isInFTUX)
		{
			SlotsRNGGod.setPlayerSession();
			if (SlotsApp.game != GlobalGameNames.GameNames.mobile || SlotsApp.umbrellaGame != UmbrellaGames.GameNames.mobile)
				SlotsRNGGod.loadPlayerEngagement();
		}
		SlotsRNGGod.loadLuckyDay();
		SlotsRNGGod.checkNewAppVersion();
		this.adsCount = PlayerPrefs.GetInt ("player_adsCount", 0);
		this.isHacker = bool.Parse (PlayerPrefs.GetString ("player_is_hacker", "False"));
		this.hackerType = PlayerPrefs.GetString ("player_hacker_type", "Unknown");
		// The economy level is set only after the stored level is read.
		Economy.setLevel(this.level);
		// Conversion runs last, once vipPoints and vip_econ are both loaded.
		if (vip_econ != 2)
			ConvertVIPVersion(vip_econ, 2);
	}
	#endregion
	
	#region Storage
	/// <summary>
	/// Writes every player field under its fixed key and flushes, then asks the other data holders
	/// to store theirs; the login stamp is written only by LoadFromLocal.
	/// </summary>
	private void Save ()
	{
		PlayerPrefs.SetString ("player_id", this.id);
		PlayerPrefs.SetString ("player_uuid", this.uuid);
		PlayerPrefs.SetString ("player_support", this.support);
		// Decimals go in as strings, the format ParseCredits and ParseExperience try first.
		PlayerPrefs.SetString ("player_credits", this.credits.ToString ());
		PlayerPrefs.SetString ("player_experience", this.experience.ToString ());
		PlayerPrefs.SetString ("player_created_at", this.created_at.ToString ());
		PlayerPrefs.SetString ("player_bucket", this.playerBucket);
		PlayerPrefs.SetString ("player_last_daily_credits", this.last_daily_credits.ToString ());
		PlayerPrefs.SetString ("player_link_code", this.linkCode);
		PlayerPrefs.SetString ("player_email", email);
		// Writing clientCreated is what makes Load choose LoadFromLocal on the next launch.
		PlayerPrefs.SetInt ("player_client_created", this.clientCreated);
		PlayerPrefs.SetInt ("player_level", this.level);
		PlayerPrefs.SetInt ("player_no_ads", this.no_ads);
		PlayerPrefs.SetInt ("player_lifetime_plays", this.lifetimePlays);
		PlayerPrefs.SetInt ("player_bonuses_collected", this.bonuses_collected);
		PlayerPrefs.SetInt ("player_last_daily_amount", this.last_daily_amount);
		PlayerPrefs.SetString("player_total_free_credits_collected",totalFreeCreditsCollected.ToString());
		PlayerPrefs.SetString ("player_last_purchase", this.last_purchase.ToString ());
		PlayerPrefs.SetString ("player_max_item_purchased", this.max_item_purchased);
		PlayerPrefs.SetString ("player_last_item_purchased", this.last_item_purchased);
		PlayerPrefs.SetFloat ("player_total_purchased", this.total_purchased);
		PlayerPrefs.SetInt ("player_num_purchase", this.num_purchase);
		PlayerPrefs.SetFloat ("player_last_purchase_price", this.lastPurchasePrice);
		PlayerPrefs.SetFloat ("player_transactions_average_amount", this.transactionsAverageAmount);
		PlayerPrefs.SetString ("player_stats", Json.Serialize (playerStats));
		PlayerPrefs.SetInt ("player_levelGift", this.levelGift);
		PlayerPrefs.SetString ("player_same_purchases", this.samePurchases.ToString ());
		// Serializes the field directly rather than through the networkPromo property.
		PlayerPrefs.SetString ("player_network_promo", Json.Serialize (network_promo));
		PlayerPrefs.SetInt ("player_vip_points", vipPoints);
		PlayerPrefs.SetInt ("vip_econ", vip_econ);
		PlayerPrefs.SetString("player_average_free_daily_credits", average_free_daily_credits.ToString ());
		PlayerPrefs.SetString ("player_previous_average_free_daily_credits", previous_average_free_daily_credits.ToString());
		PlayerPrefs.SetString ("player_last_free_credits", last_free_credits.ToString());
		PlayerPrefs.SetString("player_total_bonus_wheel",total_bonus_wheel.ToString());
		PlayerPrefs.SetString("player_total_bonus_collect",total_bonus_collect.ToString());
		PlayerPrefs.SetString("player_total_treasure",total_treasure.ToString());
		PlayerPrefs.SetString("player_total_secret_gift",total_secret_gift.ToString());
		PlayerPrefs.SetString("player_total_clubs",total_clubs.ToString());
		PlayerPrefs.SetString("player_total_level_up",total_level_up.ToString());
		PlayerPrefs.SetString("player_total_tournaments",total_tournaments.ToString());
		PlayerPrefs.SetString("player_total_rating_flow",total_rating_flow.ToString());
		PlayerPrefs.SetString("player_total_awards",total_awards.ToString());
		PlayerPrefs.SetString("player_total_daily_goals",total_daily_goals.ToString());
		PlayerPrefs.SetString ("player_is_hacker", this.isHacker.ToString ());
		PlayerPrefs.SetString ("player_hacker_type", this.hackerType.ToString ());
		
		PlayerPrefs.SetInt ("player_adsCount", adsCount);
		// Player keys are flushed before other managers store their data, so a failure there does
		// not lose them.
		PlayerPrefs.Save ();
		
		CurrencyMode.storeData();
		// Each manager is asked to store its data only when an instance exists.
		if (MonoSingleton<BYOCTournamentManager>.Instance != null)
		{
			MonoSingleton<BYOCTournamentManager>.Instance.storeData();
		}
		if (MonoSingleton<GameEventsManager>.Instance != null)
		{
			MonoSingleton<GameEventsManager>.Instance.storeData();
		}
		if (MonoSingletonSelfGenerating<ChallengeTracker>.Instance != null)
		{
			ChallengeTracker.Instance.storeData();
		}
	}
	#endregion

	#endregion
}
