using UnityEngine;

// Tells that a level-up unlocked a machine, with a button to play it. A game whose view leaves enabledInThisGame off
// does not show it.
public class NewMachineUnlockedWindow : MonoBehaviour
{
	public bool enabledInThisGame = true;
	public UILabel machineLabel;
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

	public void SetGame(string machineName)
	{
		machine = machineName;
		machineLabel.text = MachineDisplayName(machineName);
	}

	public static string MachineDisplayName(string machineName)
	{
		LevelDefinition level = LevelManager.getLevelDefinition(machineName);
		return level != null && !string.IsNullOrEmpty(level.displayName) ? level.displayName : machineName;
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
