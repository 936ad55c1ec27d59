/*
 * The lobby button for one machine. Its label text comes from its state, download flags and the
 * level definition, and its lock icon is refreshed only on hard updates. A tap starts a pending
 * download, launches a launchable machine, or shows the label's reason in the locked message.
 * Download progress and state changes rewrite the label at once.
 */
using System;
using Com.Scheduler;
using UnityEngine;
using ButtonState = MachineStateManager_03.MachineButtonState;

// One machine in the lobby: its name, what its state lets the player do, and a tap that downloads or launches it
// or, while it is locked, shows why in the level manager's locked message.
public class MachineDisplayRoot_03 : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel stateLabel;
	public GameObject lockIcon;

	public bool machineStateChanged;
	public ButtonState currentState = ButtonState.available;

	private string machineName = string.Empty;
	private float downloadProgress;

	public bool Downloading { get; set; }
	public bool AwaitingDownload { get; set; }

	/// <summary>
	/// Setting the name also renames the GameObject and localizes the label, keyed by the machine
	/// name, with the display name, or else the raw name, as fallback.
	/// </summary>
	public string MachineName
	{
		get { return machineName; }
		set
		{
			machineName = value;
			gameObject.name = value;
			LevelDefinition level = LevelManager.getLevelDefinition(value);
			nameLabel.text = Localization.Localize(value, level != null && !string.IsNullOrEmpty(level.displayName) ? level.displayName : value, false);
		}
	}

	public float DownloadProgress
	{
		get { return downloadProgress; }
		set
		{
			// Each progress update rewrites the label immediately.
			downloadProgress = value;
			stateLabel.text = StateText();
		}
	}

	private bool IsFreePreview
	{
		// A level-locked machine with a temporary unlock counts as a free preview.
		get { return currentState == ButtonState.freePreview || (currentState == ButtonState.lockedLevel && MachineNewTemporaryUnlock.isNewTemporaryUnlocked(machineName)); }
	}

	private bool CanLaunch
	{
		// The six available states launch; any other state launches only as a free preview.
		get
		{
			switch (currentState)
			{
				case ButtonState.available:
				case ButtonState.availableWMachineLevel:
				case ButtonState.vipAvailable:
				case ButtonState.vipLevelAvailable:
				case ButtonState.vipEarlyAccessAvailable:
				case ButtonState.limitedTimeEventAvailable:
					return true;
				default:
					return IsFreePreview;
			}
		}
	}

	public void updateButtonDisplay()
	{
		updateButtonDisplay(currentState, true);
	}

	/// <summary>
	/// A soft update changes only the text; the lock icon follows CanLaunch only when softUpdate is
	/// false.
	/// </summary>
	public void updateButtonDisplay(ButtonState state, bool softUpdate)
	{
		currentState = state;
		if (!softUpdate)
		{
			NGUITools.SetActive(lockIcon, !CanLaunch);
		}
		stateLabel.text = StateText();
	}

	/// <summary>
	/// Precedence: downloading, then awaiting download, then free preview, then the state's own
	/// text.
	/// </summary>
	private string StateText()
	{
		if (Downloading)
		{
			// Progress is a 0–1 fraction; for example 0.456 shows "DOWNLOADING 46%".
			return Localization.Localize("downloading", "DOWNLOADING") + " " + Mathf.RoundToInt(downloadProgress * 100f) + "%";
		}
		if (AwaitingDownload)
		{
			return Localization.Localize("tap_to_download", "TAP TO DOWNLOAD");
		}
		if (IsFreePreview)
		{
			return Localization.Localize("free_preview", "FREE PREVIEW");
		}
		LevelDefinition level = LevelManager.getLevelDefinition(machineName);
		switch (currentState)
		{
			case ButtonState.lockedLevel:
				return string.Format(Localization.Localize("unlocks_at_level", "UNLOCKS AT LEVEL {0}"), level.unlockLevel);
			case ButtonState.lockedVipLevel:
			case ButtonState.vipLocked:
				return string.Format(Localization.Localize("vip_level_only", "VIP {0} ONLY"), level.vipReqLevel);
			case ButtonState.vipAvailable:
			case ButtonState.vipLevelAvailable:
				return Localization.Localize("vip_machine", "VIP");
			case ButtonState.vipEarlyAccessLocked:
				// The time left runs against the simulated clock; for example 1 day 2 h 5 min
				// shows "1d 02:05".
				TimeSpan left = level.releaseDateTime - DateTimeCheat.GetSimulatedDateTime();
				return string.Format(Localization.Localize("vip_early_access_in", "VIP EARLY ACCESS IN {0}d {1:00}:{2:00}"), left.Days, left.Hours, left.Minutes);
			case ButtonState.vipEarlyAccessAvailable:
				return Localization.Localize("vip_early_access", "VIP EARLY ACCESS");
			case ButtonState.lockedCommingSoon:
				return Localization.Localize("coming_soon", "COMING SOON");
			case ButtonState.limitedTimeEventLocked:
				return Localization.Localize("event_closed", "EVENT CLOSED");
			case ButtonState.limitedTimeEventAvailable:
				return Localization.Localize("limited_time", "LIMITED TIME");
			default:
				// Other states show NEW for new machines, else nothing.
				return LevelManager.isMachineNew(level) ? Localization.Localize("new_machine", "NEW") : string.Empty;
		}
	}

	public void OnMachineClicked()
	{
		// Taps are ignored while a download runs.
		if (Downloading)
		{
			return;
		}
		if (AwaitingDownload)
		{
			MonoSingleton<MachineStateManager_03>.Instance.DownloadMachineByName(machineName);
		}
		else if (CanLaunch)
		{
			MonoSingleton<MachineStateManager_03>.Instance.ClickAMachine(machineName);
		}
		else if (LevelManager.Instance.lockedMessage != null)
		{
			// The locked message repeats the label's text, so the player sees the same reason
			// shown on the button.
			LevelManager.Instance.lockedMessage.ShowMessage(StateText());
		}
	}
}
