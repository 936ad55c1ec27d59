/*
 * Runs a reel slot machine one queued spin token at a time: reel stops are drawn, tallied into
 * line or ways, scatter, freespin, minigame and jackpot credits, and paid out.
 * RunMachineReelsSpinning pops a token, picks an RNG control mode, and redraws and re-tallies
 * until TestRNGControl accepts; RunMachineReelsStopped queues won freespins; RunMachinePayout sets
 * the payout, big win, samples and breakdown. Subclasses supply reels, lines and pay tables in
 * InitMachineData before InitStructuresFromMachineData sizes every grid. SetSymbol keeps the
 * slotResults grid and its symbol counters in step, and the Set and Add helpers use it to rewrite
 * drawn results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SlotMachine
{
    //slot data
	protected string[] paytableStrings = new string[]{"10","09","08","07","06","05","04","03","02"};
    public string[] paytableOrder
    {
        get { return paytableStrings; }
    }

	/// <summary>
	/// Default paytable focus entries for the wild and jackpot symbols; each Localize call passes a
	/// key and a fallback text, and the jackpot entry carries an empty description.
	/// </summary>
	protected List<FocusInfo> focusPageInfo = new List<FocusInfo>()
	{
		new FocusInfo("wi", Localization.Localize("wi_paytable_info","Counts as any symbol along a win line",false), Localization.Localize("WILD","WILD",false)),
		new FocusInfo("jp",string.Empty, Localization.Localize("jackpot","JACKPOT",false))
	};
    public List<FocusInfo> paytableFocusPageInfo
    {
        get { return focusPageInfo; }
    }

    protected List<LineInfo> paytableLinePageInfo = new List<LineInfo>();
    public List<LineInfo> paytableLineInfo
    {
        get { return paytableLinePageInfo; }
    }

    /// <summary>
    /// One queued spin, holding the spin type plus the bet level and line level that spin will be
    /// played and paid at.
    /// </summary>
    public class Token
    {
        public SpinType spinType;
        public decimal betLevel = 1;
        public int lineLevel = 1;

        public Token(SpinType st, decimal bl, int ll)
        {
            spinType = st;
            betLevel = bl;
            lineLevel = ll;
        }
    }

	/// <summary>
	/// Pending spins; as a Stack, the most recently inserted token is played first, so tokens
	/// pushed during a spin run ahead of any queued earlier.
	/// </summary>
	protected Stack<Token> tokens = new Stack<Token>();

	/// <summary>
	/// Linear count of queued tokens of one type; runFreespinFtuxControl uses it to see how many
	/// freespins are still to be played, which excludes the token already popped for the current
	/// spin.
	/// </summary>
	public int GetTokenCount(SpinType st)
	{
		int count = 0;
		foreach (Token t in tokens)
        {
			if (t.spinType == st)
				count++;
		}
		return count;
	}

    /// <summary>
    /// Pushes count copies of a token; a zero or negative count pushes nothing. The line level is
    /// captured from the current lineLevelSelection, not from the spin that earned the tokens.
    /// </summary>
    public void InsertToken(SpinType st, decimal bl, int count = 1)
    {
        for (; count > 0; count--)
            tokens.Push(new Token(st, bl, lineLevelSelection));
    }

    /// <summary>
    /// Peeks without popping and returns NONE when the stack is empty; SetFinalPayout and LogSample
    /// use it to tell whether a chain of spins continues.
    /// </summary>
    public SpinType NextToken()
    {
        return tokens.Count > 0 ? tokens.Peek().spinType : SpinType.NONE;
    }

    /// <summary>
    /// Bet level of the next token, defaulting to 1 when nothing is queued.
    /// </summary>
    public decimal NextTokenBetLevel()
    {
        return tokens.Count > 0 ? tokens.Peek().betLevel : 1;
    }

    /// <summary>
    /// Values of the token being played, copied in by LoadNextToken; the tally and payout math
    /// reads these rather than the player's current selection.
    /// </summary>
    public SpinType spinType { get; protected set; }
    public decimal spinBetLevel { get; protected set; }
    public int spinLineLevel { get; protected set; }

    /// <summary>
    /// Player's chosen number of paid lines; starts at numberOfLines and feeds betBaseMult, and so
    /// the play price.
    /// </summary>
    public int lineLevelSelection { get; protected set; }

    public void SetLineLevel(int lev)
    {
		// No change while the engine locks bet selection.
		if (SlotsEngine.Instance.betSelectionLocked)
			return;
		// The modulo wraps only upward: with 20 lines, 21 % 21 is 0 and Max lifts it to 1, while
		// decrementing from 1 gives 0, which also becomes 1, so DecrementLines stops at 1 instead
		// of wrapping to 20.
		lineLevelSelection = Math.Max(lev % (numberOfLines+1), 1);
        // Refreshes the bet text only when the BetControls singleton exists.
        if (BetControls.Instance != null)
            BetControls.Instance.SetText();
    }

    public void IncrementLines()
    {
        SetLineLevel(lineLevelSelection + 1);
    }

    public void DecrementLines()
    {
        SetLineLevel(lineLevelSelection - 1);
    }

    /// <summary>
    /// A locked reel keeps its previous symbols in SetSlotResults even though its stop index still
    /// moves; per-cell locks are consulted by AddGameFeatureSymbol.
    /// </summary>
    public bool[] reelsLocked { get; protected set; }
    public bool[,] symbolsLocked { get; protected set; }

    /// <summary>
    /// A nonzero step makes SetSlotResults move that reel's stop by the step instead of drawing a
    /// random stop.
    /// </summary>
    public int[] reelNudgeSteps { get; protected set; }
    public bool nudging { get; protected set; }

    /// <summary>
    /// Cells that are part of any win; cleared per reel in SetSlotResults and set by the tallies
    /// and the feature helpers.
    /// </summary>
    public bool[,] slotWinningSymbols { get; protected set; }

    /// <summary>
    /// Symbol counts over the whole grid, recounted in SetSlotResults and adjusted by SetSymbol;
    /// numRubySymbols counts SYMBOL_XP cells.
    /// </summary>
    public int numScatterSymbols { get; protected set; }
    public int numFreespinSymbols { get; protected set; }
    public int numMinigameSymbols { get; protected set; }
    public int numWildSymbols { get; protected set; }
    public int numRubySymbols { get; protected set; }


    /// <summary>
    /// Per-reel presentation mode; SetSlotResults resets each reel to NORMAL and AddJackpotSymbols
    /// can mark the last reel ANTICIPATE_WHEN_REACHED.
    /// </summary>
    public enum ReelSpinEffect
    {
        NORMAL,
        ANTICIPATE_WHEN_REACHED,
        ANTICIPATE_LINKED,
        ANTICIPATE_ON_SPIN,
        SPECIAL_WHEN_REACHED,
        SPECIAL_LINKED,
        SPECIAL_ON_SPIN,
    }
    public ReelSpinEffect[] reelSpinEffects { get; protected set; }

    public bool[,] excitedSymbols { get; protected set; }

    //for things like goblet of gold, jewel hunt, etc.
    public bool[] reelsExpanding { get; protected set; }
    public int[] rowToExpandFrom { get; protected set; }
    public bool isAnyReelExpanding { get; protected set; }

    /// <summary>
    /// Per-line credits for line games; ways games reuse the array and fill it from index 0, one
    /// entry per paying starting symbol, so unfilled entries stay 0.
    /// </summary>
    public decimal[] lineCreditValues { get; protected set; }
    /// <summary>
    /// For each line, the row index of each winning cell per reel, or -1 where the win does not
    /// reach.
    /// </summary>
    public List<int[]> lineWinningSymbols { get; protected set; }
    /// <summary>
    /// One grid per distinct starting symbol that can appear on the first reel, at most
    /// numberOfRows of them, filled in TallyWays under the same index as lineCreditValues.
    /// </summary>
    public List<bool[,]> waysWinningSymbols { get; protected set; }
    public bool[,] scatterWinningSymbols { get; protected set; }

    public decimal scatterCreditValue { get; protected set; }
    public decimal jackpotCreditValue { get; protected set; }
    public decimal freespinHitCreditValue { get; protected set; }
    public decimal minigameHitCreditValue { get; protected set; }
    public decimal minigameCreditValue { get; set; } // only used with sailing ship token feature

    public List<int> fullWinningLines { get; protected set; }

    public int freespinsGained { get; protected set; }
    public bool freespinFeatureTriggered { get; set; }

    public bool minigameFeatureTriggered { get; protected set; }

    /// <summary>
    /// Multiplier on the whole payout; SetMultiplier resets it to 1 during every Tally, so
    /// IncreaseMultiplier has an effect only when called after the last Tally of a spin.
    /// </summary>
    public decimal creditWinningsMult { get; set; }
    public decimal finalCreditPayout { get; protected set; }

    /// <summary>
    /// Last non-zero payout; on a respin the previous lastWin is added on, see SetFinalPayout.
    /// </summary>
    public decimal lastWin { get; protected set; }

    public bool bigWin { get; protected set; }

    /// <summary>
    /// Big-win tiers as multiples of the spin cost (spinBetLevel times betBaseMult); the
    /// constructor sets 4, 8 and 12 before InitMachineData can override them.
    /// </summary>
    public decimal bigWinSmallFactor { get; protected set; }
    public decimal bigWinMediumFactor { get; protected set; }
    public decimal bigWinLargeFactor { get; protected set; }

    /// <summary>
    /// Totals across a feature: reset by PrepMachine whenever a spin of another type starts, and
    /// summed by SetFinalPayout.
    /// </summary>
    public decimal totalFreespinPayout { get; protected set; }
    public decimal totalRespinPayout { get; protected set; }

    /// <summary>
    /// Freespins awarded at the feature trigger and whether their retry was used; RetryFreespins
    /// replays startingFreespinCount spins at most once per feature.
    /// </summary>
    public int startingFreespinCount { get; protected set; }
    public int freespinRetryCount { get; protected set; }

    public bool anyFeatureHit { get; protected set; }

    //sampling stats
    public decimal sampleSpend { get; protected set; }

    /// <summary>
    /// MG counters cover NORMAL and BONUS spins, the MG respin counters cover RESPIN spins and the
    /// FG counters cover FREESPIN spins; Win excludes minigame credits, which go to SecWin, and
    /// PriTrigs and SecTrigs count freespin and minigame triggers.
    /// </summary>
    public int sampleMG_Spins { get; protected set; }
    public int sampleMG_Hits { get; protected set; }
    public decimal sampleMG_Win { get; protected set; }
    public int sampleMG_PriTrigs { get; protected set; }
    public int sampleMG_SecTrigs { get; protected set; }
    public decimal sampleMG_SecWin { get; protected set; }

    public int sampleMG_Respins { get; protected set; }
    public int sampleMG_RespinHits { get; protected set; }
    public decimal sampleMG_RespinWin { get; protected set; }
    public int sampleMG_RespinPriTrigs { get; protected set; }
    public int sampleMG_RespinSecTrigs { get; protected set; }
    public decimal sampleMG_RespinSecWin { get; protected set; }

    public int sampleFG_Spins { get; protected set; }
    public int sampleFG_Hits { get; protected set; }
    public decimal sampleFG_Win { get; protected set; }
    public int sampleFG_PriTrigs { get; protected set; }
    public int sampleFG_SecTrigs { get; protected set; }
    public decimal sampleFG_SecWin { get; protected set; }

    public int sampleFG_Respins { get; protected set; }
    public int sampleFG_RespinHits { get; protected set; }
    public decimal sampleFG_RespinWin { get; protected set; }
    public int sampleFG_RespinPriTrigs { get; protected set; }
    public int sampleFG_RespinSecTrigs { get; protected set; }
    public decimal sampleFG_RespinSecWin { get; protected set; }
    
    //RNG controll stuff
    protected int rngRetriesLeft = 0;
    /// <summary>
    /// The accepted payout band for TARGET_RANGE control, inclusive at both ends; the control
    /// runners set it together with rngRetriesLeft, which drives the spin loop: -1 means stop, any
    /// value of 0 or more means draw again.
    /// </summary>
    protected decimal rngTargetRangeLow = 0;
    protected decimal rngTargetRangeHigh = 0;

    /// <summary>
    /// Index of the active reel set: reelsData stores sets of numberOfReels strips back to back, so
    /// reel r of set k is reelsData[r + k * numberOfReels]; PrepMachine sets it to 0 for each
    /// attempt.
    /// </summary>
    protected int currentReelData = 0;
	
	/// <summary>
	/// 41 half-unit bounds from 0 to 20, one per sampleStatCounts slot. LogSample puts a finished
	/// chain's return-to-spend ratio into the slot below the first bound above it: a ratio of 1.2
	/// stops at the bound 1.5 and counts in slot 2, and any ratio of 20 or more lands in the last
	/// slot, 40.
	/// </summary>
	protected decimal[] sampleStatThresholds = new decimal[]{0, 0.5M, 1, 1.5M, 2, 2.5M, 3, 3.5M, 4, 4.5M, 5, 5.5M,      6, 6.5M, 7, 7.5M, 8, 8.5M, 9, 9.5M, 10, 10.5M, 11, 11.5M, 12, 12.5M, 13, 13.5M, 14, 14.5M, 15, 15.5M, 16, 16.5M, 17, 17.5M, 18, 18.5M, 19, 19.5M, 20}; 
	protected int[] sampleStatCounts = new int[41];
	/// <summary>
	/// Price of the latest paid NORMAL spin (assigned, not summed), while sampleStatResult sums
	/// payouts across the chain of spins that followed it.
	/// </summary>
	protected decimal sampleStatSpend = 0;
	protected int sampleStatSpendCount = 0;
	protected decimal sampleStatResult = 0; 

	/// <summary>
	/// Per-symbol cell counts over every sampled grid, and the count of full-length line wins.
	/// </summary>
	protected Dictionary<string,int> sampleSymbolCount = new Dictionary<string, int>();
	protected int sample5RowCount = 0;

    //"public" accessibles

    public enum MachineType
    {
        /// <summary>
        /// Each value is the index of its class in typeList, so enum values and list positions have
        /// to move together.
        /// </summary>
        ReelsOne = 1,
        Stacked = 2,
        TumbleDeleted = 3,
        BlazingSevens = 4,
        FiveStar = 5,
        Knight = 6,
        Pyramid = 7,
        Starburst = 8,
        AtlantisCity = 9,
        BirthdayParty = 10,
        Plato = 11,
        Werewolf = 12,
        Casino = 13,
        Chicken = 14,
        FortunateWheel = 15,
        WaysOne = 16,
        MysteryStacks = 17,
        Age1 = 18,
        Age2 = 19,
        Age3 = 20,
        Age4 = 21,
        WealthGod = 22,
        GoldenDragon = 23,
        FlamingPhoenix = 24,
        ThunderBuffalo = 25,
        SuperWoman = 26,
        WomanDeluxe = 27,
        DoubleDiamond = 28,
        Pits = 29,
        AdamEve = 30,
        Werewolf2 = 31,
        MeltyReels = 32,
        PhoenixDeluxe = 33,
        TheFruit = 34,
        CasinoDeluxe = 35,
        Catapult = 36,
        Supernova = 37,
        Bees = 38,
        Sharknado = 39,
        MysteryStacks2 = 40,
        Vampire = 41,
        Racetrack = 42,
        BlazingFactory = 43,
        SailingShip = 44,
		StickyScatters = 45,
    }

    /// <summary>
    /// NONE marks an empty queue or a token that LoadNextToken refuses to play; REGULAR is another
    /// name for NORMAL with the same value.
    /// </summary>
    public enum SpinType
    {
        NONE = 0,
        NORMAL = 1,
        BONUS = 2,
        FREESPIN = 3,
        RESPIN = 4,
        TOURNAMENT = 5,
        REGULAR = NORMAL,
    }

    //machine management
    protected static Type[] typeList = new Type[]{
		null,
		typeof(ReelsOneSlotMachine),
		typeof(StackedSlotMachine),
		//TumbleDeleted,
		null,
		typeof(BlazingSevensSlotMachine),
		typeof(FiveStarSlotMachine),
		typeof(KnightSlotMachine),
		typeof(PyramidSlotMachine),
		typeof(StarburstSlotMachine),
		typeof(AtlantisSlotMachine),
		typeof(BirthdaySlotMachine),
		typeof(PlatoSlotMachine),
		typeof(WerewolfSlotMachine),
		typeof(CasinoSlotMachine),
		typeof(ChickenSlotMachine),        
		typeof(FortunateWheelSlotMachine),
		typeof(WaysOneSlotMachine),
		typeof(MysteryStacksSlotMachine),
		typeof(Age1SlotMachine),
		typeof(Age2SlotMachine),
		typeof(Age3SlotMachine),
		typeof(Age4SlotMachine),
		typeof(WealthGodSlotMachine),
		typeof(GoldenDragonSlotMachine),
		typeof(FlamingPhoenixSlotMachine),
		typeof(ThunderBuffaloSlotMachine),
		typeof(SuperWomanSlotMachine),
		typeof(WomanDeluxeSlotMachine),
		typeof(DoubleDiamondSlotMachine),
		typeof(PitsSlotMachine),
		typeof(AdamEveSlotMachine),
		typeof(Werewolf2SlotMachine),//Wild West
		typeof(MeltyReelsSlotMachine),
		typeof(PhoenixDeluxeSlotMachine),
		typeof(TheFruitSlotMachine),
		typeof(CasinoDeluxeSlotMachine),        
		typeof(CatapultSlotMachine),
		typeof(SupernovaSlotMachine),
		typeof(BeesSlotMachine),
		typeof(SharknadoSlotMachine),
		typeof(MysteryStacks2SlotMachine),
		typeof(VampireSlotMachine),
		typeof(RacetrackSlotMachine),
		typeof(BlazingFactorySlotMachine),
		typeof(SailingShipSlotMachine),
		typeof(StickyScattersSlotMachine),
	};

    /// <summary>
    /// Shared generator; here it drives the probabilistic rounding in calcMinigameWinnings, while
    /// reel draws go through RandomSet.
    /// </summary>
    public static System.Random rand = new System.Random();
    /// <summary>
    /// Casts the enum to an index into typeList. Positions 0 and 3 hold null, so those values
    /// cannot be constructed; a new machine needs its class at the position equal to its enum value
    /// and a parameterless constructor, as Activator.CreateInstance requires.
    /// </summary>
    public static SlotMachine CreateMachine(MachineType mt)
    {
        return (SlotMachine)Activator.CreateInstance(typeList[(int)mt]);
    }

    private static bool easyJackpot = false;
    public static bool EasyJackpotHack
    {
        get { return easyJackpot; }
        set { easyJackpot = value; }
    }

	//common
	public static string SYMBOL_WILD = "wi";
	public static string SYMBOL_SCATTER = "sc";
    public static string SYMBOL_FREESPIN = "bo";
    public static string SYMBOL_MINIGAME = "mg";
    public static string SYMBOL_KEY = "ky";
    public static string SYMBOL_POWER = "pu";
    public static string SYMBOL_BIBLE = "bi";
    public static string SYMBOL_XP = "xp";
    public static string SYMBOL_SPECIAL = "sp";
    public static string SYMBOL_JACKPOT = "jp";

    /// <summary>
    /// With InitSymbols filling lineSymbols, a line symbol is any reel symbol that parses as an
    /// integer; wild and feature codes do not, so under the base methods only IsWild lets a wild
    /// join a line.
    /// </summary>
    public virtual bool IsLineSymbol(string symbol)
    {
        return lineSymbols.Contains(symbol);
    }

    public virtual bool IsWild(string symbol)
    {
        return symbol == SYMBOL_WILD;
    }

    public virtual bool IsSymbolAvailable(string symbol)
    {
        return allSymbols.Contains(symbol);
    }

    public virtual string RandomLineSymbol()
    {
        return lineSymbols[RandomSet.singleInRange(0, lineSymbols.Count - 1)];
    }

    public MachineType type { get; protected set; }

    public int numberOfReels { get; protected set; }
    public int numberOfRows { get; protected set; }
    public string[][] reelsData { get; protected set; }
	public int[][] lineStrings { get; protected set; }
    /// <summary>
    /// lineStrings[l][r] is the row shown on reel r for payline l, so the number of lines is the
    /// number of those arrays.
    /// </summary>
    public virtual int numberOfLines
    {
        get { return lineStrings.Length; }
    }

    public bool waysPay { get; protected set; }

    /// <summary>
    /// Price multiplier, the selected line count with a floor of 1; at bet level 2 with 20 lines,
    /// currentPlayPrice is 40.
    /// </summary>
    public virtual decimal betBaseMult
    {
        get { return Math.Max(lineLevelSelection,1); }
    }

    /// <summary>
    /// Scatter and feature pays scale with the lines played on the spin token, so a scatter pay of
    /// 5 at bet level 2 on 20 lines yields 5 × 2 × 20 = 200.
    /// </summary>
    protected virtual decimal scatterPayoutMult
    {
        get { return spinLineLevel; }
    }

    /// <summary>
    /// Uses the player's current selections, not the token being spun, so it can differ from the
    /// cost of a queued spin.
    /// </summary>
    public decimal currentPlayPrice
    {
        get { return SlotsEngine.betLevelSelection * betBaseMult; }        
    }

	/// <summary>
	/// Price of one spin at a given bet level with the current line selection; the control runners
	/// call it with Economy.getBet(0) to get the bet-0 price.
	/// </summary>
	public decimal PlayPriceForBetLevel(decimal betLevel)
	{
		return betLevel * betBaseMult;
	}

    /// <summary>
    /// payoutData maps a payout key to an array indexed by count minus 2, so index 0 is the pay for
    /// two matching symbols; symbolFamilies maps a symbol to its family key and defaults each
    /// payout key to itself.
    /// </summary>
    public Dictionary<string, int[]> payoutData { get; protected set; }
    public Dictionary<string, string> symbolFamilies { get; protected set; }

    public List<string> lineSymbols { get; protected set; }
    public List<string> allSymbols { get; protected set; }

    /// <summary>
    /// Expected hit rate that hitrateNext compares the recent window against.
    /// </summary>
    public decimal hitrateAvg { get; protected set; }

	/// <summary>
	/// Count of freespin symbols anywhere on the grid that triggers freespins; the Add and
	/// near-miss helpers fill the grid up to this count or one short of it.
	/// </summary>
	public int freespinSymbolsToTrigger { get; protected set; }
    public decimal freespinHitrate { get; protected set; }
    public decimal freespinRTP { get; protected set; }

	public int minigameSymbolsToTrigger { get; protected set; }
    public decimal minigameHitrate { get; protected set; }
    public decimal minigameRTP { get; protected set; }

    public int[][] stairwayData { get; protected set; }

    public string freespinSymbolInfo { get; protected set; }
    public string minigameSymbolInfo { get; protected set; }

	//RNG controll stuff
    protected enum SpinControl
	{
        NATURAL = 0,
        DESIRE_FREESPIN = 1,
        DESIRE_MINIGAME = 1 << 1,
        DESIRE_HIT = 1 << 2,
        DESIRE_NO_MINIGAME = 1 << 3,
        DESIRE_NO_FREESPIN = 1 << 4,
        DESIRE_MISS = 1 << 5,
        FORCE_LOSS = 1 << 6,
        GUARANTEE_HIT = 1 << 7,
        TARGET_RANGE = 1 << 8,
	};

    /// <summary>
    /// Bit flags combined with |= by AnalyzeRNGControl. TestRNGControl acts on TARGET_RANGE first,
    /// then GUARANTEE_HIT, DESIRE_MISS and DESIRE_HIT in that order, and applies FORCE_LOSS on top
    /// of whichever matched.
    /// </summary>
    protected SpinControl control;

    /// <summary>
    /// Each entry is the age in spins of one feature hit; advanceHistories ages them and drops
    /// those past the window, so the list length is the number of recent hits.
    /// </summary>
    protected System.Collections.Generic.List<int> freespinHistory = new System.Collections.Generic.List<int>();
    protected System.Collections.Generic.List<int> minigameHistory = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Spins to wait before isLowFreespin or isLowMinigame can report true; advanceHistories counts
    /// it down to 0.
    /// </summary>
    protected int historyFresh = 30;

    /// <summary>
    /// hitrateHits and hitrateMisses hold ages of recent outcomes; entries expire at age
    /// hitrateWindow, at least hitrateFresh records are needed before hitrateNext steers, and the
    /// limits scale hitrateAvg into the band it accepts.
    /// </summary>
    protected int hitrateWindow = 35;
    protected int hitrateFresh = 10;
    protected decimal hitrateHighLimit = 1.2M;
    protected decimal hitrateLowLimit = 0.85M;
    protected List<int> hitrateHits = new List<int>();
    protected List<int> hitrateMisses = new List<int>();


    /// <summary>
    /// Containers and big-win defaults are set before InitMachineData so subclass data can fill or
    /// override them. The subclass's field initializers have already run at this point but its
    /// constructor body has not, so InitMachineData cannot rely on state set there.
    /// </summary>
    public SlotMachine()
    {
        payoutData = new Dictionary<string, int[]>();
        symbolFamilies = new Dictionary<string, string>();

        lineSymbols = new List<string>();
        allSymbols = new List<string>();

        bigWinSmallFactor = 4;
        bigWinMediumFactor = 8;
        bigWinLargeFactor = 12;
        
        InitMachineData();
        InitStructuresFromMachineData();
    }



    //"private" functions
    //slot machine construction
    protected void InitStructuresFromMachineData()
    {
        // Requires numberOfReels, numberOfRows, reelsData and lineStrings from InitMachineData,
        // since every array below is sized from them.
        spinType = SpinType.NONE;
        lineLevelSelection = numberOfLines;
        stops = new int[numberOfReels];

        reelsLocked = new bool[numberOfReels];
        symbolsLocked = new bool[numberOfReels, numberOfRows];
        reelNudgeSteps = new int[numberOfReels];

        nudging = false;

        slotResults = new string[numberOfReels, numberOfRows];
        opponentResults = new string[numberOfReels, numberOfRows];
        slotWinningSymbols = new bool[numberOfReels, numberOfRows];
        scatterWinningSymbols = new bool[numberOfReels, numberOfRows];
        reelSpinEffects = new ReelSpinEffect[numberOfReels];
        excitedSymbols = new bool[numberOfReels, numberOfRows];

	    lineCreditValues = new decimal[numberOfLines];

        lineWinningSymbols = new List<int[]>();
        for (int i = 0; i < numberOfLines; i++)
            lineWinningSymbols.Add(new int[numberOfReels]);

        waysWinningSymbols = new List<bool[,]>();
        // One grid per row because at most numberOfRows distinct symbols can start a ways win on
        // the first reel.
        for (int i = 0; i < numberOfRows; i++)
            waysWinningSymbols.Add(new bool[numberOfReels, numberOfRows]);

        for (int i = 0; i < numberOfReels; i++)
        {
            reelsLocked[i] = false;
            reelNudgeSteps[i] = 0;
            for (int j = 0; j < numberOfRows; j++)
                symbolsLocked[i, j] = false;
        }

        fullWinningLines = new List<int>();

        reelsExpanding = new bool[numberOfReels];
        for (int i = 0; i < numberOfReels; i++)
            reelsExpanding[i] = false;
        rowToExpandFrom = new int[numberOfReels];
        isAnyReelExpanding = false;


        // XP and JP are added after the reel scan so SetSymbol accepts them even when no strip
        // contains them; they are appended after the sort, so allSymbols ends with them unsorted.
        InitSymbols();
        allSymbols.Add(SYMBOL_XP);
        allSymbols.Add(SYMBOL_JACKPOT);

        // Every payout key gets a family entry of itself, since GetLineValue looks up
        // symbolFamilies for both compared symbols and fails on a missing key.
        foreach (string s in payoutData.Keys)
        {
            if (!symbolFamilies.ContainsKey(s))
                symbolFamilies.Add(s, s);
        }



        // Draws an initial random grid so slotResults holds real symbols before the first spin.
        SetSlotResults();

        ResetSampling();

        debugBreakdown = string.Empty;
    }

    protected abstract void InitMachineData();

    protected int[] stops;
    protected string[,] slotResults;
    protected string[,] opponentResults;
    //initialize a list of all available symbols from the reels, and their foundation should be set in the machine data.  might be different to get them set programatically when we have more general machines
    protected virtual void InitSymbols()
    {
        // Gathers each distinct symbol across all reel strips of every reel set into allSymbols,
        // and treats any that parses as an integer as a line symbol.
        foreach (string[] reel in reelsData)
        {
            foreach (string symbol in reel)
            {
                if (!allSymbols.Contains(symbol))
                {
                    allSymbols.Add(symbol);
                    
                    //if its a number... make it a line symbol!
                    int i;
                    if (int.TryParse(symbol, out i))
                        lineSymbols.Add(symbol);
                }
            }
        }

        // Default string sort, so "02" comes before "10"; the RandomSet picks in SetLoss,
        // SetMaxLineLength and SetLineNearMiss are indices into this order.
        allSymbols.Sort();
        lineSymbols.Sort();
	}

    public virtual void RunMachineReelsSpinning()
    {      
        // With no queued token nothing happens, and a NONE token is consumed without spinning.
        if (!LoadNextToken())
            return;


        //pick our rng control mode
        AnalyzeRNGControl();
        
        // Runs at least once and repeats while rngRetriesLeft stays 0 or more. Under NATURAL
        // control TestRNGControl sets -1, so one draw. Under DESIRE_HIT alone with the start value
        // 1, a miss leaves 0 and draws again, and a second miss leaves -1 and keeps that miss; a
        // hit sets 0, then -1, and keeps the hit.
        do
        {
            // Inside the loop so each retry starts from cleared per-spin values.
            PrepMachine();
            SetSlotResults(SlotsEngine.Instance.debugForceFixed ? SlotsEngine.Instance.debugFixedResults : null);
            

            //the tournament spin uses 3 rows, any bonus symbols should be cleared and the engine will redo its win test to determine which new symbols are there
            if (this.spinType == SpinType.TOURNAMENT)
                WipeBonusSymbols();

            Tally(); //calculate winning lines for display and sum the final payout for use in special features

            // Must come after Tally, because it judges the tallied credits and feature flags.
            TestRNGControl();

        }while(this.rngRetriesLeft >= 0);

        // Hook run once on the accepted result, after the retry loop; empty here.
        AddNearMisses();
    }

	public virtual void RunMachineReelsStopped()
    {
        // Queues the freespins earned by the accepted result.
        ActuateResults();
    }

    public virtual void RunMachinePayout()
    {
        // SetFinalPayout must run first: SetBigWin, LogSample and ConstructBreakdown all read
        // finalCreditPayout or its parts.
        SetFinalPayout(); //set the final payout value, the engine will then update the player so the display becomes accurate and updates with animations
        SetBigWin(); //check if its a big win for extra features(sound, anticipation, visuals)

        if (sampling)
            LogSample();

        ConstructBreakdown();
    }

    protected virtual bool LoadNextToken()
    {
        if(tokens.Count == 0)
            return false;//probably an animation of winning numbers from ad reward, make no more payout progress
        
        // Pops even a NONE token, so it is consumed; the method returns false for an empty stack
        // or a NONE token.
        Token spinToken = tokens.Pop();
        spinType = spinToken.spinType;
        spinBetLevel = spinToken.betLevel;
        spinLineLevel = spinToken.lineLevel;

        return spinType != SpinType.NONE;
    }
    
    protected virtual void AnalyzeRNGControl()
    {
        // Each spin starts uncontrolled; only NORMAL spins and, outside WheelOfPhoenix, FREESPIN
        // spins can pick a control, and debugForceFixed disables control entirely.
        control = SpinControl.NATURAL;
        rngRetriesLeft = -1;//-1 for no control, no retries

        if (SlotsEngine.Instance.debugForceFixed)
            return;

        //decide what control to use based on engagement state
        if (spinType == SpinType.NORMAL)
        {
            rngRetriesLeft = 1; //start with 1 to indicate we have retries.. it hides the 'no control' number so we dont confuse control ops
            control |= checkEarlySessionControl(); // this type has the highest priority & trumps all other controls for a period at the beginning of the session
            // Every runner that returns TARGET_RANGE also overwrites rngTargetRangeLow,
            // rngTargetRangeHigh and rngRetriesLeft, so when several fire, the last one's band and
            // retry budget apply to the combined flags.
            control |= runFTUX();
            control |= runRNGBoost();
            control |= runBigWin();
            control |= runAdBoosts();
            control |= runDebugOverrides();

            // Replaces all other flags, while rngRetriesLeft keeps whatever the runners left. In
            // TestRNGControl a win under FORCE_LOSS adds one and then subtracts one, so only a
            // draw with no credits and no feature hit can bring the count to -1, and that is the
            // draw kept.
            if (SlotsEngine.Instance.debugForceLoss)
                control = SpinControl.FORCE_LOSS;

        }
        else if (spinType == SpinType.FREESPIN && SlotsApp.umbrellaGame != UmbrellaGames.GameNames.WheelOfPhoenix)
        { 
            
            // rngRetriesLeft is still -1 here, so a freespin is controlled only if
            // runFreespinFtuxControl sets its own retry budget.
            control |= runFreespinFtuxControl();

        }
    }

    protected virtual void PrepMachine()
    {
        // Each attempt starts on the first reel set with no payout, feature hit or jackpot.
        currentReelData = 0;
        finalCreditPayout = 0;
        anyFeatureHit = false;
        jackpotCreditValue = 0; //jackpot is sloppy but easier to do then making the pay boxes be carvery aware
        
        // Freespin totals carry across a run of FREESPIN spins and reset as soon as another type
        // plays; if a retry was used in that run, the "got_retry_bonus" preference is stored as 1,
        // which runFreespinFtuxControl later reads.
        if (spinType != SpinType.FREESPIN)
        {
            totalFreespinPayout = 0;
            startingFreespinCount = 0;
            if (freespinRetryCount > 0)
                PlayerPrefs.SetInt("got_retry_bonus", 1);
            freespinRetryCount = 0;
        }
        // The respin total likewise carries only across consecutive RESPIN spins.
        if (spinType != SpinType.RESPIN)
            totalRespinPayout = 0;
    }

    /// <summary>
    /// Draws a stop for each reel of the active set, copies numberOfRows consecutive strip symbols
    /// from that stop into the grid, recounts special symbols and clears the win, scatter and
    /// excited flags.
    /// </summary>
    protected virtual void SetSlotResults(string[] debugResults = null)
    {
        //initialize, and track accumulated values
        numRubySymbols = numWildSymbols = numMinigameSymbols = numFreespinSymbols = numScatterSymbols = 0;

        //run through our reels, and simulate the spin
        for (int r = 0; r < numberOfReels; r++)
        {
            string[] currentReel = reelsData[r + currentReelData * numberOfReels];

            if (reelNudgeSteps[r] != 0)
            {
                // Adding the strip length keeps a negative nudge non-negative before the modulo:
                // stop 0, step -1 on a 30-symbol strip gives (0 - 1 + 30) % 30 = 29.
                stops[r] = (stops[r] + reelNudgeSteps[r] + currentReel.Length) % currentReel.Length;
            }
            else if (debugResults != null && r < debugResults.Length && debugResults[r] != null)
            {

                // Searches forward from the previous stop for the nearest offset that puts the
                // requested symbol on this reel's row of payline 0; if the strip lacks it, a
                // random offset is used instead.
                int i = 0;
                for (; i < currentReel.Length; i++)
                    if (currentReel[(stops[r] + lineStrings[0][r] + i) % currentReel.Length] == debugResults[r])
                        break;
                if (i == currentReel.Length)
                    i = RandomSet.singleInRange(0, i - 1);

                stops[r] = (stops[r] + i) % currentReel.Length;
            }
            else
            {
                stops[r] = RandomSet.singleInRange(0, currentReel.Length - 1);
            }

            //now grab the symbols based on the stop index
            //place them in the results
			for (int row = 0; row < numberOfRows; row++)
			{
			    // A locked reel keeps its old symbols but is still counted below, so its specials
			    // still count toward triggers.
			    if (!reelsLocked[r])
			        slotResults[r, row] = currentReel[(row + stops[r]) % currentReel.Length];

                if (slotResults[r, row] == SYMBOL_SCATTER)
                    numScatterSymbols++;
                if (slotResults[r, row] == SYMBOL_FREESPIN)
                    numFreespinSymbols++;
                if (slotResults[r, row] == SYMBOL_MINIGAME)
                    numMinigameSymbols++;
                if (slotResults[r, row] == SYMBOL_WILD)
                    numWildSymbols++;
                if (slotResults[r, row] == SYMBOL_XP)
                    numRubySymbols++;


                slotWinningSymbols[r,row] = false;
                scatterWinningSymbols[r,row] = false;
                excitedSymbols[r, row] = false;

            }

            reelSpinEffects[r] = SlotMachine.ReelSpinEffect.NORMAL;
        }


    }

    /// <summary>
    /// Scans only the visible rows of one reel.
    /// </summary>
    public virtual bool HasSymbolInReel(string symbolType, int reelNumber)
    {
        for (int i = 0; i < numberOfRows; i++)
            if (slotResults[reelNumber, i] == symbolType)
                return true;
        return false;
    }

	/// <summary>
	/// SetMultiplier resets the multiplier after the credit tallies. Each tally rewrites its own
	/// credit values, so calling Tally again recomputes every credit on a rewritten grid, though
	/// win flags already set stay set until SetSlotResults clears them.
	/// </summary>
	public virtual void Tally()
    {
        //note all machines have these functions, but if its not needed a function just does nothing.  they should all be defined to do something useful.
        TallyLines();
        TallyScatter();
        TallyFreespinFeature();
        TallyMinigameFeature(); 
        SetMultiplier();
        SetNearHit();
	}

    protected virtual void TallyLines()
    {
        // Only the first spinLineLevel lines are evaluated; the rest are paid 0.
        fullWinningLines.Clear();
        //ways games tally differently
        if (waysPay)
            TallyWays();
        else //line games....
        {
            for (int l = 0; l < numberOfLines; l++)
                lineCreditValues[l] = l < spinLineLevel ? GetLineValue(lineStrings[l], lineWinningSymbols[l]) : 0;
        }   
    }

    protected virtual decimal GetLineValue(int[] line, int[] winningSymbols)
    {        
        // Walks one payline from the first reel. Wilds extend the run and take the next symbol's
        // identity, a different symbol of the same family turns the run into that family's key,
        // and anything else ends it. Example: wi, 07, 07, 05 where 05 and 07 share no family gives
        // length 3 with one wild, paying payoutData["07wi"][1] if that key exists, else
        // payoutData["07"][1], times spinBetLevel.
        decimal lineValue = 0;
        string currentSymbol = slotResults[0, line[0]];
        
        for (int i = 0; i < numberOfReels; i++)
            winningSymbols[i] = -1;

        // The first cell must be a line symbol or a wild, or the line pays 0 with every entry of
        // its winning row left at -1.
        if (!IsLineSymbol(currentSymbol) && !IsWild(currentSymbol))
        {
            return 0;
        }

        int length = 1;
        int wildCount = 0;
        if (IsWild(currentSymbol))
        {
            // A wild lead is normalised to SYMBOL_WILD so the first non-wild symbol replaces it
            // below.
            currentSymbol = SYMBOL_WILD;
            wildCount++;
        }

        for (; length < numberOfReels; length++)
        {
            string nextSymbol = slotResults[length, line[length]];
            if (!IsLineSymbol(nextSymbol)
                && !IsWild(nextSymbol))
                {
                    break;
                }

            if (IsWild(nextSymbol))
            {
                wildCount++;
            }
            else if (nextSymbol == currentSymbol
                || IsWild(currentSymbol))
                {
                    currentSymbol = nextSymbol;
                    //continue
                }
            else if (symbolFamilies[nextSymbol] == symbolFamilies[currentSymbol])
            {
                currentSymbol = symbolFamilies[currentSymbol];
            }
            else
            {
                break;
            }
        }
            
        // Pay arrays start at two of a kind, hence index length - 2; an all-wild line falls back
        // to the key "wi", which payoutData must then hold.
        if (length > 1)
        {
            string family = currentSymbol;
            for (int i = 0; i < wildCount; i++)
                family += SYMBOL_WILD;

            if (!payoutData.ContainsKey(family))
                family = currentSymbol;

            // Line pays scale with bet level only; the line count enters by summing the lines.
            lineValue = payoutData[family][length - 2] * spinBetLevel;
        }           
            

        //tally winning symbols for drawing the lines, botching the other effects that work on symbols for now
        if (lineValue > 0)
        {
            for (int i = 0; i < length; i++)
            {
                slotWinningSymbols[i, line[i]] = true;
                winningSymbols[i] = line[i];
            }

            if(length == numberOfReels)
            {
                // Matches by array reference, so the line is found only when the caller passes an
                // array taken from lineStrings.
                for (int i = 0; i < lineStrings.Length; i++)
                    if (lineStrings[i] == line)
                        fullWinningLines.Add(i);
            }
        }

        return lineValue;
    }

    protected virtual void TallyScatter()
    {
        // Scatters pay from anywhere on the grid once at least two show: three scatters pay
        // payoutData["sc"][1] times spinBetLevel times scatterPayoutMult, and every scatter cell
        // is flagged.
        scatterCreditValue = 0;

        if (numScatterSymbols < 2)
            return;
        
        scatterCreditValue = payoutData[SYMBOL_SCATTER][numScatterSymbols - 2] * spinBetLevel * scatterPayoutMult;

        if (scatterCreditValue > 0)
        {
            for (int r = 0; r < numberOfReels; r++)
                for (int s = 0; s < numberOfRows; s++)
                    if (slotResults[r, s] == SYMBOL_SCATTER)
                        scatterWinningSymbols[r, s] = slotWinningSymbols[r, s] = true;
        }
    }

    protected virtual void TallyFreespinFeature()
    {
        // Triggered when the grid holds at least freespinSymbolsToTrigger freespin symbols. Each
        // hit awards a fixed 10 spins, a retrigger during a FREESPIN included, but there
        // freespinFeatureTriggered is cleared, so ActuateResults does not restart the feature
        // counts and anyFeatureHit is not raised.
        freespinsGained = 0;
        freespinHitCreditValue = 0;
        freespinFeatureTriggered = numFreespinSymbols >= freespinSymbolsToTrigger;
        if (!freespinFeatureTriggered)
            return;

        if (spinType == SpinType.FREESPIN)
            freespinFeatureTriggered = false;
        freespinsGained = 10;


        // The trigger pay is indexed by the symbol count, so four symbols read index 2 of the pay
        // array.
        freespinHitCreditValue = payoutData[SYMBOL_FREESPIN][numFreespinSymbols - 2] * spinBetLevel * scatterPayoutMult;

        //set symbols to winning
        for (int r = 0; r < numberOfReels; r++)
            for (int s = 0; s < numberOfRows; s++)
            {
                if (slotResults[r, s] == SYMBOL_FREESPIN)
                    scatterWinningSymbols[r, s] = slotWinningSymbols[r, s] = true;
            }        
            
		anyFeatureHit |= freespinFeatureTriggered;
    }

    protected virtual void TallyMinigameFeature()
    {
        // minigameCreditValue is cleared on every Tally, so a feature that sets it must do so
        // after the last Tally of the spin.
        minigameCreditValue = 0;
        minigameHitCreditValue = 0;
        minigameFeatureTriggered = numMinigameSymbols >= minigameSymbolsToTrigger;
        if (!minigameFeatureTriggered)
            return;
        // As with freespins, count minus 2 indexes the pay array and the pay scales with bet level
        // and line count.
        minigameHitCreditValue = payoutData[SYMBOL_MINIGAME][numMinigameSymbols - 2] * spinBetLevel * scatterPayoutMult;
        
	for (int r = 0; r < numberOfReels; r++)
            for (int s = 0; s < numberOfRows; s++)
            {
                if (slotResults[r, s] == SYMBOL_MINIGAME)
                    scatterWinningSymbols[r, s] = slotWinningSymbols[r, s] = minigameFeatureTriggered;
            }
        
      anyFeatureHit |= minigameFeatureTriggered;
    }

    protected virtual void TallyWays()
    {
        // Ways evaluation: each distinct line symbol on the first reel is followed across reels,
        // counting cells holding it or a wild; the product of those counts is the number of ways,
        // and the run stops at the first reel with none. With 3 rows: one 07 on reel 0, a 07 and a
        // wild on reel 1, one 07 on reel 2 and none on reel 3 give length 3 and 1 × 2 × 1 = 2
        // ways, paying payoutData["07"][1] × 2 × spinBetLevel.
        for (int l = 0; l < lineCreditValues.Length; l++)
        {
            lineCreditValues[l] = 0;
            for (int r = 0; r < numberOfReels; r++)
                for (int s = 0; s < numberOfRows; s++)
                    waysWinningSymbols[l][r, s] = false;
        }

        int l_count = 0;
        List<string> lowestRow = new List<string>();
        for (int i = 0; i < numberOfRows; i++)
        {
            // Under the base IsLineSymbol a wild is not a line symbol, so wilds on the first reel
            // never start a way of their own.
            if (IsLineSymbol(slotResults[0, i])
                && !lowestRow.Contains(slotResults[0, i]))
            {
                lowestRow.Add(slotResults[0, i]);
            }
        }

        foreach (string symbol in lowestRow)
        {
            int count = 0;
            int len = 0;
            for (; len < numberOfReels; len++)
            {
                int numSyms = 0;
                for (int i = 0; i < numberOfRows; i++)
                {
                    if (slotResults[len, i] == symbol || IsWild(slotResults[len, i]))
                        numSyms++;
                }
                if (numSyms == 0)
                    break;
                // count starts at 0 so the first reel sets it instead of multiplying into zero.
                count = count == 0 ? numSyms : count * numSyms;
            }

            // Every line symbol reaching two reels needs a payoutData entry; l_count advances only
            // for paying symbols, keeping the filled entries contiguous.
            if (len > 1
                && payoutData[symbol][len - 2] > 0)
            {
                lineCreditValues[l_count] = (payoutData[symbol][len - 2] * count) * spinBetLevel;
                //tally winning symbols for drawing the lines, botching the other effects that work on symbols for now
                for (int i = 0; i < len; i++)
                {
                    for (int j = 0; j < numberOfRows; j++)
                    {
                        if (slotResults[i, j] == symbol
                            || IsWild(slotResults[i, j]))
                        {
                            slotWinningSymbols[i, j] = waysWinningSymbols[l_count][i, j] = true;
                        }
                    }
                }
                l_count++;
            }
        }   
    }

    protected virtual void SetMultiplier()
    {
        creditWinningsMult = 1;
    }

    public virtual void IncreaseMultiplier(decimal factor)
    {
        creditWinningsMult *= factor;
    }

    protected virtual void SetNearHit()
    {
        return;
    }
    
    protected virtual void TestRNGControl()
    {
        // Decides whether another draw is needed by adjusting rngRetriesLeft; the loop in
        // RunMachineReelsSpinning ends once it reaches -1.
        if (control == SpinControl.NATURAL)
            rngRetriesLeft = -1; //no retries

        if (rngRetriesLeft <= -1)
            return;

        decimal calc = CalcPayout();
        // A feature trigger counts as a win even with no credits.
        bool didWin = calc > 0 || anyFeatureHit;
        if ((control & SpinControl.TARGET_RANGE) != 0)
        {
            // The band is inclusive at both ends; a miss only spends one retry, so once the budget
            // runs out the last draw is kept whatever it paid.
            if (calc >= rngTargetRangeLow && calc <= rngTargetRangeHigh)
                rngRetriesLeft = 0;
        }
        else if ((control & SpinControl.GUARANTEE_HIT) != 0) //it would be stupid to have a feature win or linkin in these cases
        {
            // A miss adds one before the closing decrement, so the budget never runs down and
            // draws continue until a hit.
            if (didWin)
                rngRetriesLeft = 0;
            else
                rngRetriesLeft++; //dont want this bad spin to be the last one, we dont want to waste the guarantee.
        }
        else if ((control & SpinControl.DESIRE_MISS) != 0)
        {
            if (!didWin)
                rngRetriesLeft = 0;
        }
        else if ((control & SpinControl.DESIRE_HIT) != 0)
        {
            if (didWin)
                rngRetriesLeft = 0;
        }

        //a forced loss retries every winning spin
        if ((control & SpinControl.FORCE_LOSS) != 0 && didWin)
        {
            // Under FORCE_LOSS a win cancels the closing decrement.
            rngRetriesLeft++;
        }

        rngRetriesLeft--;
	}

    protected virtual void AddNearMisses()
    {
        return;
    }

    protected virtual void ActuateResults()
    {
        // Freespins are queued at this spin's bet level; each token takes its line level from the
        // current selection.
        if (freespinsGained > 0) //cant force spins, they play how they want!
            InsertToken(SpinType.FREESPIN, spinBetLevel, freespinsGained);

        // Set only on a trigger outside free spins, so a retrigger adds tokens without changing
        // the count a retry would replay.
        if (freespinFeatureTriggered)
        {
            startingFreespinCount = freespinsGained;
            freespinRetryCount = 0;
        }
	}

    protected virtual decimal CalcPayout()
    {
        // Sums every credit source, jackpot and minigame values included, before the multiplier,
        // so the multiplier scales all of them.
        decimal total = 0;
        foreach (decimal ss in lineCreditValues)
            total += ss;

        total += scatterCreditValue;
        total += freespinHitCreditValue;
        total += minigameHitCreditValue;
        total += minigameCreditValue;
        total += jackpotCreditValue;
        total *= creditWinningsMult;
        
        return total;
    }

    protected virtual void SetFinalPayout()
    {
        // A positive respin payout is added to the previous lastWin: 100 then a respin paying 50
        // leaves 150, and a zero payout leaves lastWin unchanged. The respin total also takes a
        // spin whose next token is a respin, so it includes the spin that started the respins.
        decimal biggy = 0;
        if (this.spinType == SpinType.RESPIN)
            biggy = this.lastWin;

        this.finalCreditPayout = CalcPayout();

        if (this.finalCreditPayout > 0)
        {
            this.lastWin = this.finalCreditPayout + biggy;
        }

        if (this.spinType == SpinType.FREESPIN)
            totalFreespinPayout += finalCreditPayout;

        if (this.spinType == SpinType.RESPIN || this.NextToken() == SpinType.RESPIN)
            totalRespinPayout += finalCreditPayout;
    }

    protected virtual void SetBigWin()
    {
        // Big win needs a NORMAL, BONUS or RESPIN spin paying at least bigWinSmallFactor times the
        // spin cost, 4 × 1 × 20 = 80 at bet 1 with 20 lines, and is cleared when the spin
        // triggered freespins or hit the jackpot.
        bigWin = (this.spinType == SpinType.NORMAL || spinType == SpinType.BONUS || spinType == SpinType.RESPIN) && finalCreditPayout >= (bigWinSmallFactor * spinBetLevel * betBaseMult);
        if (this.freespinFeatureTriggered) bigWin = false;
        if (this.jackpotHit) bigWin = false;
    }

    protected virtual void LogHistory()
    {
if (this.spinType != SpinType.NORMAL)
            return;

    }

	/// <summary>
	/// When true, RunMachinePayout logs every paid-out spin into the sample counters.
	/// </summary>
	public bool sampling = false;
	protected virtual void LogSample()
	{
		// Splits each spin's payout into minigame credits (SecWin) and the rest (Win), both after
		// the multiplier, and files them under the counters for the spin's type; tournament spins
		// are not sampled.
		if (this.spinType == SpinType.TOURNAMENT)
			return;
       
		if (this.spinType == SpinType.NORMAL || this.spinType == SpinType.BONUS)
		{
			sampleSpend += spinBetLevel * betBaseMult;
			sampleMG_Spins += 1;
			if (finalCreditPayout > 0 || freespinFeatureTriggered || minigameFeatureTriggered)
			{
				sampleMG_Hits += 1;
			}

			decimal secondaryWinnings = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
			sampleMG_Win += finalCreditPayout - secondaryWinnings;
			sampleMG_SecWin += secondaryWinnings;

			if (this.freespinFeatureTriggered)
				sampleMG_PriTrigs++;

			if (this.minigameFeatureTriggered)
				sampleMG_SecTrigs++;
		}
		if (this.spinType == SpinType.RESPIN)
		{
			sampleMG_Respins += 1;
			if (finalCreditPayout > 0 || freespinFeatureTriggered || minigameFeatureTriggered)
			{
				sampleMG_RespinHits += 1;
			}

			decimal secondaryWinnings = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
			sampleMG_RespinWin += finalCreditPayout - secondaryWinnings;
			sampleMG_RespinSecWin += secondaryWinnings;

			if (this.freespinFeatureTriggered)
				sampleMG_RespinPriTrigs++;

			if (this.minigameFeatureTriggered)
				sampleMG_RespinSecTrigs++;
		}
		if (this.spinType == SpinType.FREESPIN)
		{
			sampleFG_Spins += 1;
			
			// During free spins freespinFeatureTriggered is cleared even on a retrigger, so
			// retriggers are detected from the symbol count instead.
			if (finalCreditPayout > 0 || numFreespinSymbols >= freespinSymbolsToTrigger || minigameFeatureTriggered)
			{
				sampleFG_Hits += 1;
			}

			decimal secondaryWinnings = (minigameCreditValue + minigameHitCreditValue) * creditWinningsMult;
			sampleFG_Win += finalCreditPayout - secondaryWinnings;
			sampleFG_SecWin += secondaryWinnings;

			if (this.numFreespinSymbols >= freespinSymbolsToTrigger)
				sampleFG_PriTrigs++;

			if (this.minigameFeatureTriggered)
				sampleFG_SecTrigs++;
		}


		//do some less ridiculous collecting of payout stats
		if (this.spinType == SlotMachine.SpinType.NORMAL)
		{
			// Counts paid NORMAL spins; PrintSampling divides every per-spin figure by this count.
			sampleStatSpendCount++;
			sampleStatSpend = spinBetLevel * betBaseMult;
		}

		// Payouts accumulate over a chain until no token remains, and a chain ending on a BONUS
		// spin is not closed here. Example: spend 20 and chain total 30 give a ratio of 1.5; the
		// first bound above it is 2 at index 4, so slot 3 is counted. A chain that returned
		// nothing is not bucketed.
		sampleStatResult += finalCreditPayout;
		if (this.NextToken() == SpinType.NONE && this.spinType != SpinType.BONUS) //hit the tail end, let us log
		{
			if (sampleStatSpend > 0 && sampleStatResult > 0)
			{
				for (int i = 1; i <= sampleStatThresholds.Length; i++)
				{
					if (i == sampleStatThresholds.Length || sampleStatThresholds[i] > sampleStatResult / sampleStatSpend)
					{
						sampleStatCounts[i-1]++;
						break;
					}
				}
				sampleStatResult = 0;
			}
		}

		// Every cell of every sampled spin is counted, free spins and respins included, while
		// PrintSampling divides by paid spins only.
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				string sym = slotResults[reel,row];
				if (!sampleSymbolCount.ContainsKey(sym))
					sampleSymbolCount.Add(sym,0);
				sampleSymbolCount[sym] += 1;
			}
		}
		sample5RowCount += this.fullWinningLines.Count;

	}

    public string debugBreakdown { get; protected set; }
    protected virtual void ConstructBreakdown()
    {
        // Builds multi-line text of the non-zero payout parts of the last spin, formatted with
        // Game.numberFormatInt, plus the multiplier when it is not 1.
        debugBreakdown = string.Empty;
        decimal lineSum = 0;
        foreach (decimal ss in lineCreditValues)
            lineSum += ss;
        if(lineSum > 0)
            debugBreakdown += "\n   Lines     : " + lineSum.ToString(Game.numberFormatInt);
        if (scatterCreditValue > 0)
            debugBreakdown += "\n   Scatter   : " + scatterCreditValue.ToString(Game.numberFormatInt);
        if (freespinHitCreditValue > 0)
            debugBreakdown += "\nFreespin Trig: " + freespinHitCreditValue.ToString(Game.numberFormatInt);
        if(minigameHitCreditValue + minigameCreditValue > 0)
            debugBreakdown += "\n   Feature   : " + (minigameHitCreditValue + minigameCreditValue).ToString(Game.numberFormatInt);
        if (jackpotCreditValue > 0)
            debugBreakdown += "\n   Jackpot   : " + jackpotCreditValue.ToString(Game.numberFormatInt);
        if (creditWinningsMult != 1)
            debugBreakdown += "\n   Multiplier: x" + creditWinningsMult.ToString();
    }

	public virtual void SetSymbol(int reel,int row, string symbol)
	{
		// The grid writer that keeps the special-symbol counters consistent: the old symbol's
		// count is removed before the new one is added, so writing a symbol over itself leaves
		// counts unchanged. Symbols outside allSymbols are ignored. Win flags and credits are not
		// touched; Tally must run again for those.
		if (!allSymbols.Contains(symbol))
		    return;

		//if it is earning it needs to be removed or you end up winning more than you should
        if (slotResults[reel, row] == SYMBOL_FREESPIN)
            numFreespinSymbols--;
        if (slotResults[reel, row] == SYMBOL_MINIGAME)
            numMinigameSymbols--;
        if (slotResults[reel, row] == SYMBOL_SCATTER)
            numScatterSymbols--;
        if (slotResults[reel, row] == SYMBOL_WILD)
            numWildSymbols--;
        if (slotResults[reel, row] == SYMBOL_XP)
            numRubySymbols--;

		slotResults[reel, row] = symbol;

        if (symbol == SYMBOL_FREESPIN)
            numFreespinSymbols++;
        if (symbol == SYMBOL_MINIGAME)
            numMinigameSymbols++;
        if (symbol == SYMBOL_SCATTER)
            numScatterSymbols++;
        if (symbol == SYMBOL_WILD)
            numWildSymbols++;
        if (symbol == SYMBOL_XP)
            numRubySymbols++;
	}

    public virtual void WipeBonusSymbols()
    {
        // Turns every freespin and minigame symbol into a random line symbol; scatters and wilds
        // stay.
        for (int r = 0; r < numberOfReels; r++)
            for (int s = 0; s < numberOfRows; s++) 
            {
                if (slotResults[r, s] == SYMBOL_FREESPIN || slotResults[r, s] == SYMBOL_MINIGAME)
                    SetSymbol(r, s, RandomLineSymbol());
            }  
    }
	public virtual void SetLoss()
    {
        //get a random test set
        RandomSet rs = new RandomSet();
        // Overwrites the whole grid with line symbols through SetSymbol, so the special counters
        // fall to zero when lineSymbols holds none of those codes; reels 0 and 1 draw from one
        // RandomSet and the later reels from the same set after reset with replacement enabled.
        rs.addIntRange(0, lineSymbols.Count - 1);

        for (int i = 0; i < numberOfRows; i++)
        {
            //first two reels dont match any symbols in a row for the one payline
            SetSymbol(0, i, lineSymbols[rs.roll(false)]);
            SetSymbol(1, i, lineSymbols[rs.roll(false)]);
        }
       
       rs.reset();
       rs.replacement = true;
       
        //remaining reels shouldnt match at all, with other symbols line features will stop when possible but can still happen
        for (int i = 2; i < numberOfReels; i++)
        {
            for (int j = 0; j < numberOfRows; j++)
                SetSymbol(i, j, lineSymbols[rs.roll(false)]); 
        }
    }

    public virtual void SetMaxLineLength(int n)
    {
        // Shortens line wins to n reels: wilds on reel n - 1 are replaced, and reel n is filled
        // from a RandomSet after marking reel n - 1's symbols as used. n must be from 1 to
        // numberOfReels - 1 for both reels to exist.
        RandomSet rs = new RandomSet();
        rs.addIntRange(0, lineSymbols.Count - 1);

       for (int i = 0; i < numberOfRows; i++)
            {
                 rs.use(lineSymbols.IndexOf(slotResults[n - 1, i]));
                 if (IsWild(slotResults[n - 1, i]))
                     SetSymbol(n-1, i, lineSymbols[rs.roll(false)]);
            }
			
			    for (int i = 0; i < numberOfRows; i++)
                        SetSymbol(n, i, lineSymbols[rs.roll(false)]);
    }

    public virtual void AddLineWin(int length, int minSymbolIndex, int maxSymbolIndex,float wildRate)
    {
        // Writes one run of length cells along a payline picked from those played on this spin,
        // using a symbol index picked between minSymbolIndex and maxSymbolIndex; each cell except
        // the last becomes a wild when a draw falls below wildRate, so the run always ends on the
        // chosen symbol.
        int symbolIndex = RandomSet.singleInRange(minSymbolIndex, maxSymbolIndex);
        int linePicker = RandomSet.singleInRange(0, spinLineLevel - 1);

        for (int i = 0; i < length; i++)
            SetSymbol(i, lineStrings[linePicker][i], UnityEngine.Random.Range(0f, 1f) < wildRate && i < length - 1 ? SYMBOL_WILD : lineSymbols[symbolIndex]);
        
    }

    public virtual void AddMinigameScatter()
    {
        // Drops minigame symbols on random cells until the trigger count is met; landing on a cell
        // that already holds one leaves the count unchanged, so the loop just tries again.
        if (!allSymbols.Contains(SYMBOL_MINIGAME))
            return;
        while (numMinigameSymbols < minigameSymbolsToTrigger)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_MINIGAME);
        }
    }

    public virtual void AddFreespinScatter()
    {
		// Same as AddMinigameScatter for freespin symbols, but never during free spins.
		if (!allSymbols.Contains(SYMBOL_FREESPIN))
			return;
		if (this.spinType == SpinType.FREESPIN)
			return;

        while (numFreespinSymbols < freespinSymbolsToTrigger)
        {
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_FREESPIN);
        }
    }

    public virtual void SetFreespinNearMiss()
	{
	    // Brings the freespin count to one short of a trigger by visiting reels with a random
	    // stride of 1 to 4 that wraps around, adding one symbol to each visited reel that lacks
	    // one: with 5 reels, start 3 and stride 2 visit 3, 0, 2, 4, 1.
	    if (!allSymbols.Contains(SYMBOL_FREESPIN)) 
			return;
		if (this.spinType == SpinType.FREESPIN)
			return;


		int step = RandomSet.singleInRange(1, 4); 
		int nextReel = RandomSet.singleInRange(0, numberOfReels - 1);
		while (nextReel < numberOfReels && numFreespinSymbols < freespinSymbolsToTrigger - 1)
		{
			int i = 0;
			for (; i < numberOfRows; i++)
				if (slotResults[nextReel,i] == SYMBOL_FREESPIN)
					break;
			
			if (i == numberOfRows)
			{
				SetSymbol(nextReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_FREESPIN);
			}
			
			nextReel = (nextReel + step) % numberOfReels;
		}
	}

    public virtual void SetMinigameNearMiss()
    {
        // Minigame version of SetFreespinNearMiss, with the same stride walk and target of one
        // short of the trigger.
        if (!allSymbols.Contains(SYMBOL_MINIGAME))
            return;
        if (this.spinType == SpinType.FREESPIN)
            return;


        int step = RandomSet.singleInRange(1, 4);
        int nextReel = RandomSet.singleInRange(0, numberOfReels - 1);
        while (nextReel < numberOfReels && numMinigameSymbols < minigameSymbolsToTrigger - 1)
        {
            int i = 0;
            for (; i < numberOfRows; i++)
                if (slotResults[nextReel, i] == SYMBOL_MINIGAME)
                    break;

            if (i == numberOfRows)
            {
                SetSymbol(nextReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_MINIGAME);
            }

            nextReel = (nextReel + step) % numberOfReels;
        }
    }

    public virtual void SetScatterNearMiss()
    {
        // Scatter version of the same walk, stopping once two scatters show, the smallest count
        // TallyScatter pays.
        if (!allSymbols.Contains(SYMBOL_SCATTER))
            return;
        if (this.spinType == SpinType.FREESPIN)
            return;


        int step = RandomSet.singleInRange(1, 4);
        int nextReel = RandomSet.singleInRange(0, numberOfReels - 1);
        while (nextReel < numberOfReels && numScatterSymbols < 2)
        {
            int i = 0;
            for (; i < numberOfRows; i++)
                if (slotResults[nextReel, i] == SYMBOL_SCATTER)
                    break;

            if (i == numberOfRows)
            {
                SetSymbol(nextReel, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_SCATTER);
            }

            nextReel = (nextReel + step) % numberOfReels;
        }
    }

    public virtual void SetLineNearMiss()
    {
        // Builds a near miss on one played payline: wilds on reels 0 and 1 are replaced, the
        // symbols there are marked used, and one rolled symbol is written on every reel of that
        // line except a randomly chosen reel 0 or 1, which keeps its own symbol in the gap.
        int magicNumber = lineSymbols.Count - 1;

        //get a random test set
        RandomSet rs = new RandomSet();
        for(int i = 0; i <= magicNumber; i++)
            rs.add(i, i);


        //get rid of the number we need to stop
        for (int j = 0; j < 2; j++)
        {
            for (int k = 0; k < numberOfRows; k++)
                if (slotResults[j, k] == SYMBOL_WILD)
                    SetSymbol(j, k, lineSymbols[rs.roll(false)]);
                else
                    rs.use(lineSymbols.IndexOf(slotResults[j, k]));
        }

        //get a random symbol
        string skipNum = lineSymbols[rs.roll(false)];

        int earlyMiss = RandomSet.singleInRange(0, 1);
        int skipIfDifferent = RandomSet.singleInRange(0, spinLineLevel - 1);
        for(int i = 0; i < numberOfReels; i++)
            if (i != earlyMiss)
                SetSymbol(i, lineStrings[skipIfDifferent][i], skipNum);
    }

    public virtual void AddScatter()
    {
        // Fills random cells until three scatters show.
        if (!allSymbols.Contains(SYMBOL_SCATTER))
            return;

        while (numScatterSymbols < 3)
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_SCATTER);
    }

    public virtual void SetWildCount(int count)
    {
        // Fills random cells until at least count wilds show.
        if (!allSymbols.Contains(SYMBOL_WILD))
            return;

        while (numWildSymbols < count)
            SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_WILD);
    }

    public virtual bool AddGameFeatureSymbol(string symbol)
    {
        // Places a feature symbol on a random cell that is not on a locked reel, not locked itself
        // and not already winning, and flags it as a scatter win. Cells are encoded as reel ×
        // numberOfRows + row: with 3 rows, reel 2 row 1 is 7, and 7 / 3 and 7 % 3 recover it.
        // Returns false when no cell qualifies, otherwise true.
        RandomSet rs = new RandomSet();

        for (int i = 0; i < numberOfReels; i++)
            if (!reelsLocked[i])
                for (int j = 0; j < numberOfRows; j++)
                    if (!slotWinningSymbols[i, j] && !symbolsLocked[i, j])
                        rs.add(i * numberOfRows + j, 1);

        if (rs.count() <= 0)
            return false;

        int roll = rs.roll(false);
        int reel = roll / numberOfRows;
        int row = roll % numberOfRows;

        SetSymbol(reel, row, symbol);
        bool confirm = scatterWinningSymbols[reel, row] = slotWinningSymbols[reel, row] = true;
        return confirm;
    }

    public virtual void AddJackpotSymbols(int count, bool isWin, decimal winFactor, bool jHit = false, decimal jPayout = 0)
    {
        // Places count jackpot symbols on rolled reels; for a non-win, rows already holding
        // winning symbols are excluded so the drawn wins survive. For a win the jackpot cells are
        // flagged, Tally reruns on the changed grid, and jackpotCreditValue becomes winFactor
        // times the spin cost, or jPayout when jHit is set.
        this.jackpotHit = jHit;

        RandomSet reels = new RandomSet();
        reels.addIntRange(0, numberOfReels - 1);

        RandomSet rows = new RandomSet();
        rows.addIntRange(0, numberOfRows - 1);

        while (count > 0)
        {
            int reel = reels.roll(false);
            rows.reset();

            if (!isWin)
                for (int i = 0; i < numberOfRows; i++)
                    if (slotWinningSymbols[reel,i])
                        rows.use(i);

            if (rows.count() > 0)
            {
                int row = rows.roll(false);
                SetSymbol(reel, row, SYMBOL_JACKPOT);
                if (isWin)
                    scatterWinningSymbols[reel, row] = slotWinningSymbols[reel, row] = true;
            }
            

            count--;
        }

        if (isWin)
        {
            // Tally leaves jackpotCreditValue alone and does not clear the win flags set above,
            // but it resets creditWinningsMult to 1.
            Tally();
            jackpotCreditValue = winFactor * spinBetLevel * betBaseMult;
            if (jackpotHit)
                jackpotCreditValue = jPayout;
        }

        //excited reels
        for (int i = 0; i < numberOfReels; i++)
        {
            // Jackpot cells are marked excited reel by reel from the left, stopping at the first
            // reel with none; the last reel gets the anticipation effect only when every earlier
            // reel holds a jackpot symbol.
            if (i == numberOfReels - 1)
                reelSpinEffects[i] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;

            bool any = false;
            for (int j = 0; j < numberOfRows; j++)
            {
                if (slotResults[i, j] == SYMBOL_JACKPOT)
                    any = excitedSymbols[i, j] = true;
            }

            if (!any)
                break;
        }
    }

    
    /// <summary>
    /// Set by each AddJackpotSymbols call and read by SetBigWin.
    /// </summary>
    public bool jackpotHit;

    public virtual void RetryFreespins()
    {
        // Allows one replay per feature; the counter is cleared by a new trigger in ActuateResults
        // and by PrepMachine on any non-freespin spin. The replay queues startingFreespinCount
        // spins at the current bet level and zeroes the freespin total and
        // Game.DubZilch.last_awarded_amount.
        if (freespinRetryCount > 0)
            return;

        freespinRetryCount++;
        totalFreespinPayout = 0;
        Game.DubZilch.last_awarded_amount = 0;

        InsertToken(SpinType.FREESPIN, spinBetLevel, startingFreespinCount);
    }

    public virtual void DeductFreeSpinPayout()
    {
        // Removes the freespin total through PlayerScore, while RestoreFreeSpinPayout adds it back
        // through App.Player with the source label "Not Tracked".
        PlayerScore.Instance.RemoveCredits(totalFreespinPayout);
    }

    public virtual void RestoreFreeSpinPayout()
    {
        App.Player.AddCredits(totalFreespinPayout, "Not Tracked");
    }

    public virtual string GetSymbol(int reel, int row)
    {
        // Rows inside the window read the grid; rows outside read the strip relative to the reel's
        // stop, wrapping both ways: stop 0 and row -1 on a 30-symbol strip give index 29.
        if (row >= 0 && row < numberOfRows)
        {
            return slotResults[reel, row];
        }

        string[] currentReel = reelsData[reel + currentReelData * numberOfReels];
        row += stops[reel];
        
        while (row < 0)
            row += currentReel.Length;

        return currentReel[row % currentReel.Length];
    }

    public virtual int GetBigWinNumber()
    {
        // Payout divided by spin cost picks the tier: cost 20 and payout 200 give 10, which meets
        // the medium factor 8 but not the large 12, so 2.
        decimal mult = finalCreditPayout / (spinBetLevel * betBaseMult);
        if (mult >= bigWinLargeFactor)
            return 3;
        if (mult >= bigWinMediumFactor)
            return 2;
        if (mult >= bigWinSmallFactor)
            return 1;

        return 0;        
    }

    public virtual decimal calcMinigameWinnings(decimal win, bool trunc = false)
    {
		// Value per unit of win is minigameHitrate × minigameRTP × bet × lines, or
		// Economy.independentMinigameValue unless the engine is in MINIGAME_PAYOUT_FROM_HITS.
		// Results under 10 are floored to one decimal, so 7.86 becomes 7.8; larger ones keep two
		// leading digits.
		decimal val = minigameHitrate * minigameRTP * spinBetLevel * scatterPayoutMult;
		if (!SlotsEngine.Instance.HasState(SlotsEngine.State.MINIGAME_PAYOUT_FROM_HITS))
			val = Economy.independentMinigameValue;
			
		decimal w = win * val;
		if (w < 10)
            return Math.Floor(w * 10.0M) / 10.0M;
        
        // Scales down to two leading digits and rounds up with probability equal to the dropped
        // fraction unless trunc: 1234.5 becomes 12.345 with mult 100, then 1300 with chance 0.345,
        // else 1200.
        decimal mult = 1;
        while (w >= 100.0M)
        {
            w /= 10.0M;
            mult *= 10.0M;
        }
        
        decimal decSec = w - Math.Floor(w);
        
        if (!trunc && (decimal)rand.NextDouble() < decSec)
            w += 1.0M;
        
        return Math.Floor(w) * mult;
	}

    //main bits of special feature processing
    protected virtual void hitFreespin()
    {
		// Records a hit at age 0.
		freespinHistory.Add(0);
    }
    
    protected virtual bool isLowFreespin()
    {
        // Low means the fresh period is over and no hit remains in the window; high means more
        // than two recent hits.
        return historyFresh <= 0 && freespinHistory.Count < 1;
    }
    
    protected virtual bool isHighFreespin()
    {
        return freespinHistory.Count > 2;
    }
    
    protected virtual void hitMinigame()
    {
		minigameHistory.Add(0);
    }
    
    protected virtual bool isLowMinigame()
    {
        return historyFresh <= 0 && minigameHistory.Count < 1;
    }
    
    protected virtual bool isHighMinigame()
    {
        return minigameHistory.Count > 2;
    }
    
    protected virtual void advanceHistories()
    {
		// Ages every recorded hit by one spin and drops those reaching hitrate × 1.5, the hitrate
		// values serving as spin counts; in FTUX the window is 30 spins. With a hitrate of 100, a
		// hit expires after 150 spins.
		if (historyFresh > 0)
			historyFresh--;
			
		decimal freespinSpins = freespinHitrate * 1.5M;
        decimal minigameSpins = minigameHitrate * 1.5M;

        if (SlotsRNGGod.isInFTUX)
        {
            decimal def = 30;

            minigameSpins = def;
            freespinSpins = def;
        }
        
        for (int f = freespinHistory.Count - 1; f >= 0; f--)
        {
			freespinHistory[f]++;
            if (freespinHistory[f] >= freespinSpins)
                freespinHistory.RemoveAt(f);
        }
        
        for (int m = minigameHistory.Count - 1; m >= 0; m--)
        {
            minigameHistory[m]++;
            if (minigameHistory[m] >= minigameSpins)
                minigameHistory.RemoveAt(m);
        }
	}
        
    protected virtual void hitrateAdd(bool didhit)
    {
        // Records one outcome only when all lines are played, ageing existing entries first so
        // they expire at hitrateWindow and the lists cover the last 35 recorded spins.
        if (this.spinLineLevel < numberOfLines)
            return;

        for (int i = hitrateHits.Count-1; i >= 0; i--)
        {
            int t = hitrateHits[i]+1;
            hitrateHits[i] = t;
            if (t >= hitrateWindow)
                hitrateHits.RemoveAt(i);
        }
        for (int i = hitrateMisses.Count-1; i >= 0; i--)
        {
            int t = hitrateMisses[i]+1;
            hitrateMisses[i] = t;
            if (t >= hitrateWindow)
                hitrateMisses.RemoveAt(i);
        }
        
        if (didhit)
            hitrateHits.Add(0);
        else
            hitrateMisses.Add(0);
    }

    protected virtual SpinControl hitrateNext()
    {
        // Steers only with all lines played and at least hitrateFresh records: with hitrateAvg
        // 0.3, a recent rate above 0.36 asks for a miss and one below 0.255 for a hit.
        if (this.spinLineLevel < numberOfLines)
            return SpinControl.NATURAL;
        
        int records = hitrateHits.Count + hitrateMisses.Count;
        if (records < hitrateFresh)
            return SpinControl.NATURAL;
        
        decimal hitRate = (decimal)hitrateHits.Count / (decimal)records;
        if (hitRate > hitrateAvg * hitrateHighLimit)
            return SpinControl.DESIRE_MISS;
        else if (hitRate < hitrateAvg * hitrateLowLimit)
            return SpinControl.DESIRE_HIT;
        
        return SpinControl.NATURAL;
    }

    //control checks and rating setup
    protected virtual SpinControl checkEarlySessionControl()
    {
        // Each call in the early session uses one count. Control applies only when credits are
        // below the bet-0 price: with that price 20, credits 5 and current price 40, a payout from
        // 15 up to Max(80, 2000) = 2000 is sought with 1000 retries.
        if (SlotsRNGGod.earlySessionSpins <= 0)
            return SpinControl.NATURAL;
		
		SlotsRNGGod.earlySessionSpins--;
		decimal balDiff = this.PlayPriceForBetLevel(Economy.getBet(0)) - App.Player.credits;
		if (balDiff <= 0)
			return SpinControl.NATURAL;
		
		rngTargetRangeLow = balDiff;
		rngTargetRangeHigh = Math.Max(currentPlayPrice * 2, this.PlayPriceForBetLevel(Economy.getBet(0)) * 100);
		rngRetriesLeft = 1000;

        return SpinControl.TARGET_RANGE;
	}
    
    protected virtual SpinControl runFTUX()
    {
		// Active in FTUX or its dropoff and switched off once credits reach twice
		// Economy.initialCredits; each active call also uses one of extraFTUXSpins.
		if (!SlotsRNGGod.isInFTUX && !SlotsRNGGod.isInFTUXDropoff)
            return SpinControl.NATURAL;

		if (SlotsRNGGod.extraFTUXSpins > 0)
			SlotsRNGGod.extraFTUXSpins--;
		if (App.Player.credits >= Economy.initialCredits * 2)
			return SpinControl.NATURAL;

        // In FTUX a player who cannot afford the current price gets a target of the bet-0 price
        // times mult, where mult is 3 when the current price is no more than that price, 2 when it
        // is no more than the bet-2 price, otherwise 1, with 3000 × mult retries.
        if (SlotsRNGGod.isInFTUX && App.Player.credits < this.currentPlayPrice) //make sure players get through start of FTUX since you are forcing biggest bet during this time
        {
            int mult = 1;
            if (currentPlayPrice <= this.PlayPriceForBetLevel(Economy.getBet(0)))
                mult = 3;
            else if (currentPlayPrice <= this.PlayPriceForBetLevel(Economy.getBet(2)))
                mult = 2;

            this.rngTargetRangeLow = this.PlayPriceForBetLevel(Economy.getBet(0)) * mult;
            this.rngTargetRangeHigh = currentPlayPrice * 1000;
            this.rngRetriesLeft = 3000 * mult;
			
            return SpinControl.TARGET_RANGE;
        }
        
        decimal controlPercent = 100;
        SpinControl ret = SpinControl.DESIRE_HIT;
		if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.WheelOfPhoenix) 
		{
			ret = SpinControl.NATURAL;
		}
		
        // Below level 7 ret is returned outright; otherwise a roll from 1 to 100 must be at most
        // 70 for levels 7-8, 40 for 9-10, 20 for 11-12, and 100 at 13 or more, because
        // controlPercent stays at 100 above 12.
        if (App.Player.level < 7)
            return ret;

        if (App.Player.level <= 12)
            controlPercent = 20;
        if (App.Player.level <= 10)
            controlPercent = 40;
        if (App.Player.level <= 8)
            controlPercent = 70;

        if (RandomSet.singleInRange(1, 100) <= controlPercent)
            return ret;
        return SpinControl.NATURAL;
    }
    
    protected virtual SpinControl runRNGBoost()
    {
		// Each call while fifthBoostedSpins remain also boosts by chance when singleInRange(0, 4)
		// returns 0; boostedSpins is used before lucky spins, and a chance boost alone uses
		// neither.
		bool fiftyCents = false;
		if (SlotsRNGGod.fifthBoostedSpins > 0)
		{
			SlotsRNGGod.fifthBoostedSpins--;
			fiftyCents = RandomSet.singleInRange(0,4) == 0;
		}
		
        if (SlotsRNGGod.boostedSpins <= 0 && !SlotsRNGGod.hasLuckySpins() && !fiftyCents)
            return SpinControl.NATURAL; //go on about life as normal

        if (SlotsRNGGod.boostedSpins > 0)
            SlotsRNGGod.boostedSpins--;
        else if (SlotsRNGGod.hasLuckySpins())
            SlotsRNGGod.deductLuckySpin();
		
        // A player who cannot afford the current price gets a target from the bet-0 price up to
        // 1000 times the current price; otherwise a hit is just preferred.
        if (App.Player.credits < this.currentPlayPrice)
        {
            this.rngTargetRangeLow = this.PlayPriceForBetLevel(Economy.getBet(0));
            this.rngTargetRangeHigh = currentPlayPrice * 1000;
            this.rngRetriesLeft = 1000;
            return SpinControl.TARGET_RANGE;
        }
        return SpinControl.DESIRE_HIT;
    }

    protected virtual SpinControl runBigWin()
    {
        // Counts down engagementBigWinSpins and fires on the call that brings it to 0: with 3
        // left, the third call clears the flag and asks for at least bigWinSmallFactor times the
        // current price.
        if (!SlotsRNGGod.engagementBigWin)
            return SpinControl.NATURAL;

        if (--SlotsRNGGod.engagementBigWinSpins > 0)
            return SpinControl.NATURAL;
        
        SlotsRNGGod.engagementBigWin = false;
        
        rngTargetRangeLow = currentPlayPrice * bigWinSmallFactor;
        rngTargetRangeHigh = rngTargetRangeLow * 1000;
        rngRetriesLeft = 1000;

        return SpinControl.TARGET_RANGE;
    }

    protected virtual SpinControl runDebugOverrides()
    {
        // Debug switch that targets a payout of at least the big-win factor times the price on
        // every controlled spin.
        if (!SlotsEngine.Instance.debugGetBigWins)
            return SpinControl.NATURAL;

        rngTargetRangeLow = currentPlayPrice * bigWinSmallFactor;
        rngTargetRangeHigh = rngTargetRangeLow * 100000;
        rngRetriesLeft = 1000;

        return SpinControl.TARGET_RANGE;
    }

    protected virtual SpinControl runFreespinFtuxControl()
    {
        // Runs in FTUX, after a used retry whose "got_retry_bonus" preference is still unset, or
        // while engagement10XFreespin is set; && binds tighter than || inside the negated group.
        if (!SlotsRNGGod.isInFTUX
			&& !(freespinRetryCount > 0 && PlayerPrefs.GetInt("got_retry_bonus", 0) == 0
			|| SlotsRNGGod.engagement10XFreespin)) 
        {
            return SpinControl.NATURAL; //go on about life as normal
        }


        // Aims for free spins to return 10 times the price in total: with price 20, total so far
        // 50 and 4 of 10 spins still queued, 0.4 is below 150 / 200 = 0.75, so each draw targets
        // at least (0.75 - 0.4) × 150 = 52.5. proportionSpent is the fraction still queued, and
        // when it reaches 0 the engagement flag is cleared.
        decimal freespinTotalTarget = Math.Max(1, this.currentPlayPrice) * 10;
        decimal creditsForFreespin = (freespinTotalTarget - this.totalFreespinPayout);
        decimal totalForFreespins = this.startingFreespinCount == 0 ? 10 : (decimal)this.startingFreespinCount; //dont want a divide by 0
        decimal proportionSpent = (decimal)GetTokenCount(SpinType.FREESPIN) / totalForFreespins;
        decimal proportionEarned = creditsForFreespin / freespinTotalTarget;
		if (proportionSpent == 0)
			SlotsRNGGod.engagement10XFreespin = false;
        if (proportionSpent < proportionEarned) //only when players havent made enough to continue with base bet mult
        {
            this.rngTargetRangeLow = (proportionEarned - proportionSpent) * creditsForFreespin;
            this.rngTargetRangeHigh = currentPlayPrice * 1000;
            this.rngRetriesLeft = 1000;
            return SpinControl.TARGET_RANGE;
        }

        return SpinControl.NATURAL;
    }

    protected virtual SpinControl runAdBoosts()
    {
        // One-shot: consumes the ad flag and marks the video as applied.
        if (AdsWrapper.ReadyToGuaranteeAWin)
        {
            AdsWrapper.ReadyToGuaranteeAWin = false;
            AdsWrapper.FTUXWatchingVideoApplied = true;

            return SpinControl.GUARANTEE_HIT;
        }

        return SpinControl.NATURAL;
    }

	public virtual void ResetSampling()
	{
		// Clears the counters PrintSampling reports; sampleStatSpend and sampleStatResult are left
		// as they are.
		sampleSpend = 0;
		//base
		
		sampleMG_Spins = 0;
		sampleMG_Hits = 0;
		sampleMG_Win = 0;
		sampleMG_PriTrigs = 0;
		sampleMG_SecTrigs = 0;
		sampleMG_SecWin = 0;
		//regular respin
		
		sampleMG_Respins = 0;
		sampleMG_RespinHits = 0;
		sampleMG_RespinWin = 0;
		sampleMG_RespinPriTrigs = 0;
		sampleMG_RespinSecTrigs = 0;
		sampleMG_RespinSecWin = 0;
		//free spin
		
		sampleFG_Spins = 0;
		sampleFG_Hits = 0;
		sampleFG_Win = 0;
		sampleFG_PriTrigs = 0;
		sampleFG_SecTrigs = 0;
		sampleFG_SecWin = 0;
		//free respin
		
		sampleFG_Respins = 0;
		sampleFG_RespinHits = 0;
		sampleFG_RespinWin = 0;
		sampleFG_RespinPriTrigs = 0;
		sampleFG_RespinSecTrigs = 0;
		sampleFG_RespinSecWin = 0;
		
		sampleStatSpendCount = 0;
		for (int i = 0; i < sampleStatCounts.Length; i++)
			sampleStatCounts[i] = 0;
		
		sampleSymbolCount.Clear();
		sample5RowCount = 0;

	}

	/// <summary>
	/// Math.Max(bot, 1) in these helpers avoids dividing by zero and treats any denominator below 1
	/// as 1, so perc(3, 0) gives "300%".
	/// </summary>
	public string outof(decimal top,decimal bot)
	{
		return perc(top,bot) + " (" + top + " / " + bot + ")";
	}
	
	public string perc(decimal top,decimal bot)
	{
		return Math.Round(100 * top / Math.Max(bot,1), 2).ToString() + "%";
	}
	
	public string div(decimal top,decimal bot,int places = 2)
	{
		return Math.Round(top / Math.Max(bot,1), places).ToString();
	}

	public virtual void PrintSampling()
	{
		// Writes three warnings: return by source as a share of sampleSpend with hit and trigger
		// rates, each payout-ratio slot's count per paid spin, and per-symbol counts and full-line
		// wins per paid spin.
		int sampleCount = sampleMG_Spins + sampleMG_Respins + sampleFG_Spins + sampleFG_Respins;
		decimal returned = sampleMG_Win + sampleMG_RespinWin + sampleMG_SecWin + sampleMG_RespinSecWin + sampleFG_Win + sampleFG_RespinWin + sampleFG_SecWin + sampleFG_RespinSecWin;
		string toLog = "^v^v^v  Sampled " + sampleCount + " Spins in " + type + " v^v^v^\n";
		toLog += "    machine RTP  --  " + perc(returned,sampleSpend) + "\n";
		toLog += "        MG             :  " + perc(sampleMG_Win,sampleSpend) + "\n";
		if (sampleMG_SecWin > 0)
			toLog += "        MG feature     :  " + perc(sampleMG_SecWin,sampleSpend) + "\n";
		if (sampleMG_RespinWin > 0)
			toLog += "        respin         :  " + perc(sampleMG_RespinWin,sampleSpend) + "\n";
		if (sampleMG_RespinSecWin > 0)
			toLog += "        respin feature :  " + perc(sampleMG_RespinSecWin,sampleSpend) + "\n";
		if (sampleFG_Win > 0)
			toLog += "        FG             :  " + perc(sampleFG_Win,sampleSpend) + "\n";
		if (sampleFG_SecWin > 0)
			toLog += "        FG feature     :  " + perc(sampleFG_SecWin,sampleSpend) + "\n";
		if (sampleFG_RespinWin > 0)
			toLog += "        FG respin      :  " + perc(sampleFG_RespinWin,sampleSpend) + "\n";
		if (sampleFG_RespinSecWin > 0)
			toLog += "        FG respin feat :  " + perc(sampleFG_RespinSecWin,sampleSpend) + "\n";

		toLog += "\n";
		toLog += "    Main Game\n";
		if (sampleMG_Hits > 0)
			toLog += "        hitrate        :  " + perc(sampleMG_Hits,sampleMG_Spins) + ", every " + div(sampleMG_Spins,sampleMG_Hits) + "\n";
		if (sampleMG_PriTrigs > 0)
			toLog += "        FG trig rate   :  every " + div(sampleMG_Spins,sampleMG_PriTrigs) + "\n";
		if (sampleMG_SecTrigs > 0)
			toLog += "        feat trig rate :  every " + div(sampleMG_Spins,sampleMG_SecTrigs) + "\n";

		if (sampleMG_Respins > 0)
		{
			toLog += "        respin rate    :  " + perc(sampleMG_Respins,sampleMG_Respins + sampleMG_Spins) + " of MG spins are respins\n";
			if (sampleMG_RespinHits > 0)
				toLog += "        respin hitrate :  " + perc(sampleMG_RespinHits,sampleMG_Respins) + ", every " + div(sampleMG_Respins,sampleMG_RespinHits) + "\n";
			if (sampleMG_RespinPriTrigs > 0)
				toLog += "        respin FG trig rate:  every " + div(sampleMG_Respins,sampleMG_RespinPriTrigs) + "\n";
			if (sampleMG_RespinSecTrigs > 0)
				toLog += "        respin feature trig rate:  every" + div(sampleMG_Respins,sampleMG_RespinSecTrigs) + "\n";
		}

		if (sampleFG_Spins > 0)
		{
			toLog += "    Free Game\n";
			if (sampleFG_Hits > 0)
				toLog += "        hitrate        :  " + perc(sampleFG_Hits,sampleFG_Spins) + ", every " + div(sampleFG_Spins,sampleFG_Hits) + "\n";
			if (sampleFG_PriTrigs > 0)
				toLog += "        FG retrig rate :  every " + div(sampleFG_Spins,sampleFG_PriTrigs) + "\n";
			if (sampleFG_SecTrigs > 0)
				toLog += "        feat trig rate :  every " + div(sampleFG_Spins,sampleFG_SecTrigs) + "\n";
	
			if (sampleFG_Respins > 0)
			{
				toLog += "        respin rate    :  " + perc(sampleFG_Respins,sampleFG_Respins + sampleFG_Spins) + " of FG spins are respins\n";
				if (sampleFG_RespinHits > 0)
					toLog += "        respin hitrate :  " + perc(sampleFG_RespinHits,sampleFG_Respins) + ", every " + div(sampleFG_Respins,sampleFG_RespinHits) + "\n";
				if (sampleFG_RespinPriTrigs > 0)
					toLog += "        respin FG trig rate:  every " + div(sampleFG_Respins,sampleFG_RespinPriTrigs) + "\n";
				if (sampleFG_RespinSecTrigs > 0)
					toLog += "        respin feature trig rate:  every" + div(sampleFG_Respins,sampleFG_RespinSecTrigs) + "\n";
			}
		}

		Debug.LogWarning(toLog);

		// Final Report
		toLog = "-=-=-=-  Stats  for " + sampleStatSpendCount + " spends (SpinType.NORMAL paid for)  " + type + "\n";
		for (int i = 0; i < sampleStatThresholds.Length; i++)
			toLog += div(sampleStatCounts[i],sampleStatSpendCount,4) + "\n";
		Debug.LogWarning(toLog);

		// Symbol Stats
		toLog = "*#*#*#*  Symbol Counts  for " + sampleStatSpendCount + " spends (SpinType.NORMAL paid for)  " + type + "\n";
		foreach (string key in sampleSymbolCount.Keys)
			toLog += "'" + key + "' - " + div(sampleSymbolCount[key],sampleStatSpendCount,2) + " per spin\n";
		toLog += "5 in a row rate - " + div(sample5RowCount,sampleStatSpendCount,2) + " per spin\n";
		Debug.LogWarning(toLog);
	}

	public virtual decimal RunOpponentTournamentSpin()
	{
		// Simulates an opponent spin on reel set 0 into opponentResults and returns its payout
		// without touching the player's grid, counters or payout fields: the locals
		// numScatterSymbols and finalCreditPayout shadow the fields of the same names.
		int reelNumber = 0;
        int numScatterSymbols = 0;
		decimal finalCreditPayout = 0;

        for (int r = 0; r < numberOfReels; r++)
        {
            string[] currentReel = reelsData[r + reelNumber * numberOfReels];
			int randomStop = RandomSet.singleInRange(0, currentReel.Length - 1);

			for (int row = 0; row < numberOfRows; row++)
			{
                // Scatters are counted before feature symbols are swapped for random line symbols,
                // as WipeBonusSymbols does for the player's tournament spin.
                opponentResults[r, row] = currentReel[(row + randomStop) % currentReel.Length];
                
                if (opponentResults[r, row] == SYMBOL_SCATTER)
                    numScatterSymbols++;
                if (opponentResults[r, row] == SYMBOL_FREESPIN || opponentResults[r, row] == SYMBOL_MINIGAME)
                    opponentResults[r, row] = RandomLineSymbol();
            }
		}
        
        // Scores the lines played on the player's current token with GetLineValue's rules but
        // marks no winning cells, then adds the scatter pay.
        for (int l = 0; l < spinLineLevel; l++)
        {
            decimal lineValue = 0;
            int[] line = lineStrings[l];
            string currentSymbol = opponentResults[0, line[0]];

            if (!IsLineSymbol(currentSymbol) && !IsWild(currentSymbol))
                continue;

            int length = 1;
            int wildCount = 0;
            if (IsWild(currentSymbol))
            {
                currentSymbol = SYMBOL_WILD;
                wildCount++;
            }

            for (; length < numberOfReels; length++)
            {
                string nextSymbol = opponentResults[length, line[length]];
                if (!IsLineSymbol(nextSymbol)
                    && !IsWild(nextSymbol))
                    {
                        break;
                    }

                if (IsWild(nextSymbol))
                {
                    wildCount++;
                }
                else if (nextSymbol == currentSymbol
                    || IsWild(currentSymbol))
                    {
                        currentSymbol = nextSymbol;
                        //continue
                    }
                else if (symbolFamilies[nextSymbol] == symbolFamilies[currentSymbol])
                {
                    currentSymbol = symbolFamilies[currentSymbol];
                }
                else
                {
                    break;
                }
            }
            
            if (length > 1)
            {
                string family = currentSymbol;
                for (int i = 0; i < wildCount; i++)
                    family += SYMBOL_WILD;

                if (!payoutData.ContainsKey(family))
                    family = currentSymbol;

                lineValue = payoutData[family][length - 2] * spinBetLevel;
            }

            finalCreditPayout += lineValue;

        }

        //scatter
        if (numScatterSymbols >= 2)
            finalCreditPayout += payoutData[SYMBOL_SCATTER][numScatterSymbols - 2] * spinBetLevel * scatterPayoutMult;
		
		return finalCreditPayout;
	}
}
