/*
 * Shows the favor reward popup: every enable plays a sound, places the buttons by player level and
 * fills the level, reward and multiplier labels from QueensFavorManager. Collect pays
 * rewardsThisSession through PlayerScore.AddCredits with source HousePrize, plays the win sound
 * and restarts the spin cycle; Increase opens the multiplier wheel instead. Both then close
 * through the inherited tween.
 */
using UnityEngine;

public class QueensFavorReward : QueensFavorPopup
{
	public UILabel popupInitialLevelLabel;
	public UILabel popupCurrentLevelLabel;
	public UILabel totalRewardsLabel;
	public UILabel multiplierLabel;
	public GameObject collectButton;
	public GameObject increaseButton;
	public AudioClip popUpSound;

	private float originalCollectButtonX;
	private bool firstTime = true;

	private void OnEnable()
	{
		MonoSingleton<SlotsSounds>.Instance.PlaySound(popUpSound);

		SetUp ();
	}

	private void SetUp()
	{	
		// The collect button's designed X is stored on the first enable, before any move, so later
		// enables at level 5 or above can put it back.
		if (firstTime)
		{
			originalCollectButtonX = collectButton.transform.localPosition.x;
			firstTime = false;
		}

		// Below level 5 the increase button is hidden and collect is centred at X 0.
		if (App.Player.level < 5)
		{
			collectButton.transform.localPosition = new Vector3(0, collectButton.transform.localPosition.y, collectButton.transform.localPosition.z);
			increaseButton.SetActive(false);
		}
		else
		{
			collectButton.transform.localPosition = new Vector3(originalCollectButtonX, collectButton.transform.localPosition.y, collectButton.transform.localPosition.z);
			increaseButton.SetActive(true);
		}
		
		UpdateLevelLabels (QueensFavorManager.Instance.PlayerLevel, QueensFavorManager.Instance.StartingLevel);
		UpdateRewardLabels (QueensFavorManager.Instance.TotalMultiplier);
	}

	public void Increase()
	{
		QueensFavorManager.Instance.ShowMultiplierWheel ();
		Close();
	}

	public void collectRewardsPopup()
	{
		MonoSingleton<PlayerScore>.Instance.AddCredits(QueensFavorManager.rewardsThisSession, 0.0f, false, true, "HousePrize");
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.collectWinSound);
		
		QueensFavorManager.Instance.restartSpinCycle ();
		
		Close();
	}

	public void SetMultiplierLabel(string txt)
	{
		multiplierLabel.text = txt;
	}

	public void UpdateLevelLabels(int pLevel, int sLevel)
	{
		// Writes the same reward text as UpdateRewardLabels, so either call leaves it current.
		totalRewardsLabel.text = Localization.Localize ("REWARD:", "REWARD:") + " " + QueensFavorManager.rewardsThisSession.ToString(Game.numberFormatInt);
		popupInitialLevelLabel.text = sLevel.ToString ();
		popupCurrentLevelLabel.text = pLevel.ToString ();
	}
	
	public void UpdateRewardLabels (decimal totalMultiplier)
	{
		totalRewardsLabel.text = Localization.Localize ("REWARD:", "REWARD:") + " " + QueensFavorManager.rewardsThisSession.ToString(Game.numberFormatInt);
		
		// The multiplier line appears only when the total multiplier exceeds 1.
		NGUITools.SetActive(multiplierLabel.gameObject, totalMultiplier > 1);
		localizeMultiplier(totalMultiplier);
	}

	private void localizeMultiplier(decimal totalMultiplier)
	{
		// Zeus uses the queen title, every other game the house prize title.
		string titleKey = (SlotsApp.game == GlobalGameNames.GameNames.Zeus)? "queen_favor_title" : "house_prize_title";
		string englishDefault = (SlotsApp.game == GlobalGameNames.GameNames.Zeus)? "Queen's Favor" : "House Prize";

		// The multiplier is truncated, not rounded, to three decimals and shown without trailing
		// zeros: 2.34567 gives 2.345, 2.5 gives 2.5 and 1234.5 gives 1,234.5.
		string multFormat = string.Format(
			Localization.instance.Get (
				"queensFavorMultiplier", 
				"Includes {0}x {1} winnings"),
			( System.Math.Truncate (totalMultiplier * 1000.0m) / 1000.0m ).ToString("##,##0.###"), 
			Localization.Localize(titleKey, englishDefault)
			);

		SetMultiplierLabel ( multFormat );
	}
}
