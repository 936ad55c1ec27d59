/*
 * Plays a jackpot win: each time the object is enabled it counts a coin label up from zero to the
 * jackpot's claimed total, then hides itself and posts "UpdatePlayerStats". DoEffect starts the
 * count-up and waits countDuration plus finalResultsDuration regardless of how the count is going.
 * CountUp loops a count-up sound, punches the label and swaps to the big-win sound at the end.
 * OnDisable stops the looping sound, so disabling mid-count leaves no sound behind.
 */
using System.Collections;
using UnityEngine;

public class JackPotWinEffect : MonoBehaviour
{
	public LightEffects lightEffects;
	public UILabel coinLabel;

	/// <summary>
	/// Setting this property refreshes the label; the count-up writes the backing field directly
	/// and updates the label itself.
	/// </summary>
	public decimal CurrentValue
	{
		get => currentValue;
		set
		{
			currentValue = value;
			UpdateCoinLabel(currentValue);
		}
	}
	private decimal currentValue;

	public float countDuration = 5f;
	public float finalResultsDuration = 1.5f;
	AudioSource countUpSound;

	void OnEnable()
	{
		lightEffects.Idle1();
		Play(Game.currentJackpot.ClaimedTotalValue);
	}

	void OnDisable()
	{
		lightEffects.ForceStopAllAnimations();
		if (countUpSound != null)
		{
			SoundManager.StopSFXObject(countUpSound);
			countUpSound = null;
		}
	}

	public void Play(decimal targetValue)
	{
		StartCoroutine(DoEffect(targetValue));
	}

	public IEnumerator DoEffect(decimal targetValue)
	{
		StartCountUp(targetValue);
		yield return new WaitForSeconds(this.countDuration + this.finalResultsDuration);
		NGUITools.SetActive(gameObject, false);

		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void UpdateCoinLabel(decimal currentValue)
	{
		coinLabel.text = currentValue.ToString(Game.numberFormatInt);
	}

	void StartCountUp(decimal targetValue)
	{
		currentValue = 0;

		if (MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
			countUpSound =
				SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp, true, 0, float.MaxValue, float.MaxValue, default, null, SoundDuckingSetting.DoNotDuck);

		StartCoroutine(CountUp(targetValue));
	}

	IEnumerator CountUp(decimal targetValue)
	{
		// Rate per second, scaled by frame time below: target 1000 with countDuration 5 gives 200
		// per second, about 3.3 per frame at 60 fps.
		var incrementPerFrame = (targetValue - currentValue) / (decimal)(this.countDuration);
		// A target of zero or less skips the loop; the last step can overshoot, which the
		// assignment after the loop clamps.
		while (currentValue < targetValue)
		{
			currentValue += incrementPerFrame * (decimal)Time.deltaTime;
			UpdateCoinLabel(currentValue);
			yield return null;
		}
		var punchConfiguration = new GoTweenConfig()
			.localPosition(new Vector3(0, 10f, 0), false)
			.setEaseType(GoEaseType.Punch);
		Go.to(coinLabel.transform, 0.5f, punchConfiguration);

		if (MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
		{
			SoundManager.StopSFXObject(countUpSound);
			countUpSound = null;
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.bigWinSound, "UI");
		}

		currentValue = targetValue;
		UpdateCoinLabel(currentValue);
	}
}
