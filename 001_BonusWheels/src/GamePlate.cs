using UnityEngine;

// One reward tier of an event in the events lobby: its name, target, prize and whether it is reached. Tiers reached
// one after another show an arrow to the next tier, except the last.
public class GamePlate : MonoBehaviour
{
	[SerializeField] private UISprite iconSprite;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel targetLabel;
	[SerializeField] private UILabel prizeLabel;
	[SerializeField] private GameObject completedMark;
	[SerializeField] private GameObject nextArrow;

	public void Setup(GameEventReward reward, bool isLast, GameEvent.Type eventType)
	{
		iconSprite.spriteName = "icon_" + reward.name.ToLower() + "_event";
		nameLabel.text = Localization.Localize(reward.name.ToLower(), reward.name).ToUpper();
		targetLabel.text = eventType == GameEvent.Type.BigWins
			? string.Format("{0} x {1}K", reward.softCurrencyTarget, reward.extraParam / 1000)
			: reward.softCurrencyTarget.ToString(Game.numberFormatInt);
		prizeLabel.text = reward.credits.ToString(Game.numberFormatInt);
		NGUITools.SetActive(completedMark, reward.completion == GameEventReward.Completion.Completed);
		NGUITools.SetActive(nextArrow, eventType == GameEvent.Type.WinningsTarget && !isLast);
	}
}
