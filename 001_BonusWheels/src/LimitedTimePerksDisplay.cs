/*
 * Each sale type maps to a small/big title pair, which is then localized. UpdateTitleAndIcon lays
 * the pair out on the two-line labels, or on the single label when the small part is empty. The
 * one-string Title overload joins the pair for lists.
 */
using UnityEngine;

// How a perk is shown: its icon ("perk_" and the sale type) and its title, a small line over a big one (or one line for
// a perk without its own title).
public static class LimitedTimePerksDisplay
{
	/// <summary>
	/// Shows topSmall over bottomBig, or single alone. topBig and bottomSmall are hidden in both
	/// layouts.
	/// </summary>
	public static void UpdateTitleAndIcon(SaleType type, UISprite icon, UILabel topSmall, UILabel bottomSmall, UILabel topBig, UILabel bottomBig, UILabel single)
	{
		string small, big;
		Title(type, out small, out big);
		icon.spriteName = "perk_" + type;
		bool twoLines = small.Length > 0;
		topSmall.text = small;
		bottomBig.text = big;
		single.text = big;
		NGUITools.SetActive(topSmall.gameObject, twoLines);
		NGUITools.SetActive(bottomBig.gameObject, twoLines);
		NGUITools.SetActive(single.gameObject, !twoLines);
		NGUITools.SetActive(topBig.gameObject, false);
		NGUITools.SetActive(bottomSmall.gameObject, false);
	}

	// The perk's title in one line, as lists show it.
	public static string Title(SaleType type)
	{
		string small, big;
		Title(type, out small, out big);
		// Joined with a space; for example TimedSale8_2xXP gives "2x XP".
		return small.Length > 0 ? small + " " + big : big;
	}

	/// <summary>
	/// small starts as "2x", so cases that set only big read as doublings. The default case clears
	/// small and falls back to the enum name as the one-line title.
	/// </summary>
	private static void Title(SaleType type, out string small, out string big)
	{
		// The key is the lower-cased enum name; for example TimedSale8_2xXP gives
		// "perk_title_timedsale8_2xxp".
		string key = "perk_title_" + type.ToString().ToLower();
		small = "2x";
		switch (type)
		{
			case SaleType.TimedSale1_Jackpot:
				small = "5x";
				big = "Jackpot";
				break;
			case SaleType.TimedSale2_Tournament:
				small = "50% Off";
				big = "Tournament Entry";
				break;
			case SaleType.TimedSale3_DoubleUp:
			case SaleType.Double_Up:
				small = "2nd Chance";
				big = "Double Up";
				break;
			case SaleType.TimedSale1_RespinOrFreespin:
			case SaleType.TimedSale4_Respin:
				small = "Respin";
				big = "Free Spins";
				break;
			case SaleType.TimedSale5_UnlockMachines:
				small = "Unlock";
				big = "All Machines";
				break;
			case SaleType.TimedSale6_VipFastTrack:
				small = "VIP";
				big = "Fast Track";
				break;
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				small = "2x Chance";
				big = "Jackpot";
				break;
			case SaleType.TimedSale8_2xXP:
				big = "XP";
				break;
			case SaleType.TimedSale9_2xQueensFavorWinning:
				// This is re-read on every call, so the title follows whichever prize mode is
				// current.
				big = QueensFavorManager.IsHousePrize ? "House Prize" : "Queen's Favor";
				break;
			case SaleType.TimedSale10_2xTournamentWinning:
				big = "Tournament Winnings";
				break;
			case SaleType.TimedSale11_2xClubChallengeContributions:
				big = "Club Challenge";
				break;
			case SaleType.TimedSale12_2xClubPoints:
				big = "Club Points";
				break;
			default:
				small = string.Empty;
				big = type.ToString();
				break;
		}
		// The small part is looked up under the key plus "_top", the big part under the bare key,
		// and the English text is passed as the fallback.
		small = small.Length > 0 ? Localization.Localize(key + "_top", small, false) : small;
		big = Localization.Localize(key, big, false);
	}
}
