using UnityEngine;

// The ambassador program: each member the player recruited earns the player credits and an ambassador point once.
// The rewards of the last profile fetch count as new activity until the player closes the profile.
public class AmbassadorManager : MonoSingleton<AmbassadorManager>, IFeature
{
	public const decimal RecruitReward = Game.base199CreditPackSize;
	private const string KEY_REWARDED = "ambassador_rewarded_recruits";
	private const string KEY_POINTS = "ambassador_points";

	public static int StatsCount { get; private set; }

	public int ambassadorPoints
	{
		get { return PlayerPrefs.GetInt(KEY_POINTS, 0); }
		private set { PlayerPrefs.SetInt(KEY_POINTS, value); }
	}

	public bool IsAvailable
	{
		get { return App.Configuration != null && App.Configuration.gameConfig.socialEnabled; }
	}

	void Awake()
	{
		CacheInstance();
		FD.RegisterManager(this);
		NotificationCenter.DefaultCenter.AddObserver(this, SocialManager.OnProfileResponse);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClosePlayerProfile");
	}

	private void OnProfileResponse()
	{
		PlayerProfile me = SocialManager.Instance.GetCachedProfile("me");
		if (me == null)
		{
			return;
		}
		ambassadorPoints = Mathf.Max(ambassadorPoints, me.ambassadorPoints);
		int recruits = me.recruitsCount;
		int newRecruits = recruits - PlayerPrefs.GetInt(KEY_REWARDED, 0);
		if (newRecruits <= 0)
		{
			return;
		}
		PlayerPrefs.SetInt(KEY_REWARDED, recruits);
		ambassadorPoints += newRecruits;
		App.Player.AddCredits(RecruitReward * newRecruits, Events.AMBASSADOR_PROGRAM);
		App.Player.SaveState();
		StatsCount += newRecruits;
	}

	private void OnClosePlayerProfile()
	{
		StatsCount = 0;
	}
}
