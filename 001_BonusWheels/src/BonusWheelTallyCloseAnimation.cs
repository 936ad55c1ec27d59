using UnityEngine;

// The bonus wheel's tally as the window closes: its tweens play when it is shown.
public class BonusWheelTallyCloseAnimation : MonoBehaviour
{
	public UITweener[] tweens;

	void OnEnable()
	{
		foreach (UITweener tween in tweens)
		{
			tween.Reset();
			tween.Play(true);
		}
	}
}
