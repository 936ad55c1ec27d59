using UnityEngine;

// Replays the tweens under this object from their start on demand, and puts them back to their start when it is
// switched off.
public class OnDisableResetTween : MonoBehaviour
{
	public void ResetAndPlay()
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			tween.Play(true);
			tween.Reset();
		}
	}

	private void OnDisable()
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			tween.Reset();
			tween.enabled = false;
		}
	}
}
