/*
 * On enable it totals the bonus wheel winnings and, if due, the periodic bonus, fixing that sum
 * while the window is open. A collect credits the sum, resets the periodic timer only when that
 * bonus was included, advances the bonus progress, saves and notifies. Every frame it shows the
 * countdown to the next bonus.
 */
using System;
using UnityEngine;

// The bonus collect window: the bonus wheel's winnings waiting to be collected and, when its time has come, the
// periodic login bonus; collecting credits both and starts the wait for the next login bonus.
public class LoginBonusPopup : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel timeLabel;
	public GameObject collectButton;
	public GameObject closeButton;

	private decimal amount;
	private bool periodicBonus;

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick += Collect;
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void OnEnable()
	{
		// The periodic bonus is decided once on enable, so a bonus becoming due while the window
		// is open is not added.
		periodicBonus = BonusCollect.CanCollect();
		amount = BonusWheelWindow.GetTotalWheelWinnings() + (periodicBonus ? BonusCollect.getBonus : 0);
		amountLabel.text = amount.ToString(Game.numberFormatInt);
		NGUITools.SetActive(collectButton, amount > 0);
	}

	void Update()
	{
		// A negative CalculateTime is the seconds still to wait; zero or positive leaves the label
		// empty.
		TimeSpan wait = TimeSpan.FromSeconds(Math.Max(0, -BonusCollect.CalculateTime()));
		timeLabel.text = wait.TotalSeconds > 0 ? string.Format(Localization.Localize("next_bonus_in", "NEXT BONUS IN {0:00}:{1:00}:{2:00}"), (int)wait.TotalHours, wait.Minutes, wait.Seconds) : string.Empty;
	}

	private void Collect(GameObject sender)
	{
		// amount is zeroed after a collect, so a second tap credits nothing.
		if (amount <= 0)
		{
			return;
		}
		App.Player.AddCredits(amount, "LoginBonusPopup");
		if (periodicBonus)
		{
			App.Player.last_daily_credits = DateTimeCheat.UtcNow;
			BonusCollect.SetUpState();
			BonusCollect.SchedulePushNotifications();
		}
		BonusWheelWindow.HandleBonusCollected();
		if (BonusCollectProgress.Exists)
		{
			BonusCollectProgress.Instance.CollectAndCheckOff();
		}
		else
		{
			// Without a BonusCollectProgress, the bonus level is advanced directly in PlayerPrefs.
			PlayerPrefs.SetInt("BonusCollect_CurrentBonusLevel", PlayerPrefs.GetInt("BonusCollect_CurrentBonusLevel") + 1);
		}
		App.Player.SaveState();
		amount = 0;
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBonusCollected");
		Close(sender);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
