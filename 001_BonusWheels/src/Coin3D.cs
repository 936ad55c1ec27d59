/*
 * Animates one coin of a 3D stack: a delayed, curve-driven drop to its resting place, then either
 * a randomized spline flight or a shrink-out, with an optional shadow sprite faded along the way.
 * The owning stack calls SetupOriginalPositon first, then TweenPosition, and reads lastCoinLanded
 * when onCoinLanded fires. Both exits end by deactivating the coin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coin3D : MonoBehaviour {

	public CoinStacks3D coinStackParent;
	public float timeOffset;

	public Vector3 originalPosition;
	public Vector3 destinationPosition;

	public Quaternion originalRotation;

	[System.NonSerialized]
	public float tweenDelay;

	[System.NonSerialized]
	public float tweenDuration = 1.00f;

	private Vector3 originalScale;

	public int index;

	private float animationProgress;

	public float pathRandomness = 0.25f;

	// Shadow:
	public SpriteRenderer shadowSprite;

	public UnityEngine.Events.UnityEvent onCoinLanded;

	public GoEaseType flyEaseType;

	/// <summary>
	/// The current rotation and scale are captured here, so this must run after the coin is placed;
	/// ScaleComplete restores this scale.
	/// </summary>
	public void SetupOriginalPositon(CoinStacks3D parent, Vector3 originalPos, Vector3 destinationPos)
	{
		this.coinStackParent = parent;
		this.originalPosition = originalPos;
		this.destinationPosition = destinationPos;
		this.originalRotation = this.transform.localRotation;
		this.originalScale = this.transform.localScale;

		if (this.shadowSprite)
		{
			this.SetShadowAlpha (0f);
		}
	}

	public void RandomizeTimeOffset(float min, float max)
	{
		this.timeOffset = Random.Range (min, max);
	}

	#region Tweening Falling Animation
	public void TweenPosition(AnimationCurve curve, Vector3 from, Vector3 to)
	{
		this.animationProgress = 0;
		this.transform.localPosition = from;

		if (this.shadowSprite)
		{
			this.SetShadowAlpha (0f);
		}

		StartCoroutine (Tweening (curve, from, to));
	}

	IEnumerator Tweening (AnimationCurve curve, Vector3 from, Vector3 to)
	{
		// The stack sets tweenDelay to stagger the coins before each one starts moving.
		yield return new WaitForSeconds (this.tweenDelay);

		while (this.animationProgress < 1)
		{
			// The curve value, not the linear progress, is the lerp factor, so the curve alone
			// decides the path and its direction.
			this.animationProgress += Time.deltaTime / tweenDuration;
			float progress = curve.Evaluate(this.animationProgress);
			this.transform.localPosition = Vector3.Lerp (from, to, progress);

			if (this.shadowSprite && this.animationProgress > 0.66f)
			{
				// Alpha uses the curve value: 0.9 gives (0.9-0.66)*3 = 0.72, shown as 0.504 after
				// the 0.7 cap.
				this.SetShadowAlpha( (progress - 0.66f) * 3f);
			}
			yield return null;
		}

		this.animationProgress = 1.00f;
		this.transform.localPosition = to;

		// This is set before the event fires because the stack's landing handler reads
		// lastCoinLanded to place its sparkle.
		this.coinStackParent.lastCoinLanded = this;
		this.onCoinLanded.Invoke ();

	}

	private void SetShadowAlpha(float a)
	{
		float maxAlpha = 0.7f; // so it's not pitch black
		this.shadowSprite.color = new Color (this.shadowSprite.color.r, this.shadowSprite.color.g, this.shadowSprite.color.b, a * maxAlpha);
	}

	private void FadeOutShadow(float fadeTime)
	{
		StartCoroutine (FadingOutShadow (fadeTime));
	}

	IEnumerator FadingOutShadow(float fadeTime)
	{
		float t = 0f;
		while (t < fadeTime)
		{
			this.SetShadowAlpha (1f - (t / fadeTime));
			t += Time.deltaTime;
			yield return null;
		}
		this.SetShadowAlpha (0f);
	}

	
	#endregion

	public void FlyTo(Vector3 position, float flyTime)
	{
		if ( this.shadowSprite )
		{
			this.FadeOutShadow (0.33f);
		}

		// The first waypoint sits a quarter of the way along, lifted by 0.2 plus up to
		// pathRandomness and jittered sideways; the second sits halfway with jitter on every axis.
		Vector3 midPoint = Vector3.Lerp (this.transform.position, position, 0.25f);
		Vector3 offSetPoint = midPoint + new Vector3( Random.Range(-this.pathRandomness, this.pathRandomness), Random.Range(0f, this.pathRandomness) + 0.2f, Random.Range(-this.pathRandomness, this.pathRandomness));

		Vector3 midPoint3 = Vector3.Lerp (this.transform.position, position, 0.5f);
		Vector3 offSetPoint3 = midPoint3 + new Vector3( Random.Range(-pathRandomness,pathRandomness), Random.Range (-pathRandomness,pathRandomness), Random.Range(-pathRandomness,pathRandomness));
		
		// Start and destination appear twice, giving the spline extra control points at each end.
		Vector3[] path = {this.transform.position, this.transform.position, offSetPoint, offSetPoint3, position, position};
		if (path.Length > 0)
		{
			GoSpline spline = new GoSpline(path);
			GoTweenConfig config = new GoTweenConfig().positionPath(spline, false, GoLookAtType.NextPathNode).setEaseType(this.flyEaseType).setDelay(0f).onComplete( delegate(AbstractGoTween a){
				this.FlyComplete();
			});
			(Go.to (this.transform, flyTime, config)).autoRemoveOnComplete = true;
		}
	}

	void FlyComplete()
	{
		NGUITools.SetActive (this.gameObject, false);
	}

	#region Scale Out
	public void ScaleOut()
	{
		if (this.shadowSprite)
		{
			this.FadeOutShadow (0.33f);
		}

		GoTweenConfig config = new GoTweenConfig ().scale (0.1f).setEaseType (GoEaseType.BackIn).onComplete (delegate (AbstractGoTween a) {
			this.ScaleComplete();
		});

		(Go.to (this.transform, 0.4f, config)).autoRemoveOnComplete = true;
	}

	void ScaleComplete()
	{
		// Restoring the scale recorded at setup lets a deactivated coin be shown again at full
		// size by Reset.
		this.transform.localScale = this.originalScale;

		if (this.shadowSprite)
		{
			this.SetShadowAlpha(0f);
		}

		this.gameObject.SetActive(false);
	}
	#endregion
}
