// The kinds of play a challenge counts. The first eight are the achievement tasks' kinds (their definitions give them
// by number); the others count what the slot engine and the game report.
public enum ChallengeType
{
	FacebookTask,
	HaveAmountCredits,
	RecordCreditBalance,
	RecordHousePrizeLevel,
	RecordPlayerLevel,
	RecordVIPLevel,
	RecordWinAmount,
	ReturnDaysInARow,
	Spin,
	Bet,
	Win,
	BigWin,
	FreeSpinsEarned,
	FreespinsWon,
	WonJackpot,
	LevelUp,
	PlacedInTournament
}
