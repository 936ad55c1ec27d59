/*
 * Handles profile menu buttons: the menu button toggles the options window, while settings and
 * exit toggle it before opening the settings window or the quit confirmation popup.
 */
using UnityEngine;

public class ProfileOptionsPopup : MonoBehaviour 
{
	public GameObject optionsWindow;
	
	public void OnOptionsMenuButtonClick()
	{
		optionsWindow.SetActive(!optionsWindow.activeInHierarchy);	
	}
	
	public void OnSettingsClick()
	{
		if (optionsWindow != null)
		{
			OnOptionsMenuButtonClick();	
		}

		SettingsWindow window = ConnectionlessPopupManager.EnableWindow<SettingsWindow>(128);
	}
	
	public void OnExitClick()
	{
		OnOptionsMenuButtonClick();
		OnQuitGamePressed();	
	}
	
	public void OnQuitGamePressed()
	{
		QuitConfirmPopup window = ConnectionlessPopupManager.EnableWindow<QuitConfirmPopup>(1);
	}
	

}
