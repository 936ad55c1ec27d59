/*
 * Plays the golden dragon multiplier reveal. Any caller fires the static showEffect with the final
 * multiplier, and each live instance handles it. ShowEffect shows the root and plays the position
 * tween, with this object as its event receiver. TweenPosEnd then starts a coroutine that flashes
 * random multipliers from the machine, shows the final value with particles, plays the tween back
 * and hides the root. A full-screen toggle stops the coroutine and hides or shows the effect
 * group.
 */
using System;
using System.Collections;
using UnityEngine;

public class GoldenDragonMultiplierMessage : MonoBehaviour
{
    public GameObject effectRoot;
    public GameObject effectGroup;
    public GameObject multiplierGroup;
    public EasyFontTextMesh[] multiplierText;
    public GameObject particleGroup;
    public TweenPosition tweenPos;

    private GoldenDragonSlotMachine goldenDragonSlotMachine;
    private decimal finalMultiplier;
    private float timerCycling;
    private Coroutine cyclingCoroutine;

    /// <summary>
    /// Total cycling time, used up in steps of TIME_CYCLING_EACH, so about seven random values are
    /// shown before the final one.
    /// </summary>
    private static float TIME_CYCLING_MAX = 0.7f;
    private static float TIME_CYCLING_EACH = 0.1f;
    private static float TIME_END = 1.7f;
    public static float TIME_EFFECT = 1.25f;

    /// <summary>
    /// Starts as an empty delegate, so invoking showEffect with no subscriber does not throw.
    /// </summary>
    public static Action<decimal> showEffect = delegate(decimal obj) { };

    private void Awake()
    {
        // Subscribes in Awake and unsubscribes in OnDestroy, so a destroyed instance is not called
        // through the static delegate.
        showEffect += ShowEffect;
        goldenDragonSlotMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as GoldenDragonSlotMachine;
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");
    }

    private void OnDestroy()
    {
        showEffect -= ShowEffect;
    }

    private void ShowEffect(decimal value)
    {
        NGUITools.SetActive(multiplierGroup, false);
        NGUITools.SetActive(particleGroup, false);

        finalMultiplier = value;

        NGUITools.SetActiveSelf(effectRoot, true);
        tweenPos.eventReceiver = gameObject;
        tweenPos.Play(true);
    }

    private void OnFullScreenToggle(Notification n)
    {
        if (cyclingCoroutine != null)
        {
            // Stopping mid-cycle leaves the effect at whatever value and tween state it had
            // reached.
            StopCoroutine(cyclingCoroutine);
            cyclingCoroutine = null;
        }

        bool isFullScreen = false;

        if (n != null && n.data != null && n.data.Contains("isFullScreen"))
        {
            isFullScreen = (bool)n.data["isFullScreen"];
        }

        NGUITools.SetActive(effectGroup, !isFullScreen);
    }

    private void TweenPosEnd()
    {
        timerCycling = TIME_CYCLING_MAX;
        cyclingCoroutine = StartCoroutine(RandomMultiplierCycling());

        NGUITools.SetActive(multiplierGroup, true);
    }

    private IEnumerator RandomMultiplierCycling()
    {
        // With no mini-game credit value the coroutine ends at once, so no cycling and no final
        // value are shown.
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue <= 0)
        {
            yield break;
        }

        // Starts at zero, so the first random pick only has to differ from zero.
        decimal current = new decimal(0);
        decimal next = new decimal(0);

        do
        {
            timerCycling -= TIME_CYCLING_EACH;
            next = GetDifferentMultiplier(current);
            current = next;

            SetMultiplierText(next);

            yield return new WaitForSeconds(TIME_CYCLING_EACH);
        }
        while (timerCycling > 0);

        // Show final multiplier
        SetMultiplierText(finalMultiplier);

        NGUITools.SetActive(particleGroup, true);
        // Detaches this object before the reverse play below, so that play reports to no receiver.
        tweenPos.eventReceiver = null;
        yield return new WaitForSeconds(TIME_END);

        tweenPos.Play(false);
        NGUITools.SetActive(particleGroup, false);

        // Waits the tween's delay plus its duration plus 0.1 s, so the root is hidden only after
        // the reverse move ends.
        yield return new WaitForSeconds(tweenPos.delay + tweenPos.duration + 0.1f);

        NGUITools.SetActiveSelf(effectRoot, false);
    }

    private void SetMultiplierText(decimal inputVal)
    {
        for (int i = 0; i < multiplierText.Length; i++)
        {
            // The "#" format drops decimals: 5 gives "5X", and 2.5 rounds to "3X".
            multiplierText[i].Text = string.Format("{0}X", inputVal.ToString("#"));
        }
    }

    private decimal GetDifferentMultiplier(decimal current)
    {
        decimal value = goldenDragonSlotMachine.GetRandomMiniGameMultiplier();
        // Picks again until the value differs, so two frames in a row never show the same
        // multiplier.
        while (current == value)
        {
            value = goldenDragonSlotMachine.GetRandomMiniGameMultiplier();
        }

        return value;
    }
}
