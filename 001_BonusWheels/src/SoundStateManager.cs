/*
 * Holds the global sound on/off setting, read from PlayerPrefs, and applies it to the audio
 * listener, SoundManager and NGUI sound volume. Start applies the saved state. Later changes come
 * either from a direct OnSoundOnOffPressed call or from the "OnSoundOnOffToggled" notification,
 * whose "state" entry is passed on. Only turning sound on posts "OnSoundTurnOn".
 */
using System.Collections;
using UnityEngine;

public class SoundStateManager : MonoBehaviour
{
	private static bool _isSoundEnabled;

	private static bool soundSettingInitialized = false;

	public static bool isSoundEnabled
	{
		get
		{
			if (!soundSettingInitialized)
			{
				_isSoundEnabled = GetSavedSoundState();
			}
			return _isSoundEnabled;
		}
	}

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSoundOnOffToggled");
	}

	private void Start()
	{
		if (isSoundEnabled)
		{
			SoundOn();
		}
		else
		{
			SoundOff();
		}
	}

	private static bool GetSavedSoundState()
	{
		// Sound defaults to on. If no key is saved and the app runs in the editor, 0 is stored and
		// sound starts off, so later reads in the editor find the key.
		bool result = true;
		if (PlayerPrefs.HasKey("AudioPlaybackEnabled"))
		{
			result = ((PlayerPrefs.GetInt("AudioPlaybackEnabled") != 0) ? true : false);
		}
		else if (Application.isEditor)
		{
			PlayerPrefs.SetInt("AudioPlaybackEnabled", 0);
			result = false;
		}
		return result;
	}

	public void OnSoundOnOffPressed(bool isChecked)
	{
		if (isChecked)
		{
			SoundOn();
		}
		else
		{
			SoundOff();
		}
	}

	public void OnSoundOnOffToggled(Notification notification)
	{
		// The notification data must hold a boxed bool under "state". Any other value makes this
		// cast throw.
		bool isChecked = (bool)notification.data["state"];
		OnSoundOnOffPressed(isChecked);
	}

	private void SoundOn()
	{
		AudioListener.volume = 1f;
		SoundManager.SetVolume(1f);
		SoundManager.MuteMusic(false);
		SoundManager.UnPause();
		NGUITools.soundVolume = 1f;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSoundTurnOn", new Hashtable
		{
			{ "state", true }
		});
	}

	private void SoundOff()
	{
		AudioListener.volume = 0f;
		SoundManager.SetVolume(0f);
		NGUITools.soundVolume = 0f;
		SoundManager.MuteMusic(true);
		SoundManager.Pause();
	}
}
