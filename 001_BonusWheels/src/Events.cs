/*
 * Holds the fixed text names that analytics and reward code pass around, so every caller uses the
 * same spelling for the same event. Values declared const are written into each call site when
 * compiled and can be used as switch case labels. The static string fields are ordinary writable
 * fields, set when the class is first used, and any code can reassign them at run time. No member
 * reads another, so there is no required call order or shared state beyond those fields. The one
 * method builds a name by joining a prefix to its argument. Values use several spelling styles,
 * and a receiver that compares exact strings treats each spelling as a separate name.
 */
using System;

/// <summary>
/// The class is not marked static, so it can be instantiated, but every member is reached through
/// the type name and an instance carries no data.
/// </summary>
public class Events
{
	// Clubs events
	public const string AVERAGE_CLUB_RANK = "Average Club Rank";
	/// <summary>
	/// These club metric names are constants, so a changed value reaches a call site only after
	/// that code is recompiled.
	/// </summary>
	public const string AVERAGE_MVP_RANK = "Average MVP Rank";
	public const string AVERAGE_WALL_POSTS_RECEIVED_PER_DAY = "Average Wall Posts Received Per Day";
	public const string AVERAGE_WALL_POSTS_MADE_PER_DAY = "Average Wall Posts Made Per Day";
	public const string VIP_POINTS_COLLECTED = "Vip Points Collected";
	public const string CLUB_WALL_POSTS_MADE_TOTAL = "Total Club Wall Posts Made";

	//Tournament events
	public const string TOURNAMENT_JACKPOT = "Tournament Jackpot";

	/// <summary>
	/// PLAY_PORTRAIT and PLAY_LANDSCAPE are writable static fields, unlike the constants around
	/// them, so a value assigned anywhere at run time replaces the name for every later reader.
	/// </summary>
	public static string PLAY_PORTRAIT = "Play Portrait";
	public static string PLAY_LANDSCAPE = "Play Landscape";

	// Name values
	
	public const string MACHINE_MANUAL_DLOAD = "Machine Manually Downloaded";
	public const string DEEPLINK_PARSED = "Deeplink Parsed";
	/// <summary>
	/// This value is lowercase with an underscore, unlike its spaced title-case neighbours, so a
	/// receiver matching exact text must use this form.
	/// </summary>
	public const string USER_RETARGETTED="user_retargetted";

	public static string LOCATION_PURCHASE_COUNT = "Location Purchase Count";
	public static string LOCATION_PURCHASE_CASH_SPENT = "Location Purchase Cash Spent";

	// Session
	public static string APP_OPENED = "App Opened";
	/// <summary>
	/// The session start and end names are constants and can be used directly as switch case
	/// labels, which the static APP_OPENED field above cannot.
	/// </summary>
	public const string SESSION_START = "Start Session";
	public const string SESSION_ENDS = "End Session";	
	public const string GAME_SESSION_COMPLETE = "Slot Game Session Complete";	
	public const string BIG_WIN_ANIM_1 = "Big Win Anim 1";	
	public const string BIG_WIN_ANIM_2 = "Big Win Anim 2";	
	public const string BIG_WIN_ANIM_3 = "Big Win Anim 3";	
	public const string SPIN_COMPLETE = "Spin Complete";	
	public const string BIG_WIN_STAR = "Big Win Star";
	/// <summary>
	/// The value ends in a space, and that space is part of the name. Joining "Notification Opened
	/// " with "X" gives "Notification Opened X", and an exact-match comparison must include the
	/// trailing space.
	/// </summary>
	public const string NOTIFICATION_OPEN = "Notification Opened ";
	/// <summary>
	/// The trailing space belongs to the value in the same way, so "Promo Opened" without it is a
	/// different string.
	/// </summary>
	public const string PROMO_OPEN = "Promo Opened ";

