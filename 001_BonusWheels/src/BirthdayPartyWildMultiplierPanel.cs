/*
 * Animates the Birthday wild multiplier panel. Two wild symbol tweens flip open as wilds are
 * revealed and flip back when the spin ends. Reveals arrive through the static wildRevealed action
 * and are counted in pairs: the second reveal of a pair queues the machine's current win
 * multiplier. When the right tween finishes opening, one queued multiplier is taken off and a glow
 * rolls across the multiplier boxes before settling on the matching box. Spin start and end
 * notifications reset the count and the glows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirthdayPartyWildMultiplierPanel : MonoBehaviour
{
    public UILabel[] multiplierBoxLabels;
    public UISprite[] multiplierBoxGlows;
    public LightEffects lights;
    public TweenPosition leftWildSymbolTween;
    public TweenPosition rightWildSymbolTween;
    public UISprite leftWildSymbol;
    public UISprite rightWildSymbol;
    public float fastTweenSpeed = 0.4f;
    public float slowTweenSpeed = 1.0f;
    public float rollGlowEffectTime = 2.0f;

    [SerializeField] UISprite lWildBackground;
    [SerializeField] UISprite rWildBackground;

    private BirthdaySlotMachine birthdayMachine;
    private int wildsRevealed = 0;
    private Queue<string> lastWinMultiplierQueue = new Queue<string>();
    /// <summary>
    /// Shared by all instances, and each panel subscribes in Awake and unsubscribes in OnDestroy.
    /// It starts with an empty delegate, so invoking it with no panels does nothing.
    /// </summary>
    public static Action wildRevealed = delegate () { };
    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	    NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        wildRevealed += onWildRevealed;
    }

    void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
        wildRevealed -= onWildRevealed;
    }

    void OnEnable()
    {
        //Set the start of the bonus to closed
        {
            leftWildSymbol.spriteName = "wi";
        }
        {
            rightWildSymbol.spriteName = "wi";
        }

        //Set wild background and activate otherwise turn off
        if (lWildBackground.atlas.GetSprite("symbol_blocker") != null)
        {
            // The backgrounds are shown only when the atlas holds this sprite; otherwise both are
            // hidden.
            lWildBackground.spriteName = "symbol_blocker";
            rWildBackground.spriteName = "symbol_blocker";

        NGUITools.SetActive(lWildBackground.gameObject, true);
            NGUITools.SetActive(rWildBackground.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(lWildBackground.gameObject, false);
            NGUITools.SetActive(rWildBackground.gameObject, false);
        }


        this.rightWildSymbolTween.duration = this.leftWildSymbolTween.duration = fastTweenSpeed;
        this.leftWildSymbolTween.Play();

        // Only the right tween reports finishing, so a full pair flip triggers the glow roll once.
        this.rightWildSymbolTween.onFinished = this.onRightWildSymbolTweenFinish;
        this.rightWildSymbolTween.Play();

        this.lights.ForceStopAllAnimations();
        this.lights.SetAllLights(false);

        this.birthdayMachine = (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as BirthdaySlotMachine);
        for (int i = 0; i < this.multiplierBoxLabels.Length; ++i)
            this.multiplierBoxLabels[i].text = this.birthdayMachine.wildMultipliersValues[this.birthdayMachine.selectedFeatureSet][i].ToString();

        foreach (UISprite sprite in this.multiplierBoxGlows)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    void onWildRevealed()
    {
        wildsRevealed++;
        // The first reveal flips only the left wild and clears the glows. The second flips both,
        // resets the count, and queues the multiplier as text to match the labels later.
        if (wildsRevealed > 1)
        {
            wildsRevealed = 0;

			this.rightWildSymbolTween.duration = this.leftWildSymbolTween.duration = this.fastTweenSpeed;
			this.leftWildSymbolTween.Play(true); // flip left wild symbol over
			this.rightWildSymbolTween.Play(true); // flip right wild symbol over

            lastWinMultiplierQueue.Enqueue(this.birthdayMachine.creditWinningsMult.ToString());
        }
        else
        {
            this.rightWildSymbolTween.duration = this.leftWildSymbolTween.duration = this.fastTweenSpeed;
			this.leftWildSymbolTween.Play(true); // flip left wild symbol over

            //roll off lit flag if lit
            foreach (UISprite sprite in this.multiplierBoxGlows)
            {
                sprite.gameObject.SetActive(false);
            }
        }
    }

    void onRightWildSymbolTweenFinish(UITweener tweener)
    {
        // A backward finish after OnSpinEnded is ignored, so only an opening flip starts the roll.
        // Any roll still running is stopped before the next queued value starts.
        if (this.rightWildSymbolTween.direction == AnimationOrTween.Direction.Forward)
        {
            this.lights.Idle1();
            StopAllCoroutines();
            if (lastWinMultiplierQueue.Count > 0)
            {
                StartCoroutine(doRollGlowEffect(lastWinMultiplierQueue.Dequeue()));
            }
        }
    }

    void OnSpinStarted()
    {
        wildsRevealed = 0;
        foreach(UISprite sprite in this.multiplierBoxGlows)
        {
            sprite.gameObject.SetActive(false);
        }
    }

	void OnSpinEnded()
	{
        if (wildsRevealed == 0)
        {
            //roll off lit flag if lit
            foreach (UISprite sprite in this.multiplierBoxGlows)
            {
                sprite.gameObject.SetActive(false);
            }
        }
		// Closing is slower than opening, and reveals in this spin are ignored once the count is
		// back to zero.
		this.rightWildSymbolTween.duration = this.leftWildSymbolTween.duration = this.slowTweenSpeed;
		this.leftWildSymbolTween.Play(false); // flip wild symbols back over
		this.rightWildSymbolTween.Play(false); 

		this.lights.ForceStopAllAnimations();
		this.lights.SetAllLights(false);
	}

    IEnumerator doRollGlowEffect(string multiplierNumber)
    {
        float startTime = Time.time;
        int index = 0;
        // Lights one glow at a time, roughly every 0.1 s plus a frame, cycling with the modulo for
        // rollGlowEffectTime seconds.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if ((Time.time - startTime) > rollGlowEffectTime)
            {
                break;
            }
            for (int i = 0; i < multiplierBoxGlows.Length; i++)
            {
                multiplierBoxGlows[i].gameObject.SetActive((i == index) ? true : false); 
            }
            index = (index + 1) % multiplierBoxGlows.Length;
            yield return null;
        }

        for (int i = 0; i < multiplierBoxGlows.Length; i++)
        {
            // Every box whose label text equals the multiplier stays lit. This can be none, or
            // several if labels repeat, and the glows must not outnumber the labels.
            multiplierBoxGlows[i].gameObject.SetActive((multiplierBoxLabels[i].text == multiplierNumber) ? true : false);
        }

        Debug.Log(multiplierNumber);

        yield return new WaitForSeconds(0.4f);
    }
}
