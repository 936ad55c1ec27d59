/*
 * Rebuilds the list each time the popup opens, one "name: credits" line for every reward of the
 * current event marked Completed.
 */
using UnityEngine;
using System.Text;

// The prizes the player won in the game event being played, tier by tier.
public class EventsWinnersPopup : MonoBehaviour
{
	[SerializeField] private UILabel winnersLabel;
	[SerializeField] private GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += delegate(GameObject go) { NGUITools.SetActive(gameObject, false); };
	}

	void OnEnable()
	{
		GameEvent gameEvent = SlotsEngine.Instance.currentGameEvent;
		StringBuilder text = new StringBuilder();
		if (gameEvent != null)
		{
			foreach (GameEventReward reward in gameEvent.rewards)
			{
				if (reward.completion == GameEventReward.Completion.Completed)
				{
					text.AppendLine(reward.name + ": " + reward.credits.ToString(Game.numberFormatInt));
				}
			}
		}
		// TrimEnd drops the newline AppendLine left after the last line; with no completed reward,
		// or no event, the localized no-prizes text shows instead.
		winnersLabel.text = text.Length > 0 ? text.ToString().TrimEnd() : Localization.Localize("event_no_winnings", "No prizes won yet");
	}
}
