/*
 * On click, opens the bonus spin window, hides the main menu UI and calls Game.InitBonusSpins.
 */
using UnityEngine;

public class Button5BonusSpins : MonoBehaviour
{
	public GameObject bonusSpinWindow;
	
	private void OnClick()
	{
		NGUITools.SetActive(bonusSpinWindow, true);
		
		MonoSingleton<GameControlUI>.Instance.HideMainMenuUI();
		
		Game.InitBonusSpins();
	}
}
