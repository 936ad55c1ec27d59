/*
 * Animates a UILabel's number from its current value to a target over time. The count can move in
 * either direction, only up, only down, or jump instantly. TickTo stores the target, format and
 * mode, and StartTickTo runs one CountUp coroutine at a time, stopping any earlier one. If the
 * object is inactive, the target is kept and OnEnable starts the count later. Each frame updates
 * the label, and the onTickTo and onTickUp callbacks let views add effects. GetCountUpTimeLeft
 * reports the time left.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TickUpLabel : MonoBehaviour
{
    private UILabel _Label;
    /// <summary>
    /// Finds the UILabel on first use and caches it.
    /// </summary>
    private UILabel Label
    {
        get
        {
            if (null == _Label)
            {
                _Label = GetComponent<UILabel>();
            }
            return _Label;
        }
    }

    public delegate void OnTickTo();
    public delegate void OnTickUp();

    /// <summary>
    /// Called once per frame by the two-way count (onTickTo) or the up-only count (onTickUp). The
    /// down-only count calls neither.
    /// </summary>
    public OnTickTo onTickTo;
    public OnTickUp onTickUp;

    public enum TickOptions
    {
        TickTo,
        TickUpOnly,
        TickDownOnly,
        Instant
    }

    /// <summary>
    /// currentValue is what the label shows now, and targetValue is where the count ends.
    /// </summary>
    private decimal currentValue;
    private decimal targetValue;
    private float delay = 0;
    [SerializeField] private float countDuration = 2f;
    private string format = "#,##0";
    private TickOptions tickOptions = TickOptions.TickUpOnly;
    [SerializeField] private string prefix = string.Empty;
    [SerializeField] private string suffix = string.Empty;
    [SerializeField] private bool StartTickingOnEnable = true;
    /// <summary>
    /// While true, the down-only count never goes below 0.
    /// </summary>
    private bool clampDown = true;
    private float ScaledTickDuration {
        get {
            // Differences under 100 take a quarter of countDuration. Example with countDuration 2:
            // a gap of 50 takes 0.5 s and a gap of 1000 takes 2 s. The result is never under 0.1
            // s.
            float slowFactor = Mathf.Abs((float)(targetValue - currentValue)) < 100 ? 0.25f : 1f;
            return Mathf.Max(countDuration * slowFactor, 0.1f);     // countDuration * slowFactor with minimum of 0.1 seconds
        }
    }

    public float Duration {
        get {
            return countDuration;
        }
    }

    // public for debugging
    public bool useMetricDisplay = false;

    void OnEnable()
    {
        if (currentValue != targetValue && StartTickingOnEnable) {
            StartTickTo();
        }
    }

    /// <summary>
    /// If options is left out, TickUpOnly is used.
    /// </summary>
    public void TickTo(decimal toValue, string numberFormat, [Optional, DefaultParameterValue(TickOptions.TickUpOnly)] TickOptions options)
    {
        targetValue = toValue;
        format = numberFormat;
        tickOptions = options;
        StartTickTo();
    }

    /// <summary>
    /// The delay is reset to 0 when the count finishes.
    /// </summary>
    public void TickTo(decimal toValue, string numberFormat, float startDelay, [Optional, DefaultParameterValue(TickOptions.TickUpOnly)] TickOptions options)
    {
        delay = startDelay;
        TickTo(toValue, numberFormat, options);
    }

    /// <summary>
    /// Shows fromValue at once and makes it the starting point of the count.
    /// </summary>
    public void TickTo(decimal toValue, decimal fromValue, string numberFormat, float startDelay, [Optional, DefaultParameterValue(TickOptions.TickUpOnly)] TickOptions options)
    {
        SetText(fromValue, numberFormat);
        delay = startDelay;
        TickTo(toValue, numberFormat, options);
    }

    /// <summary>
    /// Counting requires an active object. If it is inactive, OnEnable starts the count once the
    /// object is enabled.
    /// </summary>
    private void StartTickTo()
    {
        if (!gameObject.activeInHierarchy) {
            return;
        }

        switch (tickOptions) {
            case TickOptions.TickTo:
            case TickOptions.TickUpOnly:
            case TickOptions.TickDownOnly:
                // Stops the previous count so only one coroutine changes currentValue.
                StopAllCoroutines();
                StartCoroutine(CountUp(targetValue, format, tickOptions));
                break;
            case TickOptions.Instant:
                SetText(targetValue, format);
                break;
            default:
                Debug.LogError("TickOptions " + tickOptions + " not implemented yet.", gameObject);
                break;
        }
    }

    public void SetText(string text)
    {
        Label.text = text;
    }

    /// <summary>
    /// Also moves currentValue, so the next count starts from this value.
    /// </summary>
    public void SetText(decimal targetValue, string numberFormat)
    {
        currentValue = targetValue;
        UpdateLabel(targetValue, numberFormat);
    }

    /// <summary>
    /// Formats the currentValue field, not the value passed in.
    /// </summary>
    private void UpdateLabel(decimal targetValue, string numberFormat)
    {
        if (!useMetricDisplay) {
            Label.text = prefix + currentValue.ToString(numberFormat) + suffix;
        } else {
            // abbreviate
            Label.text = prefix + MetricSystem.Abbreviate(currentValue, 3, true, true, 1000m) + suffix;
        }
    }

    private float CountUpStartTime = 0;
    private float CountUpEndTime = 0;

    /// <summary>
    /// Counts currentValue toward the target at a fixed rate per second, then snaps to the exact
    /// target.
    /// </summary>
    private IEnumerator CountUp(decimal targetValue, string numberFormat, TickOptions tickOption)
    {
        CountUpStartTime = Time.time;
        // The end time includes the delay and is used for GetCountUpTimeLeft.
        CountUpEndTime = CountUpStartTime + delay + ScaledTickDuration;
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }

        // a million renders 60 frames-ish in, but we want the count up to happen every frame for an amount of time specified
        decimal incrementPerFrame = System.Math.Abs(targetValue - currentValue) / (decimal)ScaledTickDuration;

        // The rate is per second (it is scaled by deltaTime). Example: a gap of 1000 over 2 s
        // gives 500 per second, about 8 for each frame at 0.016 s.
        switch (tickOption) {
            case TickOptions.TickTo:
                bool exceededUpwards = false;
                bool exceededDownwards = false;
                // count up to or down to
                while (currentValue != targetValue && (!exceededUpwards || !exceededDownwards)) {
                    // Each direction sets a flag when it moves. Once it overshoots and turns back,
                    // both flags are set and the loop ends.
                    if (currentValue < targetValue) {
                        currentValue += incrementPerFrame * (decimal)Time.deltaTime;
                        exceededDownwards = true;
                    } else if (currentValue > targetValue) {
                        currentValue -= incrementPerFrame * (decimal)Time.deltaTime;
                        exceededUpwards = true;
                    }

                    UpdateLabel(currentValue, numberFormat);

                    yield return null;

                    if (onTickTo != null) {
                        onTickTo();
                    }
                }
                break;
            case TickOptions.TickUpOnly:
                // count up to a bigger number
                while (currentValue < targetValue) {
                    // If the target is not above the current value, this loop never runs and the
                    // value snaps to the target.
                    currentValue += incrementPerFrame * (decimal)Time.deltaTime;

                    UpdateLabel(currentValue, numberFormat);
                    yield return null;

                    if (onTickUp != null) {
                        onTickUp();
                    }
                }
                break;
            case TickOptions.TickDownOnly:
                // count down to a smaller number
                while (currentValue > targetValue) {
                    // A target below zero is never reached while clamping is on.
                    if (clampDown) {
                        currentValue = System.Math.Max(0m, currentValue - incrementPerFrame * (decimal)Time.deltaTime);     // Clamp at 0
                    } else {
                        currentValue -= incrementPerFrame * (decimal)Time.deltaTime;
                    }                    
                    
                    UpdateLabel(currentValue, numberFormat);
                    yield return null;
                }
                break;
            default:
                Debug.LogError("TickOption " + tickOption + " not implemented yet!!!");
                break;
        }

        // Clears the overshoot from the last step and resets the timer, so GetCountUpTimeLeft
        // returns 0.
        currentValue = targetValue; // ensure we end up on the number we hoped for
        delay = 0;

        CountUpStartTime = 0;
        CountUpEndTime = 0;

        UpdateLabel(targetValue, numberFormat);
    }

    /// <summary>
    /// Clamped at 0, so it returns 0 when no count is running.
    /// </summary>
    public float GetCountUpTimeLeft()
    {
        return Mathf.Max(0f, CountUpEndTime - Time.time);
    }
}
