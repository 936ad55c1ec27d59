/*
 * Listens for spin notifications and hides the object after delay when a spin ends. It can also
 * show the object when a spin starts, and hide it at once while auto-spin is active. SetVisible
 * applies the hideType mode to this object's widget or panel.
 */
using UnityEngine;

public class HideOnSpinFinished : MonoBehaviour
{
	public enum HideType
	{
		HideByAlpha,
		HideByActive,
		HideByFadeAlpha
	}

	/// <summary>
	/// HideByAlpha sets alpha at once, HideByFadeAlpha tweens it over fadeTime, and HideByActive
	/// toggles the object.
	/// </summary>
	public HideType hideType = HideType.HideByAlpha;
	public bool onSpinEnd = true;
	public bool onSpinEndEarly = false;

	public float delay = 0f;
	public float fadeTime = 1.0f;

	public bool showOnSpinStart = false;
	public bool hideDuringAutoSpin = false;

	private UIWidget widget = null;
	private UIPanel panel = null;
	private float originalAlpha = 1.0f;

	void Awake()
	{
		widget = gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
		if (widget)
		{
			originalAlpha = widget.alpha;
		}
		panel = gameObject.GetComponent<UIPanel>();
		if (panel)
		{
			originalAlpha = panel.alpha;
		}
	}

	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	void OnSpinStarted()
	{
		if (showOnSpinStart)
		{
			Show();
		}

		if (hideDuringAutoSpin && ButtonAutoSpin.Instance != null)
		{
			if (ButtonAutoSpin.Instance.autoSpinActive)
			{
				Hide();
			}
		}
	}

	void OnSpinEnded(Notification notification)
	{
		if (onSpinEnd || onSpinEndEarly)
		{
			// Clears any pending Hide, so spin ends in quick succession restart the delay instead
			// of stacking calls.
			CancelInvoke();
			Invoke("Hide", delay);
		}
	}
	
	void Hide()
	{
		SetVisible(false);
	}

	void Show()
	{
		SetVisible(true);
	}

	void SetVisible(bool state)
	{
		float target = 0f;
		if (state)
		{
			target = 1f;
		}

		if (hideType == HideType.HideByAlpha)
		{
			// A widget takes precedence over a panel when the object has both.
			if (widget)
			{
				widget.alpha = target;
			}
			else if (panel)
			{
				panel.alpha = target;
			}
		}
		else if (hideType == HideType.HideByFadeAlpha)
		{
			TweenAlpha.Begin(gameObject, fadeTime, target);
		}
		else if (hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(gameObject, state);
		}
	}
}
