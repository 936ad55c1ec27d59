using UnityEngine;

// Tells that a level-up unlocked a machine, with a button to play it, and shows the next machine to unlock and its
// level. A game whose view leaves enabledInThisGame off does not show it.
public class MachineUnlockedShowNextWindow : MonoBehaviour
{
	public bool enabledInThisGame = true;
	public UILabel machineLabel;
	public GameObject nextGroup;
	public UILabel nextMachineLabel;
	public UILabel nextLevelLabel;
	public GameObject playButton;
	public GameObject closeButton;

	private string machine;

	void Awake()
	{
		UIEventListener.Get(playButton).onClick += Play;
		UIEventListener.Get(closeButton).onClick += Close;
	}

	public bool EnabledInThisGame()
	{
		return enabledInThisGame;
	}

	public void SetGame(string machineName, string nextMachineName)
	{
		machine = machineName;
		machineLabel.text = NewMachineUnlockedWindow.MachineDisplayName(machineName);
		NGUITools.SetActive(nextGroup, !string.IsNullOrEmpty(nextMachineName));
		if (!string.IsNullOrEmpty(nextMachineName))
		{
			nextMachineLabel.text = NewMachineUnlockedWindow.MachineDisplayName(nextMachineName);
			nextLevelLabel.text = string.Format(Localization.Localize("unlocks_at_level", "Unlocks at Level {0}"), LevelManager.getLevelDefinition(nextMachineName).unlockLevel);
		}
	}

	private void Play(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
		MachineStateManager_03.LaunchMachineFromAnyScene(machine);
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