	//FTUX
	public static string LOGIN = "Login";
	public static string SIGN_UP_FTUX = "Sign Up";
	public static string BUCKET = "Bucket";
	public static string PROCESSOR_TYPE = "Processor Type";
	public static string PROCESSOR_COUNT = "Processor Count";
	public static string SYSTEM_MEMORY_SIZE = "System Memory Size";
	public static string GRAPHICS_MEMORY_SIZE = "Graphics Memory Size";
	public static string GRAPHICS_DEVICE_NAME = "Graphics Device Name";
	public static string GRAPHICS_DEVICE_VENDOR = "Graphics Device Vendor";
	public static string GAME_INITIATED_FTUX = "Game Initiated";
	public static string CLUB_ROLLOVER = "Club Rollover";

	// Name values
	public static string PROFILE_WALLPOST = "Wall Post";
	public static string PROFILE_DONATION = "Donation Complete";
	public static string FAST_FORTUNE_OPP = "Fast Fortune Opportunity";
	public static string FAST_FORTUNE_START = "Fast Fortune Start";
	public static string FAST_FORTUNE_END = "Fast Fortune End";
	public static string DOUBLE_UP_RESULT = "Double Up Result";

	//store
	public static string STORE_OPEN_STORE_FTUX = "First open store";
	public static string STORE_PACKAGE_BOUGHT_FTUX = "First package";
	public static string TRANSACTION = "Transaction";

	//gameplay
	public static string MAX_BET = "Max Bet";
	public static string MAX_BET_HIT = "Max Bet Hit";

	//uxcore
	public const string FREE_CREDITS = "Free Credits";


	public static string HAND_SPEND = "Hand Spend";
	/// <summary>
	/// The declaration spans two lines but is a single field whose value is "Hand Win".
	/// </summary>
	public static string HAND_WIN
	= "Hand Win";

	//earns
	public static string LEVELUP_CREDITS = "Levelup Credits";
	public static string PURCHASE_CREDITS = "Purchase Credits";
	public static string PERIODIC_CREDITS = "Periodic Credits";
	public static string MEGABONUS_CREDITS = "Megabonus Credits";

	//Sogamo
	public static string LEVEL_UP = "Level Up";
	public static string BOGO = "Bogo";
	public static string BONUS = "Bonus";
	public static string DISCOUNT = "Discount";
	public static string FIRST_TIME_BUYER = "First Time Buyer";
	public static string BRIBES_CREDITS = "Bribe credit";

	//FTUX
	public static string MAX_BET_FTUX = "Max Bet";
	public static string CHANGE_BET_FTUX = "+/ Button Clicked";

	//playrefs
	public static string CURRENT_LEVEL = "Current Level";
	/// <summary>
	/// The FTUX and regular variants have distinct values, such as "FTUX Out of Credits" and "Out
	/// of Credits", so a receiver can tell a first-time occurrence from a later one by text alone.
	/// </summary>
	public static string OUT_OF_CREDITS_FTUX = "FTUX Out of Credits";
	public static string OUT_OF_CREDITS = "Out of Credits";
	public static string PURCHASE_INTENT_FTUX = "FTUX Purchase Intent";
	public static string PURCHASE_INTENT = "Purchase Intent";
	public static string PURCHASE_SUCCESSFUL_FTUX = "FTUX Real Purchase";
	public static string REAL_PURCHASE = "Real Purchase";
	public static string MOST_RECENT_PURCHASE = "Most Recent Purchase";
	public static string LIFETIME_REVENUE = "Lifetime Revenue";
	public static string APPLICATION_VERSION = "Application Version";

	// Name values
	public static string USE_CONSUMABLE = "Use Consumable";
	public static string CURRENT_CREDITS = "Current Credits";
	public static string BET_TIP_1 = "Showing bet tip 1";
	public static string BET_TIP_2 = "Showing bet tip 2";
	/// <summary>
	/// The four numbered bribe names are separate fixed fields, and nothing here builds them from
	/// an index the way Bet builds a bet name.
	/// </summary>
	public static string BRIBES_BRIBE_1 = "Bribes Bribe 1";
	public static string BRIBES_BRIBE_2 = "Bribes Bribe 2";
	public static string BRIBES_BRIBE_3 = "Bribes Bribe 3";
	public static string BRIBES_BRIBE_4 = "Bribes Bribe 4";

