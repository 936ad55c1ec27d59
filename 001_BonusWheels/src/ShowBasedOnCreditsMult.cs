/*
 * Shows or hides a root object depending on whether the machine's credit winnings multiplier and
 * final payout pass set thresholds, with timing tied to spin start and spin end. Awake subscribes
 * to both notifications, starts the root hidden and makes sure it has an OnDisableResetTween. Each
 * spin event schedules Show or Hide through Invoke after its delay and first cancels pending
 * calls, so only the latest scheduled change runs. Show checks the thresholds when it runs, not
 * when it is scheduled. ResetTweens replays the root's tweens only while the root is active.
 */
using UnityEngine;

public class ShowBasedOnCreditsMult : MonoBehaviour {
    public enum VisiblityConditions { DoNothing, Show, Hide }

    [Tooltip("Use 0 to always show, 1 will show 2X and above")]
    public int minimumMutlipler = 1;
    [Tooltip("Show only when win is greater than this. 0 always shows.")]
    public float minimumWin = 0;
    [SerializeField][Header("Show this if Winnings > Minimum Multiplier")]
    private Transform root;
    private OnDisableResetTween tweens;

    [Header("When to show/hide:")]
    public VisiblityConditions spinStart = VisiblityConditions.Show;
    public VisiblityConditions spinEnd = VisiblityConditions.Hide;
    public bool tweenOnSpinStart = true;
    public bool tweenOnSpinEnd = true;
    public bool tweenOnShow = false;
    public float showDelay = 0;
    public float hideDelay = 2.5f;
    public float tweenDelay = 0;

    private void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");

        NGUITools.SetActive(root.gameObject, false);
        tweens = root.GetOrAddComponent<OnDisableResetTween>();
        // Clears any calls still pending on this component before it starts reacting to spins.
        CancelInvoke();
    }

    private void OnEnable() {
        // On enable, pending delayed calls are dropped and the thresholds are checked at once, so
        // the root matches current values.
        CancelInvoke();
        Show();
    }

    private void Show() {
        CancelInvoke("Hide");
        // The multiplier test is strict: with minimumMutlipler 1, a multiplier of 2 shows and 1
        // hides. The payout test is inclusive, and minimumWin 0 passes any payout of zero or more.
        if (SlotsEngine.Instance.machine.creditWinningsMult > minimumMutlipler && SlotsEngine.Instance.machine.finalCreditPayout >= (decimal)minimumWin)
            NGUITools.SetActive(root.gameObject, true);
        else
            NGUITools.SetActive(root.gameObject, false);

        if (tweenOnShow)
            ResetTweens();
    }

    private void Hide() {
        CancelInvoke("Show");
        NGUITools.SetActive(root.gameObject, false);
    }

    private void OnSpinStarted(Notification notification) {
       
        switch (spinStart) {
            case VisiblityConditions.Show:
                // Spin start cancels only Show and Hide, so a ResetTweens scheduled at the
                // previous spin end can still run.
                CancelInvoke("Show");
                CancelInvoke("Hide");
                Invoke("Show", showDelay);
                break;
            case VisiblityConditions.Hide:
                CancelInvoke("Show");
                CancelInvoke("Hide");
                Invoke("Hide", hideDelay);
                break;
        }

        if (tweenOnSpinStart) {
            ResetTweens();
        }
    }

    private void OnSpinEnded(Notification notification) {
        switch (spinEnd) {
            case VisiblityConditions.Show:
                // Spin end cancels every pending call, including a ResetTweens not yet run.
                CancelInvoke();
                Invoke("Show", showDelay);
                break;
            case VisiblityConditions.Hide:
                CancelInvoke();
                Invoke("Hide", hideDelay);
                break;
        }

        if (tweenOnSpinEnd) {
            // ResetTweens checks activeSelf when it runs, so the tweens replay only if the root is
            // visible at that moment.
            Invoke("ResetTweens", tweenDelay);
        }
    }

    private void ResetTweens() {
        if (root.gameObject.activeSelf) {
            tweens.ResetAndPlay();
        }
    }

}
