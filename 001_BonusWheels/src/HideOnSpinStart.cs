/*
 * Hides this object each time OnSpinStarted is posted, in the mode chosen by hideType; nothing
 * here makes it visible again.
 */
using UnityEngine;

public class HideOnSpinStart : MonoBehaviour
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
	
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");

		// Looks up the widget and panel on this object only; with neither present, HideByAlpha
		// changes nothing.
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
		
	void OnSpinStarted(Notification notification)
	{
		Hide();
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
			// Fades to alpha 0 over fadeTime, one second by default, instead of cutting at once.
			TweenAlpha.Begin(gameObject, fadeTime, target);
		}
		else if (hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(gameObject, state);
		}
	}
}