	// Sogamo values
	public static string SOGAMO_LEVELUP = "levelUp";
	public static string SOGAMO_PURCHASE = "payment";
	public static string SOGAMO_SESSION = "session";
	public static string SOGAMO_PLAYER_ACTION = "playerAction";
	public static string SOGAMO_TOPUP = "playerTopUp";

	//Adjust
	public static string SPENDS_COUNT = "spends_count_value";
	public static string SIGNUP = "signup";
	public static string SALE = "sale";
	public static string APP_LAUNCHED = "app_launched";
	public static string FTUX_COMPLETED = "ftux_completed";
	public static string CREDITS_VALUE = "credits_value";
	public static string REPEAT_PURCHASER = "repeat_purchaser";
	/// <summary>
	/// Each purchase name is its own fixed field, and no member maps an amount to one of them, so a
	/// caller choosing among these does its own selection.
	/// </summary>
	public static string PURCHASE_199 = "purchase_199";
	public static string PURCHASE_299 = "purchase_299";
	public static string PURCHASE_499 = "purchase_499";
	public static string PURCHASE_599 = "purchase_599";
	public static string PURCHASE_999 = "purchase_999";
	public static string PURCHASE_1499 = "purchase_1499";
	public static string PURCHASE_1999 = "purchase_1999";
	public static string PURCHASE_2499 = "purchase_2499";
	public static string PURCHASE_2999 = "purchase_2999";
	public static string PURCHASE_3499 = "purchase_3499";
	public static string PURCHASE_4999 = "purchase_4999";
	public static string PURCHASE_6999 = "purchase_6999";
	public static string PURCHASE_9999 = "purchase_9999";
	public static string PURCHASE_14999 = "purchase_14999";
	public static string PURCHASE_19999 = "purchase_19999";
	/// <summary>
	/// The threshold names are separate fixed fields, and nothing in this class decides which one
	/// applies.
	/// </summary>
	public static string TOTAL_PURCHASE_THRESHOLD_50 = "total_purchase_threshold_50";
	public static string TOTAL_PURCHASE_THRESHOLD_100 = "total_purchase_threshold_100";
	public static string TOTAL_PURCHASE_THRESHOLD_500 = "total_purchase_threshold_500";
	public static string TOTAL_PURCHASE_THRESHOLD_1000 = "total_purchase_threshold_1000";
	/// <summary>
	/// The retention names are plain fixed values with no logic attached, so deciding when to send
	/// each one is left to the caller.
	/// </summary>
	public static string RETENTION_D1 = "retention_d1";
	public static string RETENTION_D2 = "retention_d2";
	public static string RETENTION_D3 = "retention_d3";
	public static string RETENTION_D7 = "retention_d7";

	//coupons
	public static string COUPONS_RECEIVE_COUPONS = "Coupon Received Coupons";

	//bribes
	public static string BRIBES_BRIBE_CHIPS = "Bribes Bribe Chips";

	//level rewards
	public static string LEVEL_GIFT = "Received Level Gift";

	// Name values
	public static string BET_TIP = "Showing bet tip";

	//store
	public static string STORE_PACK_SELECTED = "Pack clicked";
	public static string STORE_PURCHASE_SUCCESS = "Purchase successful";
	public static string STORE_PURCHASE_FAILED = "Purchase failed";

	//settings
	public static string NOTIFICATAION_ALL = "All notification changed";
	/// <summary>
	/// Several settings values are the same text as help values further down, for example "Bribes
	/// notification changed". A receiver comparing strings cannot tell which field produced such a
	/// name.
	/// </summary>
	public static string NOTIFICATAION_BRIBES = "Bribes notification changed";
	public static string NOTIFICATAION_SCRAPBOOKS = "Scrapbooks notification changed";
	public static string NOTIFICATAION_COUPONS = "Coupons notification changed";
	public static string NOTIFICATAION_BONUS_CREDITS = "Bonus credits notification changed";
	public static string NOTIFICATAION_HAPPY_HOUR = "Happy hour notification changed";
	public static string NOTIFICATAION_DAILY_REMINDER = "Daily reminder notification changed";
	public static string NOTIFICATAION_REBUYBONUS_REMINDER = "Rebuy bonus reminder notification changed";

