using UnityEngine;

// Tells that a level-up unlocked a machine, with a button to play it, and shows the next machine to unlock and its
// level. A game whose view leaves enabledInThisGame off does not show it.
public class MachineUnlockedShowNextWindow : NewMachineUnlockedWindow
{
	public GameObject nextGroup;
	public UILabel nextMachineLabel;
	public UILabel nextLevelLabel;

	public void SetGame(string machineName, string nextMachineName)
	{
		SetGame(machineName);
		NGUITools.SetActive(nextGroup, !string.IsNullOrEmpty(nextMachineName));
		if (!string.IsNullOrEmpty(nextMachineName))
		{
			nextMachineLabel.text = MachineDisplayName(nextMachineName);
			nextLevelLabel.text = string.Format(Localization.Localize("unlocks_at_level", "Unlocks at Level {0}"), LevelManager.getLevelDefinition(nextMachineName).unlockLevel);
		}
	}
}
