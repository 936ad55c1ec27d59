/*
 * The sound button flips the current SoundStateManager state, saves it under SOUND_KEY as 1 or 0
 * and posts OnSoundOnOffToggled with the new state. The label is then read back from
 * SoundStateManager.isSoundEnabled rather than from the local value.
 */
using System.Collections;
using UnityEngine;

// The settings window: sound on or off, kept in the saved setting that the SoundStateManager reads.
public class SettingsWindow : MonoBehaviour
{
	private const string SOUND_KEY = "AudioPlaybackEnabled";

	public GameObject soundButton;
	public UILabel soundLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(soundButton).onClick += ToggleSound;
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void OnEnable()
	{
		ShowSoundState();
	}

	private void ToggleSound(GameObject sender)
	{
		bool soundOn = !SoundStateManager.isSoundEnabled;
		PlayerPrefs.SetInt(SOUND_KEY, soundOn ? 1 : 0);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSoundOnOffToggled", new Hashtable { { "state", soundOn } });
		ShowSoundState();
	}

	private void ShowSoundState()
	{
		soundLabel.text = SoundStateManager.isSoundEnabled ? Localization.Localize("sound_on", "SOUND: ON") : Localization.Localize("sound_off", "SOUND: OFF");
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
