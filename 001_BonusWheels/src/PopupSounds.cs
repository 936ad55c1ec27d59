/*
 * Plays the shared popup-open sound when this object is enabled and popup-close when it is
 * disabled, as capped UI effects, only while sound is on and a SlotsSounds instance exists.
 */
using UnityEngine;

/// <summary>
/// Attach this component to make a SRL window with sounds
/// </summary>
[AddComponentMenu("SuperLuckyCasino/UI/Sound/Popup Sounds (Super Lucky Casino)")]
public class PopupSounds : MonoBehaviour
{
	/// <summary>
	/// Set on application quit so disables during shutdown stay silent.
	/// </summary>
	private bool quitting = false;

	void OnApplicationQuit()
	{
		quitting = true;
	}

	void OnEnable()
	{
		if (!SoundStateManager.isSoundEnabled)
		{
			return;
		}
		if (MonoSingleton<SlotsSounds>.Instance)
		{
			SoundManager.PlayCappedSFX(MonoSingleton<SlotsSounds>.Instance.general.popupOpen, "UI");	
		}	
	}


	void OnDisable()
	{
		if (!SoundStateManager.isSoundEnabled)
		{
			return;
		}
		if (quitting)
		{
			return;
		}
		if (MonoSingleton<SlotsSounds>.Instance)
		{
			SoundManager.PlayCappedSFX(MonoSingleton<SlotsSounds>.Instance.general.popupClose, "UI");
		}
	}
}