	//help
	public static string HELP_MISSING_CREDITS = "Missing Credits";
	public static string HELP_CONTACT_US = "Contact us";
	/// <summary>
	/// "All notifications changed" differs from the settings value "All notification changed" by
	/// one letter, so the two compare as different names.
	/// </summary>
	public static string HELP_NOTIFICATION_ALL_CHANGED = "All notifications changed";
	public static string HELP_NOTIFICATION_BONUS_CREDITS_CHANGED = "Bonus credits notification changed";
	public static string HELP_NOTIFICATION_BRIBES_CHANGED = "Bribes notification changed";
	public static string HELP_NOTIFICATION_EGGS_CHANGED = "Eggs notification changed";
	public static string HELP_NOTIFICATION_COUPONS_CHANGED = "Coupons notification changed";
	public static string HELP_NOTIFICATION_HAPPY_HOUR_CHANGED = "Happy hour notification changed";
	public static string HELP_NOTIFICATION_SCRAPBOOKS_CHANGED = "Scrapbooks notification changed";

	//egg_coop
	public static string EGG_COOP_OPEN_COOP = "Egg Coop Open Coop";
	public static string EGG_COOP_HATCH_EGG = "Egg Coop Hatch Egg";
	public static string EGG_COOP_GET_MORE_EGGS = "Egg Coop Get More Eggs";
	public static string EGG_COOP_HELP_CLICK = "Egg Coop Help Click";
	public static string EGG_COOP_EXIT_COOP = "Egg Coop Exit Click";

	//player_card
	public static string PLAYER_CARD_OPEN = "Opened player card";
	public static string PLAYER_CARD_HELP = "Showed help pop up";
	public static string PLAYER_CARD_STORE = "Clicked player card in store";
	public static string PLAYER_CARD_POST_PURCHASE_1 = "Clicked player card post purchase 1";
	public static string PLAYER_CARD_POST_PURCHASE_2 = "Clicked player card post purchase 2";
	public static string PLAYER_CARD_POST_PURCHASE_3 = "Clicked player card post purchase 3";

	//bonuscollect
	public static string BONUS_COLLECT_OPEN = "Opened bonus collect";
	public static string BONUS_COLLECT_CLOSED = "Closed bonus collect";
	public static string BONUS_COLLECT_PACK = "Pack selected";

	//leaderboards
	public static string LEADERBOARDS_OPENED = "Opened leaderboards";
	public static string LEADERBOARDS_CLOSED = "Closed leaderboards";
	public static string HOURLY_LEADERBOARD_REWARD = "Hourly leaderboard reward";
	public static string DAILY_LEADERBOARD_REWARD = "Daily leaderboard reward";
	public static string WEEKLY_LEADERBOARD_REWARD = "Weekly leaderboard reward";

	//profile
	public static string PROFILE_OPENED = "Opened profiles";
	public static string PROFILE_CLOSED = "Closed profiles";

	//happy_hour
	public static string HAPPY_HOUR_OPENED = "Opened happy hour";
	public static string HAPPY_HOUR_CLOSED = "Closed happy hour";
	public static string HAPPY_HOUR_CURRENT = "Current happy hour";

	//help_menu
	public static string HELP_MENU_OPEN = "Help menu open";
	public static string HELP_MENU_CLOSED = "Help menu closed";

