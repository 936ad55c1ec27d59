/*
 * Fills the rules label each time the popup opens, from the event the engine is playing: the
 * big-wins text for BigWins events, the winnings text for every other type, and an empty label
 * when no event runs.
 */
using UnityEngine;

// The rules of the game event being played.
public class EventsRulesPopup : MonoBehaviour
{
	[SerializeField] private UILabel rulesLabel;
	[SerializeField] private GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += delegate(GameObject go) { NGUITools.SetActive(gameObject, false); };
	}

	void OnEnable()
	{
		GameEvent gameEvent = SlotsEngine.Instance.currentGameEvent;
		if (gameEvent == null)
		{
			rulesLabel.text = string.Empty;
			return;
		}
		rulesLabel.text = gameEvent.type == GameEvent.Type.BigWins
			? Localization.Localize("event_rules_bigwins", "Spin with Play Tokens. Each round that wins a tier's amount counts a big win of that tier; reach a tier's count to win its prize.")
			: Localization.Localize("event_rules_winnings", "Spin with Play Credits. Your winnings add up to your score; reach each target in turn to win its prize.");
	}
}
