/*
 * Shows a root object when the number of free spins gained is in a set range during a free spin,
 * with timing tied to spin start and spin end. Awake subscribes to both notifications, starts the
 * root hidden and makes sure it has an OnDisableResetTween. Spin events schedule Show or Hide
 * through Invoke after their delays and cancel pending calls, so only the latest scheduled change
 * runs. Show checks the conditions when it runs and replays tweens if the root ends up active.
 */
using UnityEngine;

public class ShowOnGainedSpins : MonoBehaviour {
    public enum VisiblityConditions { DoNothing, Show, Hide }
    
    public int minimumGained = 1;
    public int maximumGained = 10000;
    [SerializeField]
    [Header("Show this if Free Spins Gained")]
    private Transform root;
    private OnDisableResetTween tweens;

    [Header("When to show/hide:")]
    public VisiblityConditions spinStart = VisiblityConditions.Show;
    public VisiblityConditions spinEnd = VisiblityConditions.Hide;
    public bool tweenOnSpinStart = true;
    public bool tweenOnSpinEnd = true;
    public float showDelay = 0;
    public float hideDelay = 2.5f;
    public float tweenDelay = 0;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");

        NGUITools.SetActive(root.gameObject, false);
        tweens = root.GetOrAddComponent<OnDisableResetTween>();
        CancelInvoke();
    }

    private void OnEnable()
    {
        CancelInvoke();
        Show();
    }

    private void Show()
    {
        CancelInvoke("Hide");
        // Both bounds are inclusive. With the defaults 1 and 10000, gaining 3 spins during a
        // FREESPIN shows the root, while gaining 0 spins or being in any other spin type hides it.
        if (SlotsEngine.Instance.machine.freespinsGained >= minimumGained 
            && SlotsEngine.Instance.machine.freespinsGained <= maximumGained
            && SlotsEngine.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN)
            NGUITools.SetActive(root.gameObject, true);
        else
            NGUITools.SetActive(root.gameObject, false);

        // The tweens are reset here whenever Show runs, including from OnEnable and spin end, as
        // long as tweenOnSpinStart is set.
        if (tweenOnSpinStart)
            ResetTweens();

    }

    private void Hide()
    {
        CancelInvoke("Show");
        NGUITools.SetActive(root.gameObject, false);
    }

    /// <summary>
    /// Only schedules visibility. Unlike spin end, spin start does not reset tweens directly; that
    /// happens inside Show.
    /// </summary>
    private void OnSpinStarted(Notification notification)
    {

        switch (spinStart)
        {
            case VisiblityConditions.Show:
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

        
    }

    private void OnSpinEnded(Notification notification)
    {
        switch (spinEnd)
        {
            case VisiblityConditions.Show:
                CancelInvoke();
                Invoke("Show", showDelay);
                break;
            case VisiblityConditions.Hide:
                CancelInvoke();
                Invoke("Hide", hideDelay);
                break;
        }

        // Spin end has already cancelled every pending call, so this delayed ResetTweens is the
        // only one queued.
        if (tweenOnSpinEnd)
        {
            Invoke("ResetTweens", tweenDelay);
        }
    }

    private void ResetTweens()
    {
        if (root.gameObject.activeSelf)
        {
            tweens.ResetAndPlay();
        }
    }

}