	//purchase
	public static string PURCHASE_KEYS = "Purchase Keys";
	public static string PURCHASE_EGGS = "Purchase Eggs";
	public static string PURCHASE_BUNDLE = "Purchase Bundle";
	public static string PURCHASE_CHANCES = "Purchase Chances";
	public static string PURCHASE_POWERUPS = "Purchase Powerups";
	public static string PURCHASE_POWERSPIN = "Purchase Powerspin";
	public static string PURCHASE_COUPON = "Purchase Coupon";
	public static string PURCHASE_COINS = "Purchase Coins";
	public static string EGG_CREDITS = "Egg Credits";
	public static string SCRAPBOOK_CREDITS_WIN = "Scrapbook Credits Win";
	public static string SCRAPBOOK_CREDITS_SELLBACK = "Scrapbook Credits Sellback";
	public static string LEVELUP_KEYS = "Levelup Keys";
	public static string KEY_WIN = "Key Win";
	public static string KEY_USED = "Key Used";

	//scrapbooks
	public static string SCRAPBOOKS_OPEN_SCRAPBOOKS = "Scrapbooks Open Scrapbooks";
	public static string SCRAPBOOKS_EXIT_SCRAPBOOKS = "Scrapbooks Exit Chests";
	public static string SCRAPBOOKS_MORE_KEYS = "Scrapbooks More Keys";
	public static string SCRAPBOOKS_MORE_CREDITS = "Scrapbooks More Credits";
	public static string SCRAPBOOKS_MORE_CHESTS = "Scrapbooks More Chests";
	public static string SCRAPBOOKS_PIECE_WON = "Scrapbooks Piece Won";
	public static string SCRAPBOOKS_COMPLETED = "Scrapbooks Completed";
	public static string SCRAPBOOKS_OUT_OF_KEYS = "Scrapbooks Out of Keys";
	public static string SCRAPBOOKS_OPEN_CHESTS = "Scrapbooks Open Chests";

	//store
	public static string STORE_OPENED = "Store Opened";
	public static string STORE_OPENED_CREDITS = "Store Opened More Credits";
	public static string STORE_OPENED_KEYS = "Store Opened More Keys";
	public static string STORE_OPENED_EGGS = "Store Opened More Eggs";
	public static string STORE_OPENED_BUY_MORE = "Store Opened Buy More";
	public static string STORE_CLOSED = "Store Closed";

	//level_up
	public static string XP_GAINED = "XP Gained";
	public static string LEVEL_TIP = "Showing level up tip";

	//gameplay
	public static string GAMEPLAY_DEAL = "Deal button clicked";
	public static string GAMEPLAY_DRAW = "Draw button clicked";
	public static string GAMEPLAY_LOSE = "Lose Hand";
	public static string GAMEPLAY_DOUBLE_BET = "Double bet button clicked";
	public static string GAMEPLAY_CHANGE_BET_BUTTON = "Change bet clicked";
	public static string GAMEPLAY_CHANGE_BET = "Bet amount changed";
	public static string GAMEPLAY_BET_ALL = "Bet all button clicked";
	public static string GAMEPLAY_QUIT = "Quit pop up open";
	public static string GAMEPLAY_QUIT_BUTTON_YES = "Yes quit button";
	public static string GAMEPLAY_QUIT_BUTTON_NO = "No quit button";
	public static string GAMEPLAY_EXIT_APP = "App closed";
	public static string GAMEPLAY_GET_KEY = "Received Free Key";
	public static string GAMEPLAY_RANK_UP = "Rank Up";
	public static string GAMEPLAY_SIDEBET = "Side bet changed";
	public static string GAMEPLAY_SIDEBET_SPENT = "Side bet spent";
	public static string GAMEPLAY_STAND = "Stand button press";
	public static string GAMEPLAY_DOUBLE_DOWN = "Double down button press";
	public static string GAMEPLAY_HIT = "Hit button press";
	public static string GAMEPLAY_SPLIT = "Split button press";
	public static string GAMEPLAY_WIN = "Win";
	public static string GAMEPLAY_PUSH = "Push";
	public static string GAMEPLAY_BLACKJACK = "BlackJack";
	public static string GAMEPLAY_BUST = "Bust";

	//menu
	public static string GAMEPLAY_DROPDOWN = "Dropdown";

