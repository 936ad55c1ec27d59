/*
 * Drives one tier tab. SetupTab fills its label, medal icon and completed tick, SelectTab swaps
 * the background sprites and shifts their drawing depth, and a click posts SelectTierTab carrying
 * the tier's default, unlocalized name.
 */
using UnityEngine;
using System.Collections;

public class DailyGoalTierTab : MonoBehaviour
{
	[SerializeField]
	private UILabel tierLabel;

	[SerializeField]
	private GameObject completedTick;

	[SerializeField]
	private UISprite tabLeftBG;

	[SerializeField]
	private UISprite tabRightBG;

	[SerializeField]
	private UISprite tabIcon;

	private string tabTierName;
	private string tabIconName = "{0}_medal";
	private string localizationKey = string.Empty;
	
	public AudioClip tabClickSound;

	public bool isComplete
	{
		get
		{
			// Completion is read back from the tick's visibility, so it follows whatever SetupTab
			// or CompletedTier last set.
			return completedTick.activeSelf;
		}
	}

	public void SetupTab(bool selected, bool completed, string tierNameKey, string tierNameDefault, Color tierColor, bool mostBehind)
	{
		tabTierName = tierNameDefault;
		localizationKey = tierNameKey;
		tierLabel.text = Localization.Localize(tierNameKey, tierNameDefault).ToUpper();
		tierLabel.color = tierColor;
		
		tabIcon.spriteName = string.Format(tabIconName, tierNameDefault.ToLower());
		
		completedTick.SetActive(completed);

		SelectTab(selected, true, mostBehind);
	}

	public void SelectTab(bool selected, bool setup = false, bool mostBehind = false)
	{
		tabLeftBG.spriteName = selected ? "frame_Tab-selected" : "frame_Tab-unselected";
		tabRightBG.spriteName = selected ? "frame_Tab-selected" : "frame_Tab-unselected";
		
		// Depth changes accumulate: selecting adds 2 and deselecting subtracts 2, while setup adds
		// 0, or -1 for the rearmost tab. A depth of 5 stays 5 on an unselected setup, goes to 7
		// when selected and returns to 5 when deselected.
		tabLeftBG.depth += selected ? 2 : ( setup ? mostBehind ? -1 : 0 : -2 );
		tabRightBG.depth += selected ? 2 : ( setup ? mostBehind ? -1 : 0 : -2 );
	}
	public void UpdateLocalizedText()
	{
		tierLabel.text = Localization.Localize(localizationKey, tabTierName).ToUpper();
	}

	public void CompletedTier( bool completed )
	{
		completedTick.SetActive(completed);
	}

	public void OnClick()
	{
		SoundManager.PlaySFX(tabClickSound);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "SelectTierTab", new Hashtable()
		                                                  {
															{"tierSelected", tabTierName}
														  });
	}
}
