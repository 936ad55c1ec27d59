// What a club challenge counts: the members' winnings of one kind.
public enum ClubChallengeType
{
	BONUS_WHEEL_WINNINGS,
	WINNINGS_FROM_BIG_WINS
}