	//coupons
	public static string COUPONS_INSTANT_RECEIVE_COUPON = "Coupon Instant Receive Coupons";
	public static string COUPONS_SAVE_FOR_LATER = "Coupon Save for Later Coupons";
	public static string COUPONS_OPEN_COUPONS = "Coupon Open Coupons";
	public static string COUPONS_EXIT_COUPONS = "Coupon Exit Coupons";
	public static string COUPONS_REDEEM_COUPONS = "Coupon Redeem Coupons";

	// Name value

	public static string STORE_TAB_CHANGED = "Changed tab";
	public static string PLAYER_CARD_EXIT = "Closed player card";
	public static string BONUS_COLLECTED = "Collected Bonus";
	public static string NEW_MACHINE = "New Machine";
	/// <summary>
	/// "Missing credits" differs from HELP_MISSING_CREDITS ("Missing Credits") only in letter case.
	/// An ordinal comparison treats them as two names, while a case-insensitive one treats them as
	/// one.
	/// </summary>
	public static string MISSING_CREDITS = "Missing credits";
	/// <summary>
	/// "Contact Us" and HELP_CONTACT_US ("Contact us") likewise differ only in case, with the same
	/// result under ordinal and case-insensitive comparison.
	/// </summary>
	public static string CONTACT_US = "Contact Us";
	public static string EXIT_AD_SHOWN = "Exit Ad Shown";
	public static string CARD_NEXT_SWIPE = "Card Next Swipe";
	public static string CARD_WIN = "Card Win";
	public static string CARD_NO_WIN = "Card No Win";

	// FTUX
	public static string GAMEPLAY_DEAL_FTUX = "First deal";
	/// <summary>
	/// The first-time gameplay values ("First deal", "First bet change" and so on) share no text
	/// with the regular gameplay values above, so neither set can be found by searching for the
	/// other's wording.
	/// </summary>
	public static string GAMEPLAY_CHANGE_BET_FTUX = "First bet change";
	public static string GAMEPLAY_BET_ALL_FTUX = "First bet all";
	public static string GAMEPLAY_DOUBLE_FTUX = "First double";
	public static string GAMEPLAY_WIN_FTUX = "First win";
	public static string GAMEPLAY_OUT_OF_CHIPS_FTUX = "First out of chips";
	public static string GAMEPLAY_PLAYING = "Playing game";

	//sale
	public static string SALE_TYPE_PRICEPOINT = "Sale Type Price Point";

	//slot
	public static string SLOT_SELECTED_FTUX = "Slot Selected";
	public static string SPIN_SPEND = "Spin Spend";
	public static string SPIN_WIN = "Spin Win";
	public static string FREE_SPIN_WIN = "Free Spin Win";
	public static string FREE_SPINS_FTUX = "Free Spins";
	public static string MINIGAME_WIN = "Minigame Win";
	public static string PACKAGE_SELECTED = "Package Selected";
	public static string LOCATION_SPIN = "Location Spin";
	public static string LOCATION_BONUS_SPIN = "Location Bonus Spin";
	public static string LOCATION_FREE_SPIN = "Location Free Spin";
	public static string LOCATION_MINIGAME = "Location Minigame";
	public static string EVENT_PLAY_CREDIT_SPEND = "Event Play Credit Spend";
	public static string EVENT_PLAY_TOKEN_SPEND = "Event Play Token Spend";
	public static string EVENT_WINNINGS = "Event Winnings";
	/// <summary>
	/// The value ends in a space, as "Event Big Win " with the space included, so a match against
	/// "Event Big Win" fails.
	/// </summary>
	public static string EVENT_BIG_WIN = "Event Big Win ";
	public static string ALT_PAY_CREDITS = "Alt Pay Credits";
	
	//tournament
	public static string TOURNAMENT_SPEND = "Tournament Spend";
	public static string TOURNAMENT_WIN = "Tournament Win";
	/// <summary>
	/// TOURNAMENT_ENDED is a constant while the spend and win names above it are writable static
	/// fields, so only this one can serve as a switch case label.
	/// </summary>
	public const string TOURNAMENT_ENDED = "Tournament Ended";

