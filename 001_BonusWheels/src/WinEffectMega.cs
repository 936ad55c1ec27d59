/*
 * Runs a big-win celebration in which coin stacks play, a text animation triggers, a payout label
 * counts up, and a background tint fades in and later fades out. PlayEffect starts each run,
 * OnCountUpComplete starts the cash-out chain, and a timed DisableSelf ends the run. Disabling the
 * object deactivates the spawner, cancels pending invokes and posts a stats update. Enabling it
 * again resets the coin stacks and replays the effect.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WinEffectMega : MonoBehaviour
{
	public enum CashOutStyle
	{
		None,
		Flying,
		Particles
	}

	public CoinStacks3D[] coinStacks;

	public Animator textAnimator;

	public float animatorDoneDelay;

	public CountUpLabel countUpLabel;

	public UIPanel countUpPanel;

	public UITweener[] playTweeners;

	public MeshRenderer backgroundMeshRenderer;

	private Material mBackgroundMat;

	private Color mBackgroundColor;

	public Transform backgroundScaleRoot;

	public FlyingParticles cashOutParticleSystem;

	private Color originalCountUpOutlineColor;

	public float textDelay = 1.9f;

	public float countUpDelay = 1.5f;

	public float countUpFadeOutDelay = 0.7f;

	public float cashOutDelay = 1f;

	public bool setDoneOnCountUpComplete = true;

	private bool firstEnable = true;

	[FormerlySerializedAs("backgroundFadeTime")]
	public float backgroundFadeInTime = 3.5f;

	public float backgroundFadeOutTime = 2.5f;

	public CashOutStyle cashOutStyle = CashOutStyle.Particles;

	public Color countUpCompleteOutlineColor = Color.black;

	[NonSerialized]
	public WinEffectMegaInstantiator myInstantiator;

	public bool countUpLate = true;

	public float disableSelfTime = 5f;

	/// <summary>
	/// The label's grandparent is shown and hidden as the whole count-up group.
	/// </summary>
	private GameObject countUpRoot => countUpLabel.transform.parent.parent.gameObject;

	private void Awake()
	{
		mBackgroundMat = backgroundMeshRenderer.material;
		mBackgroundColor = mBackgroundMat.GetColor("_TintColor");
		// The tint starts at black, so the fade-in runs from black up to the material's stored
		// colour.
		mBackgroundMat.SetColor("_TintColor", Color.black);
		NGUITools.SetActive(countUpRoot, false);
		originalCountUpOutlineColor = countUpLabel.UiLabel.effectColor;
	}

	private void Start()
	{
		PlayEffect();
	}

	private void OnEnable()
	{
		if (firstEnable)
		{
			// Start plays the first run, so the first enable is skipped to keep the effect from
			// starting twice.
			firstEnable = false;
			return;
		}
		NGUITools.SetActive(countUpRoot, false);
		foreach (CoinStacks3D coinStacks3D in coinStacks)
		{
			coinStacks3D.Reset();
		}
		PlayEffect();
	}

	private void OnDisable()
	{
		if (myInstantiator)
		{
			myInstantiator.gameObject.SetActive(false);
		}
		CancelInvoke();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	private void PlayEffect()
	{
		CancelInvoke();
		// The whole effect switches off disableSelfTime seconds after it starts, 5 s by default,
		// whatever stage it has reached.
		Invoke("DisableSelf", disableSelfTime);
		UITweener[] array = playTweeners;
		foreach (UITweener uITweener in array)
		{
			uITweener.Reset();
			uITweener.Play(forward: true);
		}
		StartCoroutine(PlayingEffect());
		if (mBackgroundMat)
		{
			StartCoroutine(FadingBackground(fadeIn: true));
		}
		countUpLabel.UiLabel.effectColor = originalCountUpOutlineColor;
		// With countUpLate off, the count starts at once. Otherwise PlayingEffect starts it after
		// textDelay plus countUpDelay, which is 1.9 + 1.5 = 3.4 s by default.
		if (!countUpLate)
		{
			StartCountUp();
		}
	}

	private IEnumerator PlayingEffect()
	{
		CoinStacks3D[] array = coinStacks;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].Play();
		}
		yield return new WaitForSeconds(textDelay);
		textAnimator.SetTrigger("Play");
		yield return new WaitForSeconds(countUpDelay);
		if (countUpLate)
		{
			StartCountUp();
		}
	}

	private IEnumerator FadingBackground(bool fadeIn)
	{
		float t = 0f;
		float fadeTime = (fadeIn ? backgroundFadeInTime : backgroundFadeOutTime);
		while (t < fadeTime)
		{
			t += Time.deltaTime;
			// The stored colour is scaled by progress. Fading in over 3.5 s, the tint is at half
			// strength when t = 1.75; fading out, it drops from full strength towards zero.
			float num = (fadeIn ? (t / fadeTime) : (1f - t / fadeTime));
			mBackgroundMat.SetColor("_TintColor", mBackgroundColor * num);
			yield return null;
		}
		// The loop can end before reaching the exact end value, so the final colour is set here.
		mBackgroundMat.SetColor("_TintColor", fadeIn ? mBackgroundColor : Color.black);
	}

	private void StartCountUp()
	{
		NGUITools.SetActive(countUpRoot, true);
		// Counts from 0 up to the final payout that BigWinEffect holds.
		countUpLabel.SetText(BigWinEffect.FinalCreditPayout, 0m);
	}

	public void OnCountUpComplete()
	{
		if (setDoneOnCountUpComplete)
		{
			Invoke("AnimationDone", animatorDoneDelay);
		}
		CashOutSoon();
		countUpLabel.UiLabel.effectColor = countUpCompleteOutlineColor;
		if (countUpPanel)
		{
			StartCoroutine(FadeOutCountUpPanel());
		}
	}

	public void AnimationDone()
	{
		CancelInvoke("AnimationDone");
		textAnimator.SetTrigger("Done");
	}

	public void CashOutSoon()
	{
		CancelInvoke("CashOut");
		Invoke("CashOut", cashOutDelay);
	}

	public void CashOut()
	{
		if (cashOutStyle == CashOutStyle.Flying)
		{
			CoinStacks3D[] array = coinStacks;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].CashOutFlying();
			}
		}
		else if (cashOutStyle == CashOutStyle.Particles)
		{
			CoinStacks3D[] array2 = coinStacks;
			foreach (CoinStacks3D coinStacks3D in array2)
			{
				coinStacks3D.CashOutAsParticles(cashOutParticleSystem);
			}
			// After 0.9 s the particles are sent on, and the first stack's particle system is the
			// one that flies to the destination.
			Invoke("SendParticlesToDestination", 0.9f);
		}
		else if (cashOutStyle == CashOutStyle.None)
		{
			CoinStacks3D[] array3 = coinStacks;
			for (int i = 0; i < array3.Length; i++)
			{
				array3[i].CashOutNoAnimation();
			}
		}
		StartCoroutine(FadingBackground(fadeIn: false));
	}

	private void SendParticlesToDestination()
	{
		if (coinStacks.Length > 0)
		{
			coinStacks[0].cashOutParticleSystem.FlyToDestination();
		}
	}

	private IEnumerator FadeOutCountUpPanel()
	{
		float t = 0f;
		float countUpFadeDuration = 0.3f;
		yield return new WaitForSeconds(countUpFadeOutDelay);
		while (t < 1f)
		{
			// Progress grows by elapsed time divided by 0.3 s, so after countUpFadeOutDelay the
			// panel goes from opaque to clear in 0.3 s.
			t += Time.deltaTime / countUpFadeDuration;
			countUpPanel.alpha = 1f - t;
			yield return null;
		}
		countUpPanel.alpha = 0f;
	}

	private void DisableSelf()
	{
		// Stops the running sequence and fade coroutines before the object is deactivated.
		StopAllCoroutines();
		base.gameObject.SetActive(value: false);
	}
}
