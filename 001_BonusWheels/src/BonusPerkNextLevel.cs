/*
 * Shows the next bonus perk level and keeps it current while enabled.
 */
using UnityEngine;

public class BonusPerkNextLevel: MonoBehaviour {
    public UILabel label;
    void OnEnable() {
        RefreshLabel(BonusPerk.GetNextBonusPerkLevel());
        // Removing before adding keeps repeated enables from subscribing twice.
        BonusPerk.OnNextBonusPerkLevelChanged -= RefreshLabel;
        BonusPerk.OnNextBonusPerkLevelChanged += RefreshLabel;
    }
    void OnDisable() {
        BonusPerk.OnNextBonusPerkLevelChanged -= RefreshLabel;
    }
    void RefreshLabel(int level) {
        this.label.text = level.ToString();
    }
}
