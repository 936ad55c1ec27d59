using UnityEngine;

// The level-up window: the new level and its reward; collecting pays the reward (closing it any other way pays it too)
// and cashes out the window's coin stacks.
public class LevelupPopup : MonoBehaviour
{
	public UILabel levelLabel;
	public GameObject collectButton;
	public LevelUpRewardCluster rewardCluster;

	private bool rewardPending;

	private void Start()
	{
		UIEventListener.Get(collectButton).onClick += OnCollect;
	}

	private void OnEnable()
	{
		rewardPending = true;
		levelLabel.text = App.Player.level.ToString("n0");
		if (rewardCluster != null)
		{
			rewardCluster.Init();
		}
	}

	private void OnCollect(GameObject button)
	{
		PayReward();
		NGUITools.SetActive(gameObject, false);
	}

	private void OnDisable()
	{
		PayReward();
		SlotsEngine.WaitForLevelUp = false;
	}

	private void PayReward()
	{
		if (!rewardPending || MonoSingleton<PlayerScore>.Instance == null)
		{
			return;
		}
		rewardPending = false;
		MonoSingleton<PlayerScore>.Instance.addRewardsToPlayer();
		if (rewardCluster != null)
		{
			rewardCluster.CashOutStacks();
		}
	}
}
