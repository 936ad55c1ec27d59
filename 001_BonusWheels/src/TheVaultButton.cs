/*
 * Shows the vault's exclamation icon whenever TheVaultController says it should, checking on
 * enable and on each FrameSkipper update. When an "IncreaseVaultPrize" notification arrives, it
 * shakes the button and plays highlight particles.
 */
using UnityEngine;

public class TheVaultButton : FrameSkipper
{
    [SerializeField]
    private GameObject vaultExclamationIcon;
    [SerializeField]
    private shake shakeComponent;
    [SerializeField]
    private ParticleSystem particlesHighlight;

    private void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "IncreaseVaultPrize");
    }

    private void OnEnable() {
        UpdateLogic();
    }

    protected override void UpdateLogic() {
        NGUITools.SetActive(vaultExclamationIcon, MonoSingletonSelfGenerating<TheVaultController>.Instance.ShouldShowVaultExclamationIcon());
    }

    private void IncreaseVaultPrize(Notification n) {
        // Both effects are optional and are skipped when not assigned.
        if (shakeComponent) {
            shakeComponent.Shake();
        }

        if (particlesHighlight) {
            particlesHighlight.Play();
        }
    }
}
