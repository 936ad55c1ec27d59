/*
 * Covers one reel with a locked overlay that can be revealed. A clip panel first shows the full
 * six-symbol reel height. A reveal plays the unlock animation and particles, then shrinks the clip
 * height to near zero with a GoKit tween. Awake sizes the clip values from the current level's
 * symbol width, height and scale, collects every UITweener under the foliage parent and scales the
 * leaves. isRevealed blocks a second reveal until ShowFullSymbol clears it. SetUp shows one of two
 * CatapultMarkGroups by reel index, and SetCheckMarks sets the state of both.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CatapultReelEffect : MonoBehaviour
{
	#region ClipPanel Params
	[Header("Clip Panel Params")]
	[SerializeField] private UIPanel targetPanel;
	[SerializeField] private GoEaseType easeType;
	[SerializeField] private float duration = 1;
	[SerializeField] private Vector4 startClipRange = new Vector4(0, 107, 200, 200);
	#endregion

	#region Lock/Unlock Params
	[Header("Lock/Unlock Params")]
	[SerializeField] private GameObject lockedUI;
	[SerializeField] private GameObject unlockUI;
	[SerializeField] private GameObject lockSprite;
	[SerializeField] private TweenPosition unlockTweenPos;
	[SerializeField] private CatapultMarkGroup markGroup3;
	[SerializeField] private CatapultMarkGroup markGroup6;
	[SerializeField] private TweenAlpha markGroupPanelAlpha;
	[SerializeField] private TweenPosition bottomParticleTween;
	[SerializeField] private GameObject wi;
	#endregion
	
	#region FX
	[Header("FX")]
	[SerializeField] private ParticleSystem[] particles = new ParticleSystem[0];
	[SerializeField] private GameObject foliageParent;
	[SerializeField] private GameObject[] leafArray;
	private List<UITweener> foliageTweens = new List<UITweener>();
	#endregion

	/// <summary>
	/// Awake overwrites x and y. y is six scaled symbols tall and serves as the full clip height.
	/// </summary>
	private Vector3 expandingFullBodyScale = new Vector3(200, 600, 1);
	private GoTweenConfig animationConfig;
	private bool isRevealed;

	/// <summary>
	/// GoTweenConfig.floatProp finds this property by the name "animDelta", so it must keep that
	/// name and stay a property.
	/// </summary>
	public float animDelta { get; set; }
	
	private void Awake()
	{
		startClipRange.z = LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale;
		expandingFullBodyScale.x = LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale;
		// For symbolHeight 100 and symbolScale 1.2, the full height is 100 * 1.2 * 6 = 720.
		expandingFullBodyScale.y = LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.symbolScale * 6;
		RecursivelyGrabTweeners(foliageParent.transform);
		UpdateLeafSize();
		ShowFullSymbol();
	}
	
	public void ShowLock()
	{
		// Forces the mark panel's alpha tween off and its alpha to 1, so the marks start fully
		// visible whatever a previous reveal left.
		markGroupPanelAlpha.Reset();
		markGroupPanelAlpha.enabled = false;
		markGroupPanelAlpha.alpha = 1;
			
		NGUITools.SetActive(lockedUI, true);
		NGUITools.SetActive(lockSprite, true);
		NGUITools.SetActive(unlockUI, false);
	}

	public void HideLock() 
	{
		NGUITools.SetActive(unlockUI, false);
		NGUITools.SetActive(lockedUI, false);
	}

	public void SetCheckMarks(int checkMarks) 
	{
		markGroup3.SetState(checkMarks);
		markGroup6.SetState(checkMarks);
	}
	
	public void AnimatedReveal()
	{
		// Already revealing or revealed; only ShowFullSymbol clears the flag.
		if (isRevealed)
		{
			return;
		}
		StartCoroutine(UnlockReveal());
	}
	
	public void ShowFullSymbol()
	{
		isRevealed = false;
		Vector4 clipRange = targetPanel.clipRange;
		clipRange.x = startClipRange[0];
		clipRange.y = startClipRange[1];
		clipRange.z = LevelManager.CurrentLevel.symbolWidth*LevelManager.CurrentLevel.symbolScale;
		// The height comes from expandingFullBodyScale.y, so Awake sets that before calling this
		// method.
		clipRange.w = expandingFullBodyScale[1];
		targetPanel.clipRange = clipRange;
		// Stored so the reveal animation keeps this x and y.
		startClipRange = clipRange;
	}
	
	public void SetUp(int index)
	{
		// Indices 0 to 3 show the three-mark group; higher indices show the six-mark group.
		NGUITools.SetActive(markGroup3.gameObject, index <= 3);
		NGUITools.SetActive(markGroup6.gameObject, index > 3);
		// Raises the effect by half a scaled symbol height; height 100 at scale 1.2 gives y 60.
		this.gameObject.transform.localPosition = new Vector3(0, LevelManager.CurrentLevel.symbolScale * LevelManager.CurrentLevel.symbolHeight / 2f, 0);

		// Only on the WesternGold level, at reel 4 and with wi assigned, is wi turned 180 degrees
		// about Y.
		if (LevelManager.CurrentLevel.name == "WesternGold" && index == 4 && wi != null)
		{
			wi.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
	}
	
	private IEnumerator UnlockReveal()
	{
		// Set before the first wait, so AnimatedReveal calls during the delay cannot start a
		// second coroutine.
		isRevealed = true;
		yield return new WaitForSeconds(.5f);
		NGUITools.SetActive(unlockUI, true);
		NGUITools.SetActive(lockSprite, false);
		markGroupPanelAlpha.Play(true);
		// The particle delay and the wait below both use the unlock tween's duration plus delay
		// plus 0.1 s, e.g. 1 + 0.2 + 0.1 = 1.3 s. The bottom particle tween and the clip shrink
		// therefore start together after the unlock tween ends.
		PlayParticles(unlockTweenPos.duration + unlockTweenPos.delay + .1f);
		yield return new WaitForSeconds(unlockTweenPos.duration + unlockTweenPos.delay + .1f);
		NGUITools.SetActive(unlockUI, false);
		DoRevealAnimation();
	}
	
	// Animates the clip panel scale
	private void DoRevealAnimation()
	{
		startClipRange.z = LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale;
		targetPanel.clipRange = startClipRange;
		animDelta = 0;		

		// The config is built once and reused. Its onUpdate passes the current animDelta to
		// OnUpdateAnimate.
		if (animationConfig == null)
		{
			animationConfig = new GoTweenConfig()
				.floatProp("animDelta", 1, false)
				.setEaseType(easeType)
				.onUpdate(animUpdate => 
				{
					OnUpdateAnimate(animDelta);
				});
		}
		// Animates animDelta from 0 to 1 over duration seconds with easeType.
		Go.to(this, duration, animationConfig);
	}
	
	// Updates the ClipPanel during animation
	void OnUpdateAnimate(float t)
	{
		// The height goes from the full body height at t 0 to 0.01 at t 1; with a full height of
		// 720, t 0.5 gives about 360.
		float localHeight = Mathf.Lerp(expandingFullBodyScale[1], 0.01f, t);
		Vector4 clipRange = targetPanel.clipRange;
		clipRange.x = startClipRange[0];
		clipRange.y = startClipRange[1];
		clipRange.z = startClipRange[2];
		clipRange.w = localHeight;
		targetPanel.clipRange = clipRange;
	}
	
	void PlayParticles(float delay)
	{
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
		// The delay is set before Reset and Play so the replayed tween waits the given time.
		bottomParticleTween.delay = delay;
		bottomParticleTween.Reset();
		bottomParticleTween.Play(true);
	}
	
	public void PlayBrushFoliage(bool forward) 
	{
		if (foliageTweens.Count > 0) 
		{
			for (int i = 0; i < foliageTweens.Count; i++) 
			{
				foliageTweens[i].Play(forward);
			}
		}
	}

	private void RecursivelyGrabTweeners(Transform t) 
	{
		// Collects tweens on this transform and all its descendants, depth first, including those
		// on the foliage parent itself.
		UITweener[] tweens = t.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++) 
		{
			foliageTweens.Add(tweens[i]);
		}

		if (t.childCount > 0) 
		{
			for (int i = 0; i < t.childCount; i++) 
			{
				RecursivelyGrabTweeners(t.GetChild(i));
			}
		}
	}
	
	private void UpdateLeafSize()
	{
		// Every leaf gets the same scale, taken from the current level.
		Vector3 scaleVector = LevelManager.CurrentLevel.catapultLeafTransform;
		for (int i = 0; i < leafArray.Length; i++)
		{
			leafArray[i].transform.localScale = scaleVector;
		}
	}
}
