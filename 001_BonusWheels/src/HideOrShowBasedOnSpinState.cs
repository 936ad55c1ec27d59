/*
 * Schedules Show or Hide, as whenSpinning chooses, for the object in whoToHide, after delay,
 * whenever a spin starts, and the opposite when it ends. Awake defaults the target to this
 * transform, registers both notifications and caches the target's widget or panel for SetVisible.
 */
using UnityEngine;

public class HideOrShowBasedOnSpinState : MonoBehaviour
{
	public enum HideType
	{
		HideByAlpha,
		HideByActive,
		HideByFadeAlpha
	}
	
	public HideType hideType = HideType.HideByAlpha;
	
	public enum ShowOrHide
	{
		Show,
		Hide
	}
	
	[Tooltip("(Optional) - If defined, this will the object that is hidden")]
	public Transform whoToHide = null;
	
	public ShowOrHide whenSpinning = ShowOrHide.Show;
	
	public float delay = 0f;
	public float fadeTime = 1.0f;
	
	private UIWidget widget = null;
	private UIPanel panel = null;
	private float originalAlpha = 1.0f;
	
	void Awake()
	{
		// Must be set before the component lookups below, which read from whoToHide.
		if (whoToHide == null)
		{
			whoToHide = transform;
		}
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		
		widget = whoToHide.gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
		if (widget)
		{
			originalAlpha = widget.alpha;
		}
		panel = whoToHide.gameObject.GetComponent<UIPanel>();
		if (panel)
		{
			originalAlpha = panel.alpha;
		}
	}
		
	void OnSpinStarted()
	{
		if (whenSpinning == ShowOrHide.Show)
		{
			// Cancelling first means a quick run of spin events leaves only the newest action
			// scheduled.
			CancelInvoke();
			Invoke("Show", delay);
		}
		else
		{
			CancelInvoke();
			Invoke("Hide", delay);
		}
	}
	
	void OnSpinEnded()
	{
		if (whenSpinning == ShowOrHide.Show)
		{
			CancelInvoke();
			Invoke("Hide", delay);
		}
		else
		{
			CancelInvoke();
			Invoke("Show", delay);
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
			// Fade and active modes act on whoToHide, which may be a different object from this
			// one.
			TweenAlpha.Begin(whoToHide.gameObject, fadeTime, target);
		}
		else if (hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(whoToHide.gameObject, state);
		}
	}
}
