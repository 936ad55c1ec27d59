/*
 * Each time the object is enabled, allows machine launching if a MachineStateManager_03 exists. It
 * then shows the localized choose-a-machine prompt in white, with the bonus spin count filled into
 * its placeholder.
 */
using UnityEngine;

public class BonusSpinsChooseMachine : MonoSingleton<BonusSpinsChooseMachine>
{

	public UILabel chooseAMachine;
	
	void OnEnable()
	{
		if (MonoSingleton<MachineStateManager_03>.Instance) {
			MonoSingleton<MachineStateManager_03>.Instance.AllowMachineLaunching(true);
		}
		OnLocalize();
	}

	private void OnLocalize () 
	{
		if (!SpecialsManager.IsActive(SpecialsManager.extra_bonus_spins))
		{
			chooseAMachine.text = string.Format("[ffffff]" + Localization.Localize("choose_a_machine", string.Empty) + "[-]", Game.numberOfBonusSpins);
		}
		else
		{
			// While the extra bonus spins special is active, "[-]" ends the white before the count
			// and "[ffffff]" restores it after, so the number shows in the label's own color.
			chooseAMachine.text = string.Format("[ffffff]" + Localization.Localize("choose_a_machine", string.Empty) + "[-]", "[-]" + Game.numberOfBonusSpins + "[ffffff]");
		}
	}
}
