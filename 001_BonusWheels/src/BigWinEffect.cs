/*
 * Plays the big win sequence for the static FinalCreditPayout. On enable it works out how many
 * crescendo tiers the payout reaches and chains one slider fill per tier, whose start and end
 * callbacks recolor the bar and swap the tier word, while the coin label counts up in parallel.
 * Tier data is built once in Awake from the JSON asset, and finalIndex, set in OnEnable, is read
 * later by the fill callbacks and by Skip. Skip cuts the count and the fills short and fades the
 * panel. OnDisable saves the win, cashes out coin stacks or posts a stats update, and hands
 * control back to the reels unless a multiplier wheel window is queued next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// This receives the BigWin amount through FinalCreditPayout. Then it controls the BigWin animation with timed crescendo sequences.
/// It also puts the reels in fullscreen mode while it is shown.
/// </summary>
public class BigWinEffect : MonoBehaviour
{
    public float finalResultsDuration = 1.5f; // Play the final animation after the count up and multiplier spin are done

    public UILabel coinLabel;
    public GameObject panel;
    public EasyFontTextMesh textLabel;
    public EasyFontTextMesh glowLabel;
    public GameObject textGroup; // The entire cluster of effects, but not the main coinLabel.
    public bool showCoinStack = true;
    public ParticleSystem coinParticles;
    private AudioSource countUpSound;
    /// <summary>
    /// Must be set before the object is enabled; zero or less makes OnEnable switch the object
    /// straight off.
    /// </summary>
    public static decimal FinalCreditPayout;
    /// <summary>
    /// OnEnable replaces this with the reached tier's animationTime. It is spread across the bar
    /// fills and, plus finalResultsDuration, used as the count-up length.
    /// </summary>
    private float countDuration = 5f;
    private Coroutine countUpCoroutine;

    /// <summary>
    /// Maps tier progress to the fraction of countDuration elapsed when each bar fill ends. With
    /// the default linear curve the first fill takes two shares and each later fill takes one.
    /// </summary>
    public AnimationCurve crescendoTimePerLevelCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
    public TextAsset bigWinCrescendoData = null;
    /// <summary>
    /// One entry per JSON tier in file order; index 0 supplies the opening word and bar color.
    /// </summary>
    private List<BigWinCrescendoItem> crescendoDataList = new List<BigWinCrescendoItem>();
    public UISlider sliderBar = null;
    public UISprite sliderFill = null;

    public AudioSource audioSource = null;

    /// <summary>
    /// After OnEnable this is one past the highest tier reached, so the last bar fill is for
    /// finalIndex - 1.
    /// </summary>
    private int finalIndex = 0;
    /// <summary>
    /// Best win saved for the last machine; read on enable and compared in BigWinComplete.
    /// </summary>
    private decimal lastBigWinValue = 0;

    public UILabel biggestBigWinLabel;
    public UIButton skipButton;
    public TweenScale tweenScaleUp;

    /// <summary>
    /// Kept so that a re-enable destroys the previous chain before building a new one.
    /// </summary>
    private GoTweenChain tweenChain = null;

    /// <summary>
    /// Growth step for tweenScaleUp per tier, recomputed from the screen aspect ratio in OnEnable.
    /// </summary>
    private float scaleUpIncrement = 0.08f;

    public Transform coinSourceGlow;
    public UISprite fullMeterGlow;

    public ParticleSystem fillBarParticles;

    [Header("Colorize:")]
    public MeshRenderer[] glowMeshes = null;
    public ParticleSystem[] particles = null;
    public UIWidget[] widgets = null;

    private WaitForBigWinComplete _waitForBigWinComplete;
    private WaitForBigWinComplete waitForBigWinComplete
    {
        // Looked up from ConnectionlessPopupManager on first access and cached after that.
        get
        {
            if (null == _waitForBigWinComplete)
            {
                _waitForBigWinComplete = ConnectionlessPopupManager.GetWindow<WaitForBigWinComplete>();
            }
            return _waitForBigWinComplete;
        }
    }

    private void Awake()
    {
        var fullJson = MiniJSON.Json.Deserialize(bigWinCrescendoData.text) as IList;
        // Every item gets the credits of the first purchase after the ascending SalePrice sort as
        // a shared base. Each JSON entry must carry words, multiplier, animationTime,
        // localizationKey and color.
        var displayPurchases = StoreController.GetDisplayPurchases(Consumable.credits, 6);
        displayPurchases.Sort((x, y) => (x.SalePrice > y.SalePrice) ? 1 : -1);
        foreach (IDictionary singlePurchaseData in fullJson)
        {
            crescendoDataList.Add(new BigWinCrescendoItem(
                singlePurchaseData["words"].ToString(),
                singlePurchaseData["multiplier"].ToString(),
                displayPurchases[0].Credits,
                singlePurchaseData["animationTime"].ToString(),
                singlePurchaseData["localizationKey"].ToString(),
                singlePurchaseData["color"].ToString() //Hex color string. 24 bits colors. "356D9C" like HTML hex. Same as the JSON file
                )
                );
        }
    }

    void OnEnable()
    {
        // We run this here to make sure the Screen.width is received and processed when it's actually shown on screen
        CalculateAspectRatio();

        // Deactivating here still fires OnDisable, so the completion steps run even when nothing
        // was won.
        if (FinalCreditPayout <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        biggestBigWinLabel.text = Localization.Localize("bigWin", "BIG WIN");

        coinParticles.Clear();
        coinParticles.enableEmission = true;
        coinParticles.gameObject.SetActive(true);
        // Grows the coin glow from a tenth of its size to full size over 0.5 seconds.
        StartCoroutine(ScaleCoinGlow(new Vector3(0.1f, 0.1f, 0.1f), Vector3.one));

        lastBigWinValue = BigWinCollectionsManager.getLastSavedBigWin(BigWinCollectionsManager.lastMachineName);

        textLabel.Text = glowLabel.Text = Localization.Localize(crescendoDataList[0].localizationKey, crescendoDataList[0].word);

        // Finds the first tier whose creditThreshold is above the payout; the tier before it is
        // the one reached. Example: thresholds 100, 500, 2000, 8000 and a payout of 3000 stop at i
        // = 3, so finalIndex = 2.
        int i = 0;
        for (; i < crescendoDataList.Count; i++)
        {
            if (FinalCreditPayout < crescendoDataList[i].creditThreshold)
            {
                finalIndex = i - 1;
                break;
            }
        }
        //If something goes wrong that all of the thresholds are met, then just do whatever is best
        if (i == crescendoDataList.Count) finalIndex = crescendoDataList.Count - 1;

        //We don't want index values lower than 1, if it is, we just make it 1. (ZERO is completely illogical)
        else if (finalIndex <= 0) finalIndex = 1;

        // The animation length comes from the reached tier, which is tier 2 in the example.
        countDuration = crescendoDataList[finalIndex].animationTime;

        float sum = 0;

        if (tweenChain != null)
        {
            tweenChain.destroy();
        }
        tweenChain = new GoTweenChain();

        // From here finalIndex is one past the reached tier (3 in the example). That makes it the
        // exclusive loop bound below and lets onBarFillEnd read the next tier's threshold.
        finalIndex = finalIndex + 1;

        sliderBar.sliderValue = 0;

        // The bar starts empty in the first tier's color, with the full-meter glow and the label
        // outline hidden, so every showing starts from the same look.
        Color startColor = HexToColor(crescendoDataList[0].color);
        sliderFill.color = startColor;
        UpdateMeshColors();
        fullMeterGlow.color = new Color(fullMeterGlow.color.r, fullMeterGlow.color.g, fullMeterGlow.color.b, 0f);
        coinLabel.effectColor = new Color(coinLabel.effectColor.r, coinLabel.effectColor.g, coinLabel.effectColor.b, 0f);

        // Builds one linear 0-to-1 fill for each tier from 1 to finalIndex - 1, each lasting the
        // gap between successive curve points. Example with finalIndex 3, countDuration 6 and the
        // linear curve: tier 1 ends at 6 * 2/3 = 4 seconds and lasts 4; tier 2 ends at 6 and lasts
        // 2.
        for (i = 1; i < finalIndex; ++i)
        {
            // Copied per iteration so each closure captures its own tier rather than the shared
            // loop variable.
            int temporalValue = i;
            float runningData = crescendoTimePerLevelCurve.Evaluate(((float)(i + 1)) / ((float)finalIndex)) * countDuration; //This + 1 is needed to fix a duration value bug.
            float timeForThisText = runningData - sum;
            sum = runningData;
            var onBarComplete = new GoTweenConfig().floatProp("sliderValue", 1.0f).setEaseType(GoEaseType.Linear).onBegin(
                delegate (AbstractGoTween barFillStart)
                {
                    onBarFillStart(temporalValue, timeForThisText);
                }
            ).onComplete(
                delegate (AbstractGoTween barFilledComplete)
                {
                    onBarFillEnd(temporalValue);
                }
            );
            GoTween myTween = new GoTween(sliderBar, timeForThisText, onBarComplete);
            tweenChain.append(myTween);
        }

        // Together the two delays keep the final word on screen for four seconds after the last
        // fill, before the chain completes and hides the panel.
        tweenChain.appendDelay(2f);
        tweenChain.appendDelay(2f);//Time to show and let the winner sink in.

        // Without a CoinStackManager, BigWinComplete takes the stats-notification path instead of
        // cashing out stacks.
        if (!CoinStackManager.Instance)
        {
            showCoinStack = false;
        }

        NGUITools.SetActive(textGroup, true);

        // Undoes the compounding per-tier scale-up done in onBarFillEnd.
        tweenScaleUp.transform.localScale = Vector3.one;

        fillBarParticles.Stop();
        fillBarParticles.Clear();

        panel.SetActive(true);
        skipButton.gameObject.SetActive(true);

        if (FullScreenManager.Instance)
        {
            FullScreenManager.Instance.GoFullScreen(true, false);
        }

        tweenChain.setOnCompleteHandler(
            delegate (AbstractGoTween tweenChainComplete)
            {
                onTweenChainComplete();
            }
        );
        tweenChain.play();

        // The count-up runs alongside the fills and lasts finalResultsDuration longer. With the
        // default curve it therefore ends together with the final partial fill started in
        // onBarFillEnd.
        StartCountUp(FinalCreditPayout, countDuration + finalResultsDuration);
    }

    private void onTweenChainComplete()
    {
        // Also called at the end of Skipping.
        if (panel != null)
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Runs as the fill for tier targetIndex begins. It tweens the fill color toward tier
    /// targetIndex - 1's color over the same time as the fill, refreshes the derived glow colors on
    /// each step, and starts the bar particles that onBarFillEnd clears.
    /// </summary>
    private void onBarFillStart(int targetIndex, float timeForThisText)
    {
        var toHexValue = HexToColor(crescendoDataList[targetIndex - 1].color);
        GoTweenChain barChain = new GoTweenChain();

        var colorChanging = new GoTweenConfig()
            .colorProp("color", toHexValue)
            .onUpdate(delegate (AbstractGoTween sliderUpdate)
            {
                UpdateMeshColors();
            });
        GoTween myTween = new GoTween(sliderFill, timeForThisText, colorChanging);
        barChain.append(myTween);

        barChain.play();
        fillBarParticles.Play();
    }

    private void UpdateMeshColors()
    {
        // Derives one color from the current fill color and pushes it to the glow mesh tints,
        // particle start colors and widgets, so they follow the bar as its color tweens.
        Color c = HSBColor.ChangeHSB(sliderFill.color, 0f, 1f, 1.5f);

        for (int i = 0; i < glowMeshes.Length; i++)
        {
            glowMeshes[i].material.SetColor("_TintColor", c);
        }

        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].startColor = c;
        }

        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].color = c;
        }
    }

    /// <summary>
    /// Runs when the fill for tier targetIndex reaches 1. It empties the bar, shows that tier's
    /// word with a punch and a sound, and grows the text group; on the last tier it also starts a
    /// partial fill lasting finalResultsDuration.
    /// </summary>
    private void onBarFillEnd(int targetIndex)
    {
        sliderBar.sliderValue = 0;

        if ((finalIndex - 1) == targetIndex)
        {
            GoTweenChain mChain = new GoTweenChain();

            float finalValue = 0f;
            // On the top tier there is no next threshold, so the bar stops at a random point
            // between 0.2 and 0.9. Skip is hidden because nothing is left to cut short.
            if (finalIndex == crescendoDataList.Count)
            {
                finalValue = UnityEngine.Random.Range(0.2f, 0.9f);
                skipButton.gameObject.SetActive(false);
            }
            else
            {
                // Otherwise the bar shows progress toward the next tier: a payout of 3000 against
                // a next threshold of 8000 fills it to 0.375. This reads the machine's
                // finalCreditPayout, not the static field.
                decimal value = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout / crescendoDataList[(finalIndex)].creditThreshold;

                finalValue = (float)value;
            }

            var mOnBarComplete = new GoTweenConfig().floatProp("sliderValue", (finalValue)).setEaseType(GoEaseType.Linear).onUpdate(
                delegate (AbstractGoTween sliderUpdate)
                {
                    UpdateMeshColors();
                }
            );
            GoTween fTween = new GoTween(sliderBar, finalResultsDuration, mOnBarComplete);
            mChain.append(fTween);
            mChain.appendDelay(0.3f);

            mChain.play();
        }

        textLabel.Text = glowLabel.Text = Localization.Localize(crescendoDataList[targetIndex].localizationKey, crescendoDataList[targetIndex].word);

        var onWordMove = new GoTweenConfig().localPosition(new Vector3(100, 100, 100), true).setEaseType(GoEaseType.Punch);
        Go.to(textGroup.transform, 0.1f, onWordMove);

        var onWordScaleUp = new GoTweenConfig().scale(textGroup.transform.localScale * 1.2f, true).setEaseType(GoEaseType.Punch);
        Go.to(textGroup.transform, 0.25f, onWordScaleUp);

        // Pitch rises 0.02 per tier, so tier 3 plays at 1.06.
        audioSource.pitch = 1.0f + (targetIndex * 0.02f);
        audioSource.Play();

        // Scales from the current size, so growth compounds across tiers while the step shrinks as
        // targetIndex rises. With scaleUpIncrement 0.06, tier 1 scales by 1.12 and tier 3 by 1.04.
        tweenScaleUp.from = tweenScaleUp.transform.localScale;
        tweenScaleUp.to = tweenScaleUp.transform.localScale * (1.0f + scaleUpIncrement / ((float)targetIndex / 2f));
        tweenScaleUp.Reset();
        tweenScaleUp.Play(true);

        foreach (ParticleSystem e in particles)
        {
            e.Play();
        }

        StartCoroutine(FullMeterGlowing());
        fillBarParticles.Clear();
    }

    /// <summary>
    /// Jumps to the end state. It shows the reached tier's word and color, stops the count-up and
    /// writes the full payout, kills the slider's fill and color tweens, sets a random partial
    /// fill, and then fades the panel out.
    /// </summary>
    public void Skip()
    {
        skipButton.gameObject.SetActive(false);
        coinParticles.Stop();

        textLabel.Text = glowLabel.Text = Localization.Localize(crescendoDataList[finalIndex - 1].localizationKey, crescendoDataList[finalIndex - 1].word);

        if (countUpCoroutine != null)
        {
            StopCoroutine(countUpCoroutine);
        }

        FinishCountUp(FinalCreditPayout);
        Go.killAllTweensWithTarget(sliderBar);
        Go.killAllTweensWithTarget(sliderFill);

        sliderBar.sliderValue = UnityEngine.Random.Range(0.2f, 0.9f);
        Color c = HexToColor(crescendoDataList[finalIndex - 1].color);
        sliderFill.color = c;
        UpdateMeshColors();

        fillBarParticles.Stop();

        StartCoroutine(Skipping());
    }

    /// <summary>
    /// Waits half a second and resets the panel's TweenAlpha. It then fades the panel alpha from 1
    /// to 0 over 0.6 seconds, clears the glow label's alpha and hides the panel as the end of the
    /// tween chain would.
    /// </summary>
    IEnumerator Skipping()
    {
        float t = 0.0f;
        float fadeDuration = 0.6f;
        UIPanel uiPanel = panel.GetComponent<UIPanel>();

        yield return new WaitForSeconds(0.5f);

        panel.GetComponent<TweenAlpha>().Reset();
        while (t < 1.0f)
        {
            t += Time.deltaTime / fadeDuration;
            uiPanel.alpha = 1f - t;
            yield return null;
        }

        uiPanel.alpha = 0f;

        glowLabel.SetColor(
            new Color(
                glowLabel.FontColorTop.r,
                glowLabel.FontColorTop.g,
                glowLabel.FontColorTop.b,
                0f
                )
            );

        onTweenChainComplete();
    }

    /// <summary>
    /// Runs whenever the object is switched off, including the early exit in OnEnable. When a
    /// multiplier wheel window is queued next, leaving fullscreen and the reels' completion call
    /// are left to that window.
    /// </summary>
    void OnDisable()
    {
        BigWinComplete();

        coinParticles.gameObject.SetActive(false);

        SoundManager.StopSFX();

        //This is to execute all methods that is expected when a Big win is done
        var mwManager = OtherWindowsManager.Instance.GetNextQueuedWindow();
        if (mwManager == null || mwManager.GetComponent<MultiplierWheelWindow>() == null)
        {
            if (FullScreenManager.Instance && FullScreenManager.isFullScreenView)
            {
                FullScreenManager.Instance.GoFullScreen(false, false);
            }
            MonoSingleton<ReelsManager>.Instance.OnBigWinComplete();
        }

        //We have to stop all coroutines here, otherwise the gamerunningstatus callback is put off and this hangs in a weird way.
        StopAllCoroutines();
        MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("ReelsManager.PlayWinEffects");
    }

    private void BigWinComplete()
    {
        // A tie also overwrites the saved best win.
        if (lastBigWinValue <= FinalCreditPayout)
            BigWinCollectionsManager.saveWin(BigWinCollectionsManager.lastMachineName, FinalCreditPayout);

        if (showCoinStack)
        {
            // Coin stacks cash out only for players below the multiplier wheel's minimum level;
            // otherwise this branch posts nothing.
            if (GameControlUI.Instance != null && CoinStackManager.Instance != null && App.Player.level < MultiplierWheelManager.minLevelValue)
            {
                CoinStackManager.Instance.CashOutStacks(
                    TransformPositionManager.Instance.GetPositions("BASE_COIN_STACK_SPAWNS"),
                    TransformPositionManager.Instance.GetPosition("CoinDestination"));
            }
        }
        //If there is no coinstack view we have to save the new total credits
        else if (NotificationCenter.DefaultCenter != null)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        }
    }

    private void UpdateCoinLabel(decimal currentValue)
    {
        coinLabel.text = currentValue.ToString(Game.numberFormatInt);
    }

    /// <summary>
    /// Starts the looping count-up sound when one is set up, and replaces any running count-up so
    /// that two never write the label at once.
    /// </summary>
    private void StartCountUp(decimal targetValue, float timeForThisCountup)
    {
        if (MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
        {
            countUpSound = SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp, true, 0f, float.MaxValue, float.MaxValue);
        }

        if (countUpCoroutine != null)
        {
            StopCoroutine(countUpCoroutine);
        }
        countUpCoroutine = StartCoroutine(CountUp(targetValue, timeForThisCountup));
    }

    /// <summary>
    /// Adds targetValue / duration per second, scaled by each frame's deltaTime; 10000 over 6.5
    /// seconds adds about 1538 per second. The last frame may overshoot, so FinishCountUp writes
    /// the exact target.
    /// </summary>
    private IEnumerator CountUp(decimal targetValue, float timeForThisCountup)
    {
        decimal currentValue = 0;
        decimal incrementPerFrame = (targetValue - currentValue) / (decimal)timeForThisCountup;

        while (currentValue < targetValue)
        {
            currentValue += incrementPerFrame * (decimal)Time.deltaTime;
            UpdateCoinLabel(currentValue);

            yield return null;
        }

        currentValue = targetValue;

        FinishCountUp(targetValue);

        coinParticles.Stop();
        // Shrinks the coin glow back to a tenth of its size over 0.5 seconds once the count ends.
        StartCoroutine(ScaleCoinGlow(coinSourceGlow.localScale, new Vector3(0.1f, 0.1f, 0.1f)));
    }

    /// <summary>
    /// Shared by the natural end of CountUp and by Skip. It punches the label, swaps the looping
    /// sound for the big win sound, flashes the outline and fades the glow meshes.
    /// </summary>
    private void FinishCountUp(decimal finalValue)
    {
        var onCoinLabelMove = new GoTweenConfig().localPosition(new Vector3(0f, 15f, 0f), false).setEaseType(GoEaseType.Punch);
        Go.to(coinLabel.transform, 0.6f, onCoinLabelMove).autoRemoveOnComplete = true;

        var onCoinBounce = new GoTweenConfig().scale(coinLabel.transform.localScale * 1.25f, true).setEaseType(GoEaseType.Punch);
        Go.to(coinLabel.transform, 0.6f, onCoinBounce).autoRemoveOnComplete = true;

        if (MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
        {
            SoundManager.StopSFXObject(countUpSound);
            MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.bigWinSound, "UI");
        }

        StartCoroutine(CountUpOutlineAnimating());
        StartCoroutine(FadingOutGlow());

        UpdateCoinLabel(finalValue);
        fillBarParticles.Stop();
    }

    /// <summary>
    /// Shows the label outline at full alpha for 0.35 seconds, then fades it to zero over 0.6
    /// seconds.
    /// </summary>
    private IEnumerator CountUpOutlineAnimating()
    {
        float t = 0.0f;
        float outlineDuration = 0.6f;

        coinLabel.effectColor = new Color(coinLabel.effectColor.r, coinLabel.effectColor.g, coinLabel.effectColor.b, 1f);
        yield return new WaitForSeconds(0.35f);
        while (t < 1.0f)
        {
            t += Time.deltaTime / outlineDuration;
            coinLabel.effectColor = new Color(coinLabel.effectColor.r, coinLabel.effectColor.g, coinLabel.effectColor.b, (1f - t));
            yield return null;
        }

        coinLabel.effectColor = new Color(coinLabel.effectColor.r, coinLabel.effectColor.g, coinLabel.effectColor.b, 0f);
    }

    /// <summary>
    /// Fades the glow mesh tint from the fill color to zero over one second, then sets it to black.
    /// </summary>
    private IEnumerator FadingOutGlow()
    {
        float t = 0.0f;
        float fadeDuration = 1.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / fadeDuration;

            for (int i = 0; i < glowMeshes.Length; i++)
            {
                glowMeshes[i].material.SetColor("_TintColor", (sliderFill.color * (1f - t)));
            }

            yield return null;
        }

        for (int i = 0; i < glowMeshes.Length; i++)
        {
            glowMeshes[i].material.SetColor("_TintColor", Color.black);
        }
    }

    /// <summary>
    /// Lerps the coin glow scale over 0.5 seconds. t may pass 1 on the last frame, which
    /// Vector3.Lerp clamps.
    /// </summary>
    private IEnumerator ScaleCoinGlow(Vector3 from, Vector3 to)
    {
        float t = 0.0f;
        float fadeDuration = 0.5f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / fadeDuration;
            coinSourceGlow.localScale = Vector3.Lerp(from, to, t);
            yield return null;
        }
    }

    /// <summary>
    /// Fades the full-meter glow's alpha from 1 to 0 over 0.6 seconds after each tier completes.
    /// </summary>
    private IEnumerator FullMeterGlowing()
    {
        float t = 0.0f;
        float fadeDuration = 0.6f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / fadeDuration;
            fullMeterGlow.color = new Color(fullMeterGlow.color.r, fullMeterGlow.color.g, fullMeterGlow.color.b, (1f - t));
            yield return null;
        }

        fullMeterGlow.color = new Color(fullMeterGlow.color.r, fullMeterGlow.color.g, fullMeterGlow.color.b, 0f);
    }

    /// <summary>
    /// Reads the first six characters as RRGGBB and forces alpha to 255, so "FF8000" gives (255,
    /// 128, 0). A string shorter than six characters throws from Substring.
    /// </summary>
    private Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// Wider screens get a larger scale-up step: an aspect of 1 or narrower gives 0.016, 2 or wider
    /// gives 0.06, and 16:9 (about 1.78) gives about 0.050.
    /// </summary>
    private void CalculateAspectRatio()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;

        float aspectMod = Mathf.Clamp(aspectRatio - 1f, 0f, 1f);

        scaleUpIncrement = Mathf.Lerp(0.016f, 0.06f, aspectMod);
    }
}
