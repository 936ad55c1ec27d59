using System;
using System.Globalization;
using UnityEngine;

// The club challenge of the week: each (UTC, Monday-based) week counts the next kind of winnings in turn, and what the
// player wins of that kind is added to it. The 2x Club Challenge perk doubles what a spin's winnings add.
public class ChallengeManager : MonoSingletonSelfGenerating<ChallengeManager>
{
	const string KEY_CONTRIBUTED = "club_challenge_contributed_";
	static readonly DateTime FIRST_WEEK = new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public class ClubChallenge
	{
		public ClubChallengeType type;
		public int week;
		public DateTime ends;
		public decimal contributed;
	}

	private ClubChallenge current;

	public ClubChallenge GetCurrentChallenge()
	{
		if (!FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.CLUB_CHALLENGES, 0, true))
		{
			return null;
		}
		if (current == null || DateTimeCheat.UtcNow >= current.ends)
		{
			int week = (int)((DateTimeCheat.UtcNow - FIRST_WEEK).TotalDays / 7);
			ClubChallengeType[] types = (ClubChallengeType[])Enum.GetValues(typeof(ClubChallengeType));
			current = new ClubChallenge();
			current.type = types[week % types.Length];
			current.week = week;
			current.ends = FIRST_WEEK.AddDays(7 * (week + 1));
			current.contributed = decimal.Parse(PlayerPrefs.GetString(KEY_CONTRIBUTED + week, "0"), CultureInfo.InvariantCulture);
		}
		return current;
	}

	public static void Contribute(ClubChallengeType type, decimal amount, bool fromSpin)
	{
		ClubChallenge challenge = Instance.GetCurrentChallenge();
		if (challenge == null || challenge.type != type || amount <= 0)
		{
			return;
		}
		if (fromSpin && DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale11_2xClubChallengeContributions))
		{
			amount *= 2;
		}
		challenge.contributed += amount;
		PlayerPrefs.SetString(KEY_CONTRIBUTED + challenge.week, challenge.contributed.ToString(CultureInfo.InvariantCulture));
	}
}
