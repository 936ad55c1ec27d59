/*
 * Opens the how-to-play window and remembers where it was opened from, so that SendAction can
 * close it the right way. If it was opened from the option wheel, the settings window is hidden on
 * open and shown again on action. If it was opened from the pay table, the action only toggles the
 * window.
 */
using UnityEngine;

public class HowToPlayToggle : MonoBehaviour {
	public GameObject SettingsWindow;
	public GameObject HowToPlayWindow;

	enum FROM_LOCATION {
		NONE,
		OPTION_WHEEL,
		PAYTABLE
	};

	/// <summary>
	/// Defaults to OPTION_WHEEL, so calling SendAction before either Send method closes the window
	/// and reopens settings.
	/// </summary>
	FROM_LOCATION fromLocation = FROM_LOCATION.OPTION_WHEEL;

	public void Toggle()
	{
		NGUITools.SetActive(HowToPlayWindow, !HowToPlayWindow.activeSelf);
	}

	public void TurnOnWindow()
	{
		NGUITools.SetActive(HowToPlayWindow, true);
	}

	public void TurnOffWindow()
	{
		NGUITools.SetActive(HowToPlayWindow, false);
	}

	void DetermineAction(FROM_LOCATION location)
	{
		switch(location)
		{
		case FROM_LOCATION.OPTION_WHEEL:
			TurnOffWindow();
			NGUITools.SetActive(SettingsWindow, true);
			break;

		case FROM_LOCATION.PAYTABLE:
			Toggle();
			break;

		// NONE lands here and behaves like OPTION_WHEEL.
		default:
			TurnOffWindow();
			NGUITools.SetActive(SettingsWindow, true);
			break;
		}
	}

	public void SendFromPayTable()
	{
		fromLocation = FROM_LOCATION.PAYTABLE;
		TurnOnWindow();
	}

	public void SendFromOptionWheel()
	{
		fromLocation = FROM_LOCATION.OPTION_WHEEL;
		TurnOnWindow();
		NGUITools.SetActive(SettingsWindow, false);
	}

	public void SendAction()
	{
		DetermineAction(fromLocation);
	}
}
