/*
 * Shows the hot streak banner and its running total. Show hides the top status bar and activates
 * the banner, and Hide undoes both. Each player win schedules a total update 0.35 s later. During
 * a big-win event that update shows the spin's final payout, otherwise the total free-spin payout.
 */
using UnityEngine;

public class HotStreakMessage : MonoBehaviour
{
    [SerializeField] private CountUpLabel winningsLabel;
    
    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
    }

    public void PlayIntialLockedParticle()
    {
        // Plays the streak particle burst on the last reel, index numberOfReels - 1.
        MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - 1);
    }

    public void Show()
    {
        MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
        NGUITools.SetActive(gameObject, true);
    }

    public void Hide()
    {
        MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
        NGUITools.SetActive(gameObject, false);
    }

    private void OnPlayerWin()
    {
        // CancelInvoke drops every pending Invoke on this component, so several wins close
        // together cause only one update.
        CancelInvoke();
        Invoke("SetTotalWin", 0.35f);
    }

    private void SetTotalWin()
    {
        // The label is only changed while the banner itself is active.
        if (gameObject.activeSelf)
        {
            SlotsEngine slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;

            if (slotsEngine.currentGameEvent != null && slotsEngine.currentGameEvent.type == GameEvent.Type.BigWins)
            {
                winningsLabel.SetText(slotsEngine.machine.finalCreditPayout);
            }
            else
            {
                winningsLabel.SetText(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout);
            }
        }
    }
}
