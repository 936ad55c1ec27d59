using UnityEngine;

// The spin button: a tap spins (or stops a running autospin); its autospin button plays autoSpinCount paid spins
// in a row. While the 2x video reward is set, the next spin's win is doubled until a spin wins.
public class ButtonAutoSpin : MonoSingleton<ButtonAutoSpin>
{
	public int autoSpinCount = 25;

	public GameObject autoSpinButton;
	public UILabel autoSpinsLeftLabel;
	public GameObject videoReward2x;

	public bool autoSpinActive { get; private set; }

	private int autoSpinsLeft;
	private bool set2xVideoReward;

	public bool Set2xVideReward
	{
		get { return set2xVideoReward; }
		set
		{
			set2xVideoReward = value;
			NGUITools.SetActive(videoReward2x, value);
		}
	}

	private SlotsEngine Engine
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance; }
	}

	private void Awake()
	{
		CacheInstance();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_CancelAutospin");
	}

	private void Start()
	{
		UIEventListener.Get(autoSpinButton).onClick += OnAutoSpinButton;
		Set2xVideReward = set2xVideoReward;
		UpdateAutoSpinsLeft();
	}

	private void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSlotsEngine_SpinStarted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSlotsEngine_CancelAutospin");
	}

	private void OnClick()
	{
		if (autoSpinActive)
		{
			CancelAutoSpin();
		}
		else if (MonoSingleton<ReelsManager>.Instance != null)
		{
			MonoSingleton<ReelsManager>.Instance.SpinButtonPressed();
		}
		else
		{
			Engine.PlayerPressSpinButton();
		}
	}

	private void OnAutoSpinButton(GameObject button)
	{
		if (autoSpinActive)
		{
			CancelAutoSpin();
			return;
		}

		autoSpinActive = true;
		autoSpinsLeft = autoSpinCount;
		UpdateAutoSpinsLeft();
		Engine.PlayerToggleAutospinButton(true);
	}

	private void OnSlotsEngine_SpinStarted()
	{
		if (!autoSpinActive || Engine.machine.spinType != SlotMachine.SpinType.NORMAL)
		{
			return;
		}

		autoSpinsLeft--;
		UpdateAutoSpinsLeft();
		if (autoSpinsLeft <= 0)
		{
			CancelAutoSpin();
		}
	}

	private void OnSlotsEngine_CancelAutospin()
	{
		CancelAutoSpin();
	}

	public void CancelAutoSpin()
	{
		bool engineAutoSpinning = Engine.HasState(SlotsEngine.State.AUTOSPIN);
		if (!autoSpinActive && !engineAutoSpinning)
		{
			return;
		}

		autoSpinActive = false;
		autoSpinsLeft = 0;
		UpdateAutoSpinsLeft();
		if (engineAutoSpinning)
		{
			Engine.PlayerToggleAutospinButton(false);
		}
	}

	// A spin that did not win while the 2x reward was set keeps the reward for the next spin.
	public void videoReward()
	{
		Set2xVideReward = true;
		Engine.SendMessage("videoReward", SendMessageOptions.DontRequireReceiver);
	}

	private void UpdateAutoSpinsLeft()
	{
		autoSpinsLeftLabel.text = autoSpinActive ? autoSpinsLeft.ToString() : string.Empty;
	}
}
