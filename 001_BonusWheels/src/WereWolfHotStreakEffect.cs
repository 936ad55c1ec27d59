/*
 * Runs a two-stage effect for the werewolf machine that moves from Off to Warming to HotStreak and
 * back to Off. The state is re-checked at each spin end from the machine's hotStreak flag and the
 * engine's bet lock. Start subscribes to notifications only when the current machine is a
 * WerewolfSlotMachine and hides both effect roots. Each transition is guarded by the current
 * state, so its visuals, sounds, music and status bar changes apply once per entry. Wins schedule
 * a delayed update of the winnings label while a hot streak is active.
 */
using UnityEngine;

public class WereWolfHotStreakEffect : MonoBehaviour {

    public enum HotStreakState {Off, Warming, HotStreak}

    /// <summary>
    /// The state is changed only by the transition methods below, and each one checks it before
    /// acting.
    /// </summary>
    public HotStreakState state;
    private WerewolfSlotMachine werewolfMachine;
    
    [Header("Warming up effect")]
    public Transform warmingRoot;
    [Header("Hot Streak effect")]
    public Transform hotStreakRoot;
    [SerializeField]
    private CountUpLabel winningsLabel;

    void Start ()
    {
        werewolfMachine = SlotsEngine.Instance.machine as WerewolfSlotMachine;
        if (werewolfMachine != null) {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
        }

        NGUITools.SetActiveSelf(warmingRoot.gameObject, false);
        NGUITools.SetActiveSelf(hotStreakRoot.gameObject, false);

        state = HotStreakState.Off;
	}

    private void OnSpinEnded() {
        // If there is no hot streak and the bet is locked, the effect warms up. A hot streak flag
        // starts the streak. Anything else stops it. StartHotStreak advances only from Warming, so
        // reaching HotStreak always passes through Warming first.
        if (!werewolfMachine.hotStreak && SlotsEngine.Instance.betSelectionLocked) {
            StartWarming();
        } else if (werewolfMachine.hotStreak)
            StartHotStreak();
        else
            StopHotStreak();
    }

    /// <summary>
    /// Entering Warming hides the top status bar and locks it so it stays hidden until
    /// StopHotStreak unlocks it.
    /// </summary>
    private void StartWarming() {
        if (state == HotStreakState.Off) {
            state = HotStreakState.Warming;
            NGUITools.SetActiveSelf(warmingRoot.gameObject, true);
            NGUITools.SetActiveSelf(hotStreakRoot.gameObject, false);
            SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.controls.betLockedWarm);
            MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
            MonoSingleton<GameControlUI>.Instance.LockStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar, true);
        }
    }

    /// <summary>
    /// Public, so other code can also call it; it still has effect only from Warming.
    /// </summary>
    public void StartHotStreak() {
        if (state == HotStreakState.Warming) {
            state = HotStreakState.HotStreak;
            NGUITools.SetActiveSelf(warmingRoot.gameObject, false);
            NGUITools.SetActiveSelf(hotStreakRoot.gameObject, true);
            SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.controls.betLockedFire);

            // Free spin music plays only when the level has a sound set that includes free spin
            // music; otherwise the current music keeps playing.
            if (LevelManager.CurrentLevel.soundSet != null && LevelManager.CurrentLevel.soundSet.freeSpinsMusic != null)
                SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true, null);
        }
    }

    private void StopHotStreak() {
        if (state != HotStreakState.Off) {
            state = HotStreakState.Off;
            NGUITools.SetActiveSelf(warmingRoot.gameObject, false);
            NGUITools.SetActiveSelf(hotStreakRoot.gameObject, false);
            SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.controls.betUnlocked);

            // With no sound set, the music is left as is. With a sound set but no background
            // music, the music stops. Otherwise the level's music is resumed by level name.
            if (LevelManager.CurrentLevel.soundSet != null) {
                if (LevelManager.CurrentLevel.soundSet.backgroundMusic == null)
                    SoundManager.StopMusic();
                else
                    SoundManager.PlayConnection(LevelManager.currentLevelName);
            }
            MonoSingleton<GameControlUI>.Instance.LockStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar, false);
            MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
            // Returning to Off also resets the free spin results display to 0.
            MonoSingleton<FreeSpinUI>.Instance.SpinResults(0);
        }
    }

    private void OnPlayerWin() {
        // Cancels a pending SetTotalWin, so several wins within 0.35 seconds lead to a single
        // label update.
        CancelInvoke();
        Invoke("SetTotalWin", 0.35f);
    }

    private void SetTotalWin() {
        if (state == HotStreakState.HotStreak) {
            SlotsEngine engine = SlotsEngine.Instance;
            // During a BigWins game event the label shows that spin's final payout; otherwise it
            // shows the accumulated free spin payout.
            winningsLabel.SetText(engine.currentGameEvent != null && engine.currentGameEvent.type == GameEvent.Type.BigWins ? 
                                    engine.machine.finalCreditPayout : 
                                    SlotsEngine.Instance.machine.totalFreespinPayout);
        }
    }
}
