/*
 * Shows the last win amount on a label that starts hidden. A positive value appears after half a
 * second in the highlight colour, then, unless isThisClassics is set, tweens over five seconds to
 * the normal colour; with fadeAfterDuration it fades out after duration. A value of zero or less
 * stops any pending display, resets the colour tween and hides the label at once.
 * UpdateLastWinText bypasses the delay and tweens to show fixed text.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LastWinLabel : MonoBehaviour
{

	[SerializeField]
	private UILabel lastWinLabel;
	[SerializeField]
	private bool fadeAfterDuration = false;

	private TweenColor tweenColor;
	private Coroutine updateLastWinRoutine;

	private bool isFading = false;
	public Color winFontHighlightColor = new Color(1f, 0.8f, 0.3f);
	private Color winFontNormalColor = new Color(0.5f, 0.6f, 1f);

	[SerializeField]
	private bool isThisClassics = false;

	[SerializeField]
	private float duration = 1f;

	private void Awake()
	{
		if (this.lastWinLabel == null)
			this.lastWinLabel = this.gameObject.GetComponent<UILabel>();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	}

	private void Start()
	{
		lastWinLabel.alpha = 0;
	}

	// Updates the display with a special string (such as "MYSTERY GIFT!").  The overload below is
	// for regular use
	public void UpdateLastWinText(string text, Color color)
	{
		if (tweenColor)
			tweenColor.enabled = false;
		lastWinLabel.color = color;
		lastWinLabel.text = text;
		lastWinLabel.alpha = 1;
	}

	public void UpdateLastWin(decimal val, string prefix = "", string suffix = "")
	{
		if (val > 0)
		{
			// StartCoroutine cannot run on an inactive object, so while hidden a positive win is
			// not shown at all.
			if (gameObject.activeInHierarchy)
				updateLastWinRoutine = StartCoroutine(UpdateLastWinDelayed(val, prefix, suffix));
		}
		else
		{
			if (updateLastWinRoutine != null)
				StopCoroutine(updateLastWinRoutine);
			updateLastWinRoutine = null;
			if (tweenColor)
			{
				tweenColor.Reset();
				tweenColor.enabled = false;
			}
			lastWinLabel.alpha = 0;
		}
	}

	private IEnumerator UpdateLastWinDelayed(decimal val, string prefix, string suffix)
	{
		yield return new WaitForSeconds(0.5f);

		var lastWinString = prefix + val.ToString(Game.numberFormatInt) + suffix;
		lastWinLabel.text = lastWinString;
		lastWinLabel.color = winFontHighlightColor;

		if (!isThisClassics)
		{
			tweenColor = TweenColor.Begin(lastWinLabel.gameObject, 5f, winFontNormalColor);
			tweenColor.delay= 0.1f;
			tweenColor.method = UITweener.Method.EaseOut;
			tweenColor.ignoreTimeScale = false;
		}
		
		if (fadeAfterDuration)
		{
			yield return new WaitForSeconds(duration);
			yield return StartCoroutine(AlphaFade());
		}
	}

	private IEnumerator AlphaFade()
	{
		if (tweenColor != null)
		{
			tweenColor.enabled = false;          
		}

		lastWinLabel.alpha = 1;
		// Fades to transparent from the label's current colour; the delay is 1.2 seconds during
		// autospin and 0.5 otherwise.
		tweenColor = TweenColor.Begin(lastWinLabel.gameObject, 0.8f, new Color(lastWinLabel.color.r, lastWinLabel.color.g, lastWinLabel.color.b, 0));
		tweenColor.delay = MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN) ? 1.2f : 0.5f;
		tweenColor.ignoreTimeScale = false;

		isFading = true;
		yield return new WaitForSeconds(tweenColor.delay + tweenColor.duration);
		isFading = false;
	}

	private void OnSpinStarted()
	{
		if (lastWinLabel.alpha > 0)
		{
			
		}
	}

}
