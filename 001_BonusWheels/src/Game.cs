// The running game's shared state: the scene shown, the machine played, its jackpot, tournament and bonus spins.
public static class Game
{
	public enum GameScenes
	{
		start,
		lobby,
		mainmenu = lobby,
		game,
		clubs
	}

	public static class SceneType
	{
		public const GameScenes LOBBY = GameScenes.lobby;
	}

	// A tournament is this many spins; a bonus-spins gift is this many spins.
	const int TOURNAMENT_SPINS = 20;
	const int BONUS_SPINS = 5;

	public const string numberFormatInt = "#,##0";

	// Credits of the base $1.99 pack.
	public const decimal base199CreditPackSize = 20000m;

	public static GameScenes currentScene
	{
		get { return GameLevelLoadLogic.GetCurrentLoadedScene(); }
	}

	public static ProgressiveJackpot currentJackpot;
	public static string levelName = string.Empty;
	public static int double_xp_spins;
	public static bool playing_miniGame;

	public class TournamentPlayer
	{
		public decimal score;
	}

	static bool _tournamentMode;
	public static bool wasPlayingTournamentMode;
	public static int tournamentSpins;
	public static TournamentPlayer tournamentPlayer = new TournamentPlayer();

	// Entering tournament mode starts a tournament: its spins and a zero score.
	public static bool tournamentMode
	{
		get { return _tournamentMode; }
		set
		{
			if (value && !_tournamentMode)
			{
				tournamentSpins = TOURNAMENT_SPINS;
				tournamentPlayer = new TournamentPlayer();
			}
			_tournamentMode = value;
		}
	}

	// The tournament ends with its last spin.
	public static void playedTournamentSpin()
	{
		tournamentSpins--;
		if (tournamentSpins <= 0)
		{
			tournamentMode = false;
		}
	}

	// Bonus spins are bonus tokens in the current machine at the current bet.
	public static int numberOfBonusSpins
	{
		get
		{
			return SlotsEngine.Exists && SlotsEngine.Instance.machine != null ? SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.BONUS) : 0;
		}
	}

	// An open machine chooser shows the spins just given.
	public static void InitBonusSpins()
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.ActivateBonusSpins(BONUS_SPINS, SlotsEngine.betLevelSelection);
		if (BonusSpinsChooseMachine.Exists)
		{
			BonusSpinsChooseMachine.Instance.SendMessage("OnLocalize");
		}
	}

	// The player's average bet level: credits spent per paid spin over the machine's bet multiplier.
	public static decimal GetAverageBet()
	{
		PlayerProperties props = App.Player.Properties;
		if (props.PaidSpins == 0 || !SlotsEngine.Exists || SlotsEngine.Instance.machine == null)
		{
			return 0;
		}
		return props.TotalSpent / props.PaidSpins / SlotsEngine.Instance.machine.betBaseMult;
	}

	// Double-up: the last win that may be doubled.
	public static class DubZilch
	{
		public static decimal last_awarded_amount;
	}

	// Fast Fortune: the winnings on the current machine.
	public static class FastFortune
	{
		public static decimal winnings;

		public static void init()
		{
			winnings = 0;
		}

		public static void gainWinnings(decimal amount)
		{
			winnings += amount;
		}
	}
}
