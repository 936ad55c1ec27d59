/*
 * Hides or fades the object, in the base class's mode, when OnLevelLoadingSoon is posted; it
 * registers in Awake after the base setup.
 */
using UnityEngine;

public class HideOrFadeOnLevelLoadingSoon : HideOrFadeBase
{
	protected override void Awake()
	{
		base.Awake();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	protected override void Hide()
	{
		base.Hide();
	}

	protected override void Show()
	{
		base.Show();
	}

	void OnLevelLoadingSoon()
	{
		Hide();
	}
}
