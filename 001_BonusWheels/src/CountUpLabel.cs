using System;
using UnityEngine;

// A label that counts up (or down) to the amount it is given over countTime seconds. It dispatches "OnCountUp" when a
// count starts and sends OnCountUpComplete upwards when the amount is reached.
public class CountUpLabel : MonoBehaviour
{
	public float countTime = 1f;

	[SerializeField]
	private UILabel label;

	protected decimal target;
	private decimal shown;
	private decimal perSecond;

	public UILabel UiLabel
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<UILabel>();
			}
			return label;
		}
	}

	public void SetText(decimal value)
	{
		SetText(value, shown);
	}

	public void SetText(decimal value, decimal from)
	{
		shown = from;
		target = value;
		perSecond = Math.Abs(target - shown) / (decimal)Mathf.Max(countTime, 0.01f);
		Show();
		gameObject.DispatchEvent("OnCountUp");
	}

	private void Update()
	{
		if (shown == target)
		{
			return;
		}

		decimal step = perSecond * (decimal)Time.deltaTime;
		shown = shown < target ? Math.Min(shown + step, target) : Math.Max(shown - step, target);
		Show();
		if (shown == target)
		{
			SendMessageUpwards("OnCountUpComplete", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual string Format(decimal value)
	{
		return value.ToString(Game.numberFormatInt);
	}

	private void Show()
	{
		UiLabel.text = Format(Math.Floor(shown));
	}
}
