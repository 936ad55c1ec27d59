/*
 * Picks a random hint line from a fixed list of localization keys with default texts and returns
 * it localized, by default never the same line twice in a row. The list and the last pick are
 * static, so every caller shares them, and the no-repeat rule holds across all labels rather than
 * per label.
 */
using UnityEngine;
using System.Collections.Generic;
 

/// <summary>
/// A object for holding localized keys and default messages for the localization system
/// So when a random message is calculated, it does not have to calculate the localized messges
/// </summary>
public class RandomMessageSetting
{
	/// <summary>
	/// Pairs a localization key with the fallback text passed to Localization.Localize, plus an
	/// optional value that is put into the {0} placeholder.
	/// </summary>
	public class Message
	{
		public string key = string.Empty;
		public string defaultText = string.Empty;
		public string xtraParam = string.Empty;

		public Message(string locKey, string defaultLocalized, string extraParameter = "")
		{
			key = locKey;
			defaultText = defaultLocalized;
			xtraParam = extraParameter;
		}
	}

	/// <summary>
	/// Null until the first GetRandomLocalizedMessage call, then reused, so the parameters computed
	/// in InitMessages stay fixed from that moment on.
	/// </summary>
	private static List<Message> Messages; 
	/// <summary>
	/// Both start at -1, which matches no index, so the first no-repeat selection loop always draws
	/// at least once.
	/// </summary>
	private static int prevChosen = -1;
	private static int newChosen = -1;

	private static void InitMessages()
	{
		Messages = new List<Message>();

		Messages.Add(new Message("hint_unlock_clubs", "Make any purchase to unlock the Clubs feature!"));
		Messages.Add(new Message("tired_of_ads", "Tired of ads? Make any purchase to remove ads forever!"));
		// Hours are worked out from the periodic interval in seconds, e.g. 14400 seconds gives
		// "4".
		Messages.Add(new Message("hint_bonus_wheel", "Your FREE Bonus Wheel spin is available every {0} hours.", (Economy.getPeriodicIntervalSeconds() / (60 * 60)).ToString()));
		Messages.Add(new Message("hint_daily_goals","Complete your Daily Goals to earn free #currency."));
		Messages.Add(new Message("hint_vault","Increase the size of your Vault by spinning and making purchases."));
		Messages.Add(new Message("hint_multiplier_wheel", "Multiply your Big Wins with spins on the Multiplier Wheel"));
		Messages.Add(new Message("hint_vip_login_bonus", "Increase your VIP status to get more from your Login Bonus."));
		Messages.Add(new Message("hint_vip_purchases", "Increase your VIP status to get more from your purchases."));
		// The {0} is filled with the local price text of the credits package found for the scratch
		// card price threshold.
		Messages.Add(new Message("hint_free_scratch_card", "All {0}+ store purchases come with a FREE Scratch Card.", StoreController.GetPackage_TargetPrice(Consumable.credits, App.Configuration.storeConfig.ScratchCardPriceThreshold).LocalPrice));
		Messages.Add(new Message("hint_tournaments", "Place in Tournaments to earn additional FREE #currency."));
		Messages.Add(new Message("hint_tournament_jackpot", "Win the Tournament Jackpot by placing in {0} consecutive Tournaments.", "3"));
		Messages.Add(new Message("hint_house_prize", "Earn House Prize winnings by reaching the winnings goal."));
		Messages.Add(new Message("hint_perks", "Purchase Sales and Offers to obtain special Perks."));
		Messages.Add(new Message("hint_notifications", "Turn on Notifications and never miss Free #currency."));
		Messages.Add(new Message("hint_support_help", "Need help? Contact Support via the Options menu in the Lobby."));
		Messages.Add(new Message("hint_support_feedback", "Have feedback? Tell us what you think by contacting support. Thank you!"));

		Messages.Add(new Message("hint_ratings", "Giving a 5-Star rating helps us make the best game possible. Thank you!"));

		Messages.Add(new Message("hold_down_spin_autospin", "Hold down the Spin Button to turn on Auto-Spin."));

	}

	/// <summary>
	/// Returns the next localized message
	/// </summary>
	public static string GetRandomLocalizedMessage(bool excludePreviousChosen = true)
	{
		if (Messages == null)
		{
			InitMessages();
		}
		if (excludePreviousChosen)
		{
			// Redraws until the index differs from the one returned last time, e.g. if index 5 was
			// shown, a new draw of 5 is rejected and drawn again.
			while (prevChosen == newChosen)
			{
				newChosen = UnityEngine.Random.Range(0, Messages.Count);
			}
		}
		else
		{
			newChosen = UnityEngine.Random.Range(0, Messages.Count);
		}

		Message randomSetting = Messages[newChosen];
		prevChosen = newChosen;
		// Messages without an extra parameter skip string.Format, so their localized text is
		// returned as is.
		if (!string.IsNullOrEmpty(randomSetting.xtraParam))
		{
			return string.Format(Localization.Localize(randomSetting.key, randomSetting.defaultText), randomSetting.xtraParam);
		}
		else
		{
			return Localization.Localize(randomSetting.key, randomSetting.defaultText);
		}
	}
}
