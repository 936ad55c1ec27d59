/*
 * Runs the fortunate wheel bonus. On enable it fills a 20-wedge wheel and starts it spinning, the
 * stop button halts it on the winning wedge, and the wheel's onPunchComplete event starts the win
 * sequence. The amount counts up from zero, the label gets a punch tween, coins fall and the
 * tweens play back. The popup then posts the win to the reel highlighter and the win label before
 * hiding and removing its overlay. Each step is chained through Invoke or a coroutine, so the
 * invoked method names must stay as written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortunateWheelPopup : MonoBehaviour
{
	/// <summary>
	/// Never assigned, so it stays 0, the wedge that GetWheelValues fills with the hit value; both
	/// Spin and Stop use it.
	/// </summary>
	private static int STOP_AT_WEDGE;
	private static int NO_OF_WEDGES = 20;

	[SerializeField]
	[Header("Starting Tween Group")]
	private TweenPosition titleTweenPos;

	[SerializeField]
	private TweenPosition wheelTweenPos;

	[SerializeField]
	private TweenAlpha darkenBGTweenAlpha;

	[SerializeField]
	private TweenAlpha[] shineTweenAlpha;

	[SerializeField]
	[Header("Wheel Group")]
	private StoppableWheelManager fortunateWheel;

	[SerializeField]
	private GameObject stopButton;

	[SerializeField]
	private GameObject stopButtonLabel;

	[SerializeField]
	private LightEffects[] wheelLightEffects;

	[Header("Win Group")]
	[SerializeField]
	private TweenPosition winGroupTweenPos;

	[SerializeField]
	private GameObject winGroup;

	[SerializeField]
	private UILabel winAmountLabel;

	[SerializeField]
	[Header("Win Effects Group")]
	private LightEffects winLightEffects;

	[SerializeField]
	private ParticleSystem fallingCoinsEffect;

	private FortunateWheelSlotMachine fortunateWheelSlotMachine;

	private bool initialized;

	[SerializeField]
	private float winAmountCountDuration = 5;

	private decimal currentValue;

	private void Awake()
	{
		Register();
	}

	private void OnEnable()
	{
		fortunateWheelSlotMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as FortunateWheelSlotMachine;
		// The first enable builds the wheel; later enables only swap in fresh values.
		if (!initialized)
		{
			initialized = true;
			fortunateWheel.Initialize(GetWheelValues(), string.Empty);
		}
		else
		{
			fortunateWheel.UpdateData(GetWheelValues(), string.Empty);
		}
		SetupUI();
		StartTheWheelSpin();
	}

	private void OnDestroy()
	{
		Unregister();
	}

	private void Register()
	{
		UIEventListener.Get(stopButton).onClick += onStopClicked;
		fortunateWheel.onPunchComplete += onSpinEnd;
	}

	private void Unregister()
	{
		UIEventListener.Get(stopButton).onClick -= onStopClicked;
	}

	private void onStopClicked(GameObject sender)
	{
		fortunateWheel.Stop(STOP_AT_WEDGE);
		for (int i = 0; i < wheelLightEffects.Length; i++)
		{
			wheelLightEffects[i].ForceStopAllAnimations();
			wheelLightEffects[i].PlaySpinAnimation();
		}
		ToggleSpinButton(false);
	}

	private void onSpinEnd()
	{
		ShowWinAmount();
	}

	private void ToggleSpinButton(bool isActive)
	{
		// Disabling the collider blocks further stop clicks until StartTheWheelSpin enables it
		// again.
		stopButton.GetComponent<Collider>().enabled = isActive;
		NGUITools.SetActive(stopButtonLabel, isActive);
	}

	private decimal[] GetWheelValues()
	{
		List<decimal> candidates = new List<decimal>();
		// Every entry except the last is scaled by wheelValueMult, and values equal to the hit
		// value are skipped so the prize shows only on wedge 0. Example: entries 10 and 20 with
		// mult 5 become 50 and 100.
		for (int i = 0; i < fortunateWheelSlotMachine.wheelValues.Length - 1; i++)
		{
			decimal value = (decimal)fortunateWheelSlotMachine.wheelValues[i] * fortunateWheelSlotMachine.wheelValueMult;
			if (value != fortunateWheelSlotMachine.minigameHitCreditValue)
			{
				candidates.Add(value);
			}
		}

		decimal[] wedges = new decimal[NO_OF_WEDGES];
		wedges[0] = fortunateWheelSlotMachine.minigameHitCreditValue;
		for (int i = 1; i < wedges.Length; i++)
		{
			// Each pick is removed so later wedges draw from what remains. At least 19 candidates
			// are needed, or an empty list is indexed.
			wedges[i] = candidates[Random.Range(0, candidates.Count)];
			candidates.Remove(wedges[i]);
		}
		return wedges;
	}

	private void StartTheWheelSpin()
	{
		fortunateWheel.Spin(STOP_AT_WEDGE);
		for (int i = 0; i < wheelLightEffects.Length; i++)
		{
			wheelLightEffects[i].Idle1();
		}
		ToggleSpinButton(true);
	}

	private void SetupUI()
	{
		NGUITools.SetActive(winGroup, false);
	}

	private void ShowWinAmount()
	{
		winGroupTweenPos.Reset();
		winGroupTweenPos.Play(true);
		NGUITools.SetActive(winGroup, true);
		winAmountLabel.text = string.Empty;
		winLightEffects.Idle1();
		PlayWin(fortunateWheelSlotMachine.minigameHitCreditValue);
	}

	private void CloseWinGroup()
	{
		winLightEffects.ForceStopAllAnimations();
		NGUITools.SetActive(winGroup, false);
		winGroupTweenPos.Play(false);
		titleTweenPos.Play(false);
		wheelTweenPos.Play(false);
		darkenBGTweenAlpha.Play(false);
		for (int i = 0; i < shineTweenAlpha.Length; i++)
		{
			shineTweenAlpha[i].Play(false);
		}
		// Waits for the background fade to finish before the final close.
		Invoke("CloseFortuneWheelPopup", darkenBGTweenAlpha.duration + darkenBGTweenAlpha.delay);
	}

	private void PlayWin(decimal targetValue)
	{
		StartCoroutine(DoEffect(targetValue));
	}

	private void UpdateWinAmountLabel(decimal currentValue)
	{
		winAmountLabel.text = currentValue.ToString(Game.numberFormatInt);
	}

	public IEnumerator DoEffect(decimal targetValue)
	{
		// Waits for the win group to finish sliding in before counting.
		yield return new WaitForSeconds(winGroupTweenPos.duration + winGroupTweenPos.delay + 0.1f);
		currentValue = new decimal(0);
		StartCoroutine(CountUp(targetValue));
	}

	private IEnumerator CountUp(decimal targetValue)
	{
		// This is a per-second rate that is scaled by frame time. A target of 1000 over 5 seconds
		// gives 200 per second, about 3.3 per frame at 60 fps.
		decimal incrementPerFrame = (targetValue - currentValue) / (decimal)winAmountCountDuration;
		while (currentValue < targetValue)
		{
			currentValue += incrementPerFrame * (decimal)Time.deltaTime;
			UpdateWinAmountLabel(currentValue);
			yield return null;
		}

		GoTweenConfig punchConfiguration = new GoTweenConfig()
			.localPosition(new Vector3(0f, 10f, 0f), false)
			.setEaseType(GoEaseType.Punch)
			.onComplete(completed => OnPunchComplete());
		Go.to(winAmountLabel.transform, 0.5f, punchConfiguration);

		// Sets the exact target after the loop, since the frame-time steps rarely land on it.
		currentValue = targetValue;
		UpdateWinAmountLabel(currentValue);
	}

	private void OnPunchComplete()
	{
		fallingCoinsEffect.Play();
		Invoke("CloseWinGroup", fallingCoinsEffect.duration);
	}

	private void CloseFortuneWheelPopup()
	{
		// Player stats are refreshed here only when the spin was not a big win.
		if (!fortunateWheelSlotMachine.bigWin)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}

		List<SymbolCoordinates> coordinates = new List<SymbolCoordinates>();
		// The highlighted symbol sits on the last reel at the wheel's row.
		coordinates.Add(new SymbolCoordinates(fortunateWheelSlotMachine.numberOfReels - 1, fortunateWheelSlotMachine.wheelRow));
		ReelWinCycler winCycler = MonoSingleton<ReelWinCycler>.Instance;
		decimal winValue = fortunateWheelSlotMachine.minigameHitCreditValue;
		winCycler.AddWinProperty(coordinates, Color.red, false, string.Empty, winValue, true);
		MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, fortunateWheelSlotMachine.finalCreditPayout, string.Empty, string.Empty);
		NGUITools.SetActive(gameObject, false);
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("FortunateWheelPopup");
	}
}
