/*
 * Passes a UI root's scale-change event on to a list of objects by SendMessage, one receiver per
 * frame. Each entry can be set to fire only on its first notification.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class UIRootSelectiveListener : MonoBehaviour
{
	[Serializable]
	public class UIRootListener
	{
		public GameObject eventReciever;

		public string callWhenNotified = string.Empty;

		public bool doOnce = true;

		[HideInInspector]
		public bool hasPerformed;

		public void DeliverMessage()
		{
			// If the receiver has no method of that name, the message is dropped without an error.
			this.eventReciever.SendMessage(this.callWhenNotified, SendMessageOptions.DontRequireReceiver);
		}
	}

	public UIRoot uiroot;

	public UIRootListener[] listeners = new UIRootListener[0];

	private void OnEnable()
	{
		this.uiroot.OnScaleChange += this.OnScaleChange;
	}

	private void OnDisable()
	{
		this.uiroot.OnScaleChange -= this.OnScaleChange;
	}

	private void OnScaleChange()
	{
		base.StartCoroutine(this.yieldExecution());
	}

	private IEnumerator yieldExecution()
	{
		for (int i = 0; i < this.listeners.Length; i++)
		{
			if (this.listeners[i].doOnce)
			{
				// A done-once entry that has already fired is skipped without waiting, so the next
				// entry is delivered in the same frame.
				if (this.listeners[i].hasPerformed)
				{
					continue;
				}
				this.listeners[i].hasPerformed = true;
			}
			this.listeners[i].DeliverMessage();
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}
}
