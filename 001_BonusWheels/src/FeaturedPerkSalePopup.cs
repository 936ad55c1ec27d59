/*
 * Shows a featured-perk banner that either advertises a perk sale or, when that perk is already
 * running, offers a renewal with a live countdown. Start picks the mode once. It hides the banner
 * when the feature is locked or the level is a game event, then compares the current sale with the
 * active timed sales and calls ShowRenewPerk or ShowGetPerk. ShowRenewPerk stores the matched sale
 * in _timedSale, which UpdateLogic reads to refresh the countdown. The banner hides itself
 * whenever a spin starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FeaturedPerkSalePopup : FrameSkipper
{
	[SerializeField]
	
	private UILabel limitedTimedSaleLabel;

	[SerializeField]
	
	private UIButton getLimitedTimedSaleButton;

	[SerializeField]
	
	private UIButton renewLimitedTimedSaleButton;

	[SerializeField]
	
	private UILabel currentLimitedTimedSaleLabel;

	/// <summary>
	/// Set only in renew mode; while it is null UpdateLogic does nothing, so get mode shows no
	/// countdown.
	/// </summary>
	[HideInInspector]
	
	private TimedSale _timedSale;

	private void Awake()
	{
		// Any spin start hides the banner through OnSpinStarted. Only the renew button is wired
		// here, and its click opens the sale window for _timedSale.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		UIEventListener.Get(renewLimitedTimedSaleButton.gameObject).onClick += RenewTimedSale;
	}

	private void OnSpinStarted()
	{
		HidePopup();
	}

	protected override void UpdateLogic()
	{
		// Skips the refresh when no timed sale is active at all, or when the banner is in get
		// mode.
		if (!DefaultHandler<TimedSalesHandler>.Instance.IsAnyTimedSaleActive() || _timedSale == null)
		{
			return;
		}

		// [ffffff] and [-] are NGUI colour markup, so the time is drawn in white after the perk
		// text. Each part is padded to two digits, so 1 h 5 min 9 s reads as 01:05:09.
		string format = "{0} [ffffff]{1}:{2}:{3}[-]";
		TimeSpan remaining = _timedSale.GetRemainingActiveTime();
		string text = getLimitedTimedSaleRenewText(_timedSale.saleType);
		currentLimitedTimedSaleLabel.text = string.Format(format, text, remaining.Hours.ToString("00"), remaining.Minutes.ToString("00"), remaining.Seconds.ToString("00"));
	}

	private void Start()
	{
		// The 6 and true are passed to FeatureLocker as given. A locked feature or a game event
		// level hides the banner before any sale lookup.
		if (!FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.FEATURE_PERK_BANNER, 6, true) || LevelManager.CurrentLevel.isGameEvent)
		{
			HidePopup();
			return;
		}

		Sale currentSale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		// Only a current sale that is both timed and a perk type gets a banner; anything else
		// falls through to HidePopup.
		if (currentSale != null && currentSale.IsTimedSale && Sale.IsPerkByType(currentSale.saleType))
		{
			List<TimedSale> activeSales = DefaultHandler<TimedSalesHandler>.Instance.GetAllActiveTimedSalesForCurrentMode();
			// An active timed sale with the same sale type means the perk is already running, so
			// renew mode takes priority over get mode.
			for (int i = 0; i < activeSales.Count; i++)
			{
				if (currentSale.saleType == activeSales[i].saleType)
				{
					ShowRenewPerk(activeSales[i]);
					return;
				}
			}
			ShowGetPerk(currentSale);
			return;
		}

		HidePopup();
	}

	/// <summary>
	/// Shows the renew button and the countdown label and hides the advert pair; ShowGetPerk does
	/// the reverse, so only one pair is visible at a time.
	/// </summary>
	private void ShowRenewPerk(TimedSale timedSale)
	{
		_timedSale = timedSale;
		NGUITools.SetActive(limitedTimedSaleLabel.gameObject, false);
		NGUITools.SetActive(getLimitedTimedSaleButton.gameObject, false);
		NGUITools.SetActive(renewLimitedTimedSaleButton.gameObject, true);
		NGUITools.SetActive(currentLimitedTimedSaleLabel.gameObject, true);
	}

	/// <summary>
	/// Sets the advert text from the sale type before showing it; _timedSale is not touched here.
	/// </summary>
	private void ShowGetPerk(Sale timedSale)
	{
		limitedTimedSaleLabel.text = getLimitedTimedSaleText(timedSale.saleType);
		NGUITools.SetActive(limitedTimedSaleLabel.gameObject, true);
		NGUITools.SetActive(getLimitedTimedSaleButton.gameObject, true);
		NGUITools.SetActive(renewLimitedTimedSaleButton.gameObject, false);
		NGUITools.SetActive(currentLimitedTimedSaleLabel.gameObject, false);
	}

	private void RenewTimedSale(GameObject sender = null)
	{
		// Does nothing if no sale is stored or no sale window manager exists. The remaining
		// arguments are passed to SetSaleAndShow as given.
		if (_timedSale != null && MonoSingleton<SaleWindowManager>.Instance != null)
		{
			MonoSingleton<SaleWindowManager>.Instance.SetSaleAndShow(_timedSale.saleType, false, 110, 0f, string.Empty);
		}
	}

	private void HidePopup()
	{
		// Deactivates the whole banner object, not just its children.
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Maps a sale type to a localization key and a fallback text for the active-perk line. Type 9
	/// picks house prize or Queen's Favor wording from QueensFavorManager.IsHousePrize at call
	/// time, so it is rechecked on every UpdateLogic pass.
	/// </summary>
	private string getLimitedTimedSaleRenewText(SaleType type)
	{
		string key = string.Empty;
		string fallback = string.Empty;

		switch (type)
		{
			case SaleType.TimedSale1_Jackpot:
				key = "featured_perk_pu_5xjackpot";
				fallback = "5x Jackpot Perk Active";
				break;
			case SaleType.TimedSale2_Tournament:
				key = "featured_perk_pu_tournamentrenew";
				fallback = "50% off Tournament Entry Active";
				break;
			case SaleType.TimedSale3_DoubleUp:
				key = "featured_perk_pu_doubleup";
				fallback = "2nd Chance for Double Up Perk Active";
				break;
			case SaleType.TimedSale4_Respin:
				key = "featured_perk_pu_respins";
				fallback = "Respin Freespins Perk Active";
				break;
			case SaleType.TimedSale5_UnlockMachines:
				key = "featured_perk_pu_unlockmachine";
				fallback = "Unlock All Machines Perk Active";
				break;
			case SaleType.TimedSale6_VipFastTrack:
				key = "featured_perk_pu_vipfasttrack";
				fallback = "VIP Fast track Perk Active";
				break;
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				key = "featured_perk_pu_2xjackpot";
				fallback = "2x Chance to Win Jackpot Perk Active";
				break;
			case SaleType.TimedSale8_2xXP:
				key = "featured_perk_pu_2xxp";
				fallback = "2x XP Perk Active";
				break;
			case SaleType.TimedSale9_2xQueensFavorWinning:
				if (QueensFavorManager.IsHousePrize)
				{
					key = "featured_perk_pu_houseprize";
					fallback = "2x on House Prize Winnings Perk Active";
				}
				else
				{
					key = "featured_perk_pu_queensfavor";
					fallback = "2x on Queen’s Favor Winnings Perk Active";
				}
				break;
			case SaleType.TimedSale10_2xTournamentWinning:
				key = "featured_perk_pu_tournament";
				fallback = "2x Tournament Winnings Perk Active";
				break;
			case SaleType.TimedSale11_2xClubChallengeContributions:
				key = "featured_perk_pu_2xclubchallenge";
				fallback = "2x Club Challenge Points Active";
				break;
			case SaleType.TimedSale12_2xClubPoints:
				key = "featured_perk_pu_2xclubpoints";
				fallback = "2x Club Points Active";
				break;
		}

		// A type with no matching case reaches Localize with the initial empty key and fallback.
		return Localization.Localize(key, fallback, false);
	}

	/// <summary>
	/// Same mapping as getLimitedTimedSaleRenewText, but with the advert keys and texts used in get
	/// mode. It is called once from ShowGetPerk, so the type 9 wording is fixed when the banner
	/// opens.
	/// </summary>
	private string getLimitedTimedSaleText(SaleType type)
	{
		string key = string.Empty;
		string fallback = string.Empty;

		switch (type)
		{
			case SaleType.TimedSale1_Jackpot:
				key = "featured_perk_jackpot";
				fallback = "Chasing the Jackpot? Get the 5x Jackpot Perk!";
				break;
			case SaleType.TimedSale2_Tournament:
				key = "featured_perk_tournament";
				fallback = "Ready to enter a Tournament? Make sure you get 50% off Tournament Entry Perk!";
				break;
			case SaleType.TimedSale3_DoubleUp:
				key = "featured_perk_doubleup";
				fallback = "Need another Double Up Chance? Get it and DOUBLE your winnings!";
				break;
			case SaleType.TimedSale4_Respin:
				key = "featured_perk_respin";
				fallback = "Want to win MORE on Free Spins? Get the Respin Perk!";
				break;
			case SaleType.TimedSale5_UnlockMachines:
				key = "featured_perk_unlockmachine";
				fallback = "Want to see what the NEW machines are like? Get the Unlock Machines Perk!";
				break;
			case SaleType.TimedSale6_VipFastTrack:
				key = "featured_perk_vipfasttrack";
				fallback = "Close to the next VIP level? Get the VIP Fast track Perk and get there faster!";
				break;
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				key = "featured_perk_2xchancetowinjackpot";
				fallback = "Chasing the Jackpot? Get the Perk for a 2X change of winning!";
				break;
			case SaleType.TimedSale8_2xXP:
				key = "featured_perk_2xxp";
				fallback = "Trying to level up? Get the 2x XP points Perk to level up fast!";
				break;
			case SaleType.TimedSale9_2xQueensFavorWinning:
				if (QueensFavorManager.IsHousePrize)
				{
					key = "featured_house_prize";
					fallback = "2x on House Prize Winnings!";
				}
				else
				{
					key = "featured_queens_favor";
					fallback = "2x on Queen’s Favor Winnings!";
				}
				break;
			case SaleType.TimedSale10_2xTournamentWinning:
				key = "featured_2x_tournament";
				fallback = "2x Tournament Winnings!";
				break;
			case SaleType.TimedSale11_2xClubChallengeContributions:
				key = "featured_2x_clubchallenge";
				fallback = "Don’t let your Club down. Get 2x Club Challenge Points!";
				break;
			case SaleType.TimedSale12_2xClubPoints:
				key = "featured_2x_clubpoints";
				fallback = "Hit those Milestones! Get 2x Club Points Perk now.";
				break;
		}

		return Localization.Localize(key, fallback, false);
	}
}
