/*
 * Sets the label each time the object is enabled. Fewer selected lines than the machine's total is
 * checked first. Then a bet level of 1 or lower with at least 6000 credits. Otherwise the label
 * shows active.
 */
using UnityEngine;

public class PowerSpinChargingStatus : MonoBehaviour {
	
	public UILabel label;
	
	void OnEnable() {
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection < 
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines) {
		    label.text = "Use max lines to activate!";
        } else if ( SlotsEngine.betLevelSelection <= 1 && App.Player.credits >= 6000 ) {
            label.text = "Raise your bet to activate!";
		} else {
            label.text = "Active - Spin to charge!";
		}

	}
}
