// Stand-in for the NGUI widget plugin: buttons, the button message, the event listener, slider, checkbox and popup list.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;

	public UIButton()
	{
		tweenTarget = gameObject;
	}
	public Color defaultColor = Color.white, disabledColor = Color.grey, hover = Color.white, pressed = Color.grey;

	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null)
				c.enabled = value;
			enabled = value;
			Tint(value ? defaultColor : disabledColor);
		}
	}

	/// <summary>
	/// Sets the child widget's colour at once, where NGUI's button tweens its colour over a
	/// duration.
	/// </summary>
	void Tint(Color tint)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null)
			w.color = tint;
	}

	public virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
			Tint(isPressed ? pressed : defaultColor);
	}

	internal static bool Tappable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		UIButton b = go.GetComponent<UIButton>();
		return (c == null || c.enabled) && (b == null || b.isEnabled);
	}
}

/// <summary>
/// Empty in this stub, whereas NGUI's UIButtonScale scales its target on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener t in go.GetComponents<UITweener>())
			if (t.tweenGroup == tweenGroup)
				t.Play(forward);
	}
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null && UIButton.Tappable(gameObject))
			NGUITools.SetActive(target, state);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public UIButtonMessage()
	{
		target = gameObject;
	}

	/// <summary>
	/// Fires only on click; NGUI's can fire on other triggers.
	/// </summary>
	void OnClick()
	{
		if (UIButton.Tappable(gameObject))
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null && UIButton.Tappable(gameObject))
			onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UISlider : MonoBehaviour
{
	float value = 1f;
	Vector3 fullScale;

	public Transform foreground;

	public float sliderValue
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			if (foreground == null)
				return;
			if (fullScale == Vector3.zero)
				fullScale = foreground.localScale;
			foreground.localScale = new Vector3(fullScale.x * this.value, fullScale.y, fullScale.z);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	bool isOn = true;

	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName;

	public bool isChecked
	{
		get { return isOn; }
		set
		{
			bool changed = isOn != value;
			isOn = value;
			if (checkSprite != null)
				checkSprite.alpha = value ? 1f : 0f;
			if (changed && eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (UIButton.Tappable(gameObject))
			isChecked = !isChecked;
	}
}

public class UIPopupList : MonoBehaviour
{
	public float textScale = 1f;

	public bool isOpen { get; private set; }

	/// <summary>
	/// Only flips isOpen; NGUI's popup list builds and shows its item list.
	/// </summary>
	void OnClick()
	{
		if (UIButton.Tappable(gameObject))
			isOpen = !isOpen;
	}
}
