/*
 * Base class for components that hide or show themselves. Awake caches this object's UIWidget or
 * UIPanel, and Hide and Show go through SetVisible, which applies the hideType mode. Subclasses
 * decide when to call them.
 */
using UnityEngine;

public class HideOrFadeBase : MonoBehaviour
{
	public enum HideType
	{
		HideByAlpha,
		HideByActive,
		HideByFadeAlpha
	}

	public HideType hideType = HideType.HideByAlpha;

	public float delay = 0f;
	public float fadeTime = 1.0f;

	private UIWidget widget = null;
	private UIPanel panel = null;
	private float originalAlpha = 1.0f;

	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or HideByAlpha finds no widget or
	/// panel.
	/// </summary>
	protected virtual void Awake()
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

	protected virtual void Hide()
	{
		SetVisible(false);
	}

	protected virtual void Show()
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
