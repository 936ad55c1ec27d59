using UnityEngine;

// An event machine's panel: the event's UI manager beside it (CasinoRoyaleUIManager) shows the event's currencies
// again whenever they change; the exchange button trades a ticket for spins.
public class EventsHUD : MonoBehaviour
{
	[SerializeField] private GameObject exchangeButton;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateEventsUI");
		UIEventListener.Get(exchangeButton).onClick += delegate(GameObject go) { SlotsEngine.Instance.ExchangeSpinWithHardCurrency(); };
	}

	void Start()
	{
		UpdateEventsUI();
	}

	private void UpdateEventsUI()
	{
		SendMessage("UpdateLabel", SendMessageOptions.DontRequireReceiver);
	}
}
