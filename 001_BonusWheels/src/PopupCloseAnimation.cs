using UnityEngine;

// Closes a popup by playing its tweens backwards, then (when asked) deactivating it once they are done.
public class PopupCloseAnimation : MonoBehaviour
{
	public void DoCloseAnimation(bool deactivate)
	{
		float longest = 0f;
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
		{
			tween.Play(false);
			longest = Mathf.Max(longest, tween.delay + tween.duration);
		}
		if (deactivate)
		{
			Invoke("Deactivate", longest);
		}
	}

	private void Deactivate()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
