/*
 * Start hooks each button to a SlotsEngine call and builds the popup hidden. SetText shows
 * SlotsEngine.betLevelSelection, or its play price while displayMultipliedBets is set. Each popup
 * choice's sibling index maps back to an Economy bet.
 */
using UnityEngine;

// The bet buttons of the HUD: bet up, bet down, max bet, and the popup that lists every bet on offer.
public class BetControls : ToggleStatusBarBase
{
	public static BetControls Instance
	{
		get { return MonoSingleton<BetControls>.Instance; }
	}

	public bool displayMultipliedBets = true;

	public UILabel betLabel;
	public GameObject betUpButton;
	public GameObject betDownButton;
	public GameObject maxBetButton;
	public GameObject betPopup;

	private SlotsEngine Engine
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance; }
	}

	protected override void Awake()
	{
		controlsType = ControlsType.BetControls;
		base.Awake();
	}

	private void Start()
	{
		UIEventListener.Get(betUpButton).onClick += OnBetUp;
		UIEventListener.Get(betDownButton).onClick += OnBetDown;
		UIEventListener.Get(maxBetButton).onClick += OnMaxBet;
		UIEventListener.Get(betLabel.gameObject).onClick += OnBetLabel;
		// Builds the choices now but keeps the popup hidden until the label is tapped.
		UpdateBetPopupChoices(false);
		SetText();
	}

	private void OnBetUp(GameObject button)
	{
		Engine.IncrementBet();
	}

	private void OnBetDown(GameObject button)
	{
		Engine.DecrementBet();
	}

	private void OnMaxBet(GameObject button)
	{
		// When GameControlUI exists it takes the max bet press; otherwise the engine sets the max
		// level directly.
		if (GameControlUI.Instance != null)
		{
			GameControlUI.Instance.OnMaxBetPress();
		}
		else
		{
			Engine.SetMaxBetLevel();
		}
	}

	private void OnBetLabel(GameObject label)
	{
		UpdateBetPopupChoices(!betPopup.activeSelf);
	}

	public void SetText()
	{
		// Without a machine there is no play price, so the label and buttons keep their last
		// state.
		if (Engine.machine == null)
		{
			return;
		}

		decimal bet = SlotsEngine.betLevelSelection;
		betLabel.text = (displayMultipliedBets ? Engine.machine.PlayPriceForBetLevel(bet) : bet).ToString(Game.numberFormatInt);
		SetButtonEnabled(betUpButton, Engine.CanIncrementBet());
		SetButtonEnabled(betDownButton, Engine.CanDecrementBet());
	}

	private static void SetButtonEnabled(GameObject button, bool isEnabled)
	{
		UIButton uiButton = button.GetComponent<UIButton>();
		// A button object without a UIButton is left as it is.
		if (uiButton != null)
		{
			uiButton.isEnabled = isEnabled;
		}
	}

	// One choice a bet, named BetChoice<index>, reused from the last time; choices past the bet count are switched off.
	public void UpdateBetPopupChoices(bool show)
	{
		if (Engine.machine != null)
		{
			// Recalculated first, so the count and bets read below are current.
			Economy.recalcPercentageBets();
			Transform popup = betPopup.transform;
			for (int i = 0; i < Economy.getBetCount(); i++)
			{
				// For example, with 5 bets and 7 children, children 0 to 4 are relabelled and
				// shown and 5 and 6 are hidden; with 8 bets, child 7 is created.
				GameObject choice = i < popup.childCount ? popup.GetChild(i).gameObject : NewChoice(i);
				decimal bet = Economy.getBet(i);
				choice.GetComponent<UILabel>().text = (displayMultipliedBets ? Engine.machine.PlayPriceForBetLevel(bet) : bet).ToString(Game.numberFormatInt);
				choice.SetActive(true);
			}
			for (int i = Economy.getBetCount(); i < popup.childCount; i++)
			{
				popup.GetChild(i).gameObject.SetActive(false);
			}
		}
		// The popup is still shown or hidden when there is no machine, with whatever choices it
		// had.
		NGUITools.SetActive(betPopup, show);
	}

	private GameObject NewChoice(int index)
	{
		GameObject choice = NGUITools.AddChild(betPopup);
		choice.name = "BetChoice" + index;
		choice.AddComponent<UILabel>();
		UIEventListener.Get(choice).onClick += OnBetChoice;
		return choice;
	}

	private void OnBetChoice(GameObject choice)
	{
		// Choices are created in index order under betPopup, so the sibling index is the bet
		// index; the check drops hidden extra choices.
		int index = choice.transform.GetSiblingIndex();
		if (index < Economy.getBetCount())
		{
			Engine.SetBetLevel(Economy.getBet(index));
		}
		// Closes on every tap, whether or not a bet was set.
		NGUITools.SetActive(betPopup, false);
	}
}
