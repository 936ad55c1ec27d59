using UnityEngine;

// The level-up banner of the experience bar: it pays the level-up reward and shows the new level and the reward for
// showTime seconds, without stopping play.
public class LevelupFrictionless : MonoBehaviour
{
	public float showTime = 3f;

	public UILabel levelLabel;
	public UILabel rewardLabel;

	private void Start()
	{
		if (!IsInvoking("TurnOff"))
		{
			SetVisible(false);
		}
	}

	public void TurnOn()
	{
		decimal reward = MonoSingleton<PlayerScore>.Instance.addRewardsToPlayer();
		levelLabel.text = string.Format(Localization.Localize("level_up_banner", "Level {0}!"), App.Player.level.ToString("n0"));
		rewardLabel.text = "+" + reward.ToString(Game.numberFormatInt);
		SetVisible(true);
		CancelInvoke("TurnOff");
		Invoke("TurnOff", showTime);
	}

	private void TurnOff()
	{
		SetVisible(false);
		SlotsEngine.WaitForLevelUp = false;
	}

	private void SetVisible(bool visible)
	{
		NGUITools.SetActive(levelLabel.gameObject, visible);
		NGUITools.SetActive(rewardLabel.gameObject, visible);
	}
}
