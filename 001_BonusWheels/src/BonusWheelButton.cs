using UnityEngine;

public class BonusWheelButton : MonoBehaviour
{
	public UILabel countLabel;
	public UILabel timerLabel;
	public GameObject button; // popout wheel
	public GameObject plusButton; // pops up store for spinwheel

	private bool isRegistered;
	private bool firstUpdate;

	private void OnEnable()
	{
		Register();
		InvokeRepeating("SlowUpdate", Random.Range(0.05f, 0.3f), 1);
	}

	private void OnDisable()
	{
		if (BonusWheelManager.Instance == null)
		{
			return;
		}

		UnRegister();
		CancelInvoke("SlowUpdate");
	}

	private void SlowUpdate()
	{
		if (timerLabel == null)
		{
			// probably coming back from slots level, so do not even bother
			return;
		}

		SetTimerLabel(BonusWheelManager.Instance.TimerMessage);

		// on first update, we grab a value we don't always listen for
		if (!firstUpdate)
		{
			firstUpdate = true;
			UpdateNumberOfSpins();
		}
	}

	public void SetTimerLabel(string message)
	{
		timerLabel.text = message;
	}

	private void Register()
	{
		if (isRegistered)
		{
			return;
		}

		isRegistered = true;

		UIEventListener.Get(button).onClick += ButtonClicked;
		UIEventListener.Get(plusButton).onClick += PlusButtonClicked;
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
	}

	private void UnRegister()
	{
		isRegistered = false;

		if (button != null)
		{
			UIEventListener.Get(button).onClick -= ButtonClicked;
		}

		if (plusButton != null)
		{
			UIEventListener.Get(plusButton).onClick -= PlusButtonClicked;
		}

		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
	}

	private void UpdatePlayerStats(Notification n)
	{
		UpdateNumberOfSpins();
	}

	private void UpdateNumberOfSpins(IEventObject ieObject = null)
	{
		UpdateSpinCountLabel(BonusWheelManager.Instance.NumberOfSpins);
	}

	private void UpdateSpinCountLabel(int count)
	{
		countLabel.text = count.ToString();
	}

	#region Input
	private void ButtonClicked(GameObject sender)
	{
		BonusWheelManager.Instance.QueShowWindow(true);
	}

	private void PlusButtonClicked(GameObject sender)
	{
		BonusWheelManager.Instance.openStoreFirst = true; // when popup reads this, it will then launch the store window
		BonusWheelManager.Instance.QueShowWindow(true);
	}
	#endregion
}
