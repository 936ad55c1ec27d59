using System.Collections.Generic;
using UnityEngine;

// The double up offer after a win: the last win is staked on an even chance; a win adds the stake and doubles it for
// the next try, a loss takes the stake back. The 2nd Chance perk forgives the first loss. Collect keeps what is won.
public class DoubleUpManager : MonoBehaviour
{
	public static int timesOfferedDoubleUp;
	public static int timesOptedForDoubleUp;

	public UILabel stakeLabel;
	public UILabel resultLabel;
	public GameObject doubleButton;
	public GameObject collectButton;

	private decimal stake;
	private bool secondChance;

	void Awake()
	{
		UIEventListener.Get(doubleButton).onClick += DoubleUp;
		UIEventListener.Get(collectButton).onClick += Collect;
	}

	void OnEnable()
	{
		timesOptedForDoubleUp++;
		stake = Game.DubZilch.last_awarded_amount;
		Game.DubZilch.last_awarded_amount = 0;
		secondChance = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale3_DoubleUp);
		if (GameControlUI.Instance != null)
		{
			GameControlUI.Instance.ToggleDoubleUpButton(false);
		}
		Show(string.Empty);
	}

	private void DoubleUp(GameObject sender)
	{
		if (stake <= 0)
		{
			return;
		}
		string outcome, message;
		if (Random.Range(0, 2) == 0)
		{
			MonoSingleton<PlayerScore>.Instance.AddCredits(stake, 0f, false, true, Events.DOUBLE_UP);
			stake *= 2;
			outcome = "Won";
			message = Localization.Localize("double_up_won", "You Doubled Up!");
		}
		else if (secondChance)
		{
			secondChance = false;
			outcome = "Second Chance";
			message = Localization.Localize("double_up_second_chance", "Your 2nd Chance Perk gives you another try!");
		}
		else
		{
			MonoSingleton<PlayerScore>.Instance.RemoveCredits(stake);
			stake = 0;
			outcome = "Lost";
			message = Localization.Localize("double_up_lost", "Better luck next time!");
		}
		App.Tracker.track(Events.DOUBLE_UP_RESULT, new Dictionary<string, object> { { "Result", outcome }, { "Stake", stake } });
		Show(message);
	}

	private void Show(string result)
	{
		stakeLabel.text = stake.ToString(Game.numberFormatInt);
		resultLabel.text = result;
		NGUITools.SetActive(doubleButton, stake > 0);
	}

	private void Collect(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
