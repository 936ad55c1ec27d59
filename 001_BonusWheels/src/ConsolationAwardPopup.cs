/*
 * Shows a credit amount formatted with Game.numberFormatInt in a window of order 150. On collect
 * it grants that amount, posts UpdatePlayerStats, zeroes the stored amount and hides itself, so a
 * second press without a new Show grants zero.
 */
using UnityEngine;
using pririto.plugins;

public class ConsolationAwardPopup : MonoBehaviour
{
	private decimal creditsToGive;
	
	[SerializeField] private UILabel creditsGrantedLabel;
	
	public void Show(decimal creditsAmount)
	{
		creditsToGive = creditsAmount;
		creditsGrantedLabel.text = creditsAmount.ToString(Game.numberFormatInt);
		OtherWindowsManager.Instance.ShowWindow(this.gameObject, 150);
	}
		
	private void collectButtonPressed()
	{
		App.Player.AddCredits(creditsToGive, "ConsolationAward");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		
		creditsToGive = 0;
		
		DisableSelf();
	}
	
	private void DisableSelf()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