	/// <summary>
	/// This is only a label whose value is "Not Tracked". The class attaches no behaviour to it.
	/// </summary>
	public const string DO_NOT_TRACK = "Not Tracked";

	//rewards
	public const string PURCHASES_HANDLER = "PurchasesHandler";
	/// <summary>
	/// Reward source labels are mostly capitalized words joined without spaces, such as
	/// "BonusWheel", unlike the spaced event names above. All are constants except BUY_BUTTON.
	/// </summary>
	public const string GAME_OF_THE_WEEK_INSTALL = "GOTWInstallReward";
	public const string BONUSWHEEL = "BonusWheel";
	public const string BONUSCOLLECT = "BonusCollect";
	public const string DAILY_TREASURE = "DailyTreasure";
	public const string SECRET_GIFT = "SecretGift";
	public const string CLUBS = "ClubsReward";
	public const string CLUBS_WELCOME = "ClubsWelcomeBonus";
	public const string CLUBS_MVP = "ClubsMVPReward";
	public const string CLUBS_MILESTONE_TODAY = "ClubsTodayMilestoneReward";
	public const string CLUBS_MILESTONE_YESTERDAY = "ClubsYesterdayMilestoneReward";
	public const string CLUBS_RANK = "ClubsRankReward";
	public const string DONATION = "DonationReceived";
	public const string LEVELUP = "LevelUpReward";
	public const string TOURNAMENT_REWARD = "TournamentReward";
	public const string RATINGS_FEEDBACK = "RatingFeedback";
	public const string MOREGAMES = "MoreGamesBonus";
	public const string AWARD = "Award";
	/// <summary>
	/// BUY_BUTTON is a writable static field with spaced text, set among constants, so it cannot
	/// appear in a switch case label the way its neighbours can.
	/// </summary>
	public static string BUY_BUTTON = "Buy Button";
	public const string DAILY_GOALS = "DailyGoals";
	public const string DAILY_GOALS_TURNOVER = "DailyGoalsTurnover";
	public const string DOUBLE_UP = "DoubleUp";
	public const string HOUSE_PRIZE = "HousePrize";
	public const string SCRATCHERS = "ScratchCard";
	public const string TAP_CREDITS = "TapTapMinigame";
	public const string CONSOLATION_AWARD = "ConsolationAward";
	public const string TOURNAMENT_JACKPOT_REWARD = "TournamentJackpotReward";
	public const string NEWBIE_GIFT_REWARD = "NewGiftDonorReward";
	public const string FAST_FORTUNE = "FastFortune";

	//sales
	public const string FRIDAY_GIFT = "FridayGift";
	/// <summary>
	/// The sale labels follow the joined-word style of the reward labels and are constants.
	/// </summary>
	public const string EASTER_SALE = "EasterSale";
	public const string JACKPOT_SALE = "JackpotSale";
	public const string BLACK_FRIDAY_SALE = "BlackFridaySale";
	public const string CHRISTMAS_SALE = "ChristmasSale";

	//ambassador_program
	public const string AMBASSADOR_PROGRAM = "Ambassador Program";
	
	//machine properties
	public static string PROPERTY_FIRST_MACHINE_PLAYED = "FirstMachinePlayed";
	public static string BIG_WIN = "Big Win";
	/// <summary>
	/// LOW_MEMORY is a constant, while PROPERTY_FIRST_MACHINE_PLAYED and BIG_WIN just above it are
	/// writable static fields.
	/// </summary>
	public const string LOW_MEMORY = "LowMemory";

	/// <summary>
	/// Builds a bet name by joining the fixed prefix "Bet " to the given text and returns a new
	/// string on each call; for example, Bet("500") returns "Bet 500". The result is not stored, so
	/// repeated calls with the same argument give equal but separate strings.
	/// </summary>
	public static string Bet(string betSelected)
	{
		// C# concatenation treats null as empty, so a null or empty argument returns "Bet " with
		// its trailing space. The argument is not trimmed or checked, so Bet(" 500") returns "Bet
		// 500" with two spaces, which compares as a different name from "Bet 500".
		return "Bet " + betSelected;			
	}
}
