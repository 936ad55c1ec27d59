/*
 * Grants a 25% credit bonus on purchases made while the rebuy window is open, and reschedules the
 * rebuy reminder after each processed purchase. The window is measured from the player's last
 * purchase time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RebuyBonusHandler : DefaultHandler<RebuyBonusHandler>
{
	public const decimal REBUY_BONUS_MULT = 0.25m;
	
	private bool didNotification;
	private bool didTracking;
	[SerializeField]
	private double expireTimeNotificationHours = 23;
	
	public TimeSpan GetRebuyTimeRemaining() // After 23 hours really, it expires in 25, 2 hour timeout.
	{
		// Time since the last purchase. A purchase time in the future gives zero; otherwise the
		// result is 25 hours minus the elapsed time, e.g. 10 hours ago gives 15 hours, and it
		// turns negative after 25.
		TimeSpan ts = DateTimeCheat.UtcNow - App.Player.last_purchase;
		if (ts < TimeSpan.Zero)
		{
			return TimeSpan.Zero;
		}
		return TimeSpan.FromHours(25) - ts;
	}
	
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		// The bonus is a quarter of base plus VIP credits, rounded half away from zero, e.g. 1000
		// + 200 gives 300.
		if (GetRebuyTimeRemaining() > TimeSpan.Zero && currentPurchase.Credits > 0)
		{
			// Get the bonus, and tell the store handler that it happened
			RewardPlayer(Consumable.credits, Math.Round((currentPurchase.Credits + currentPurchase.VipAddedCredits) * REBUY_BONUS_MULT, MidpointRounding.AwayFromZero), string.Empty);
			currentPurchase.AddInstruction(PurchaseCommands.Do_Rebuy_Bonus);
		}
		ScheduleNotificationReminder();
	}

	private void ScheduleNotificationReminder()
	{
		// Removing any pending rebuy reminder first keeps only one scheduled; the new one fires
		// expireTimeNotificationHours from now.
		pririto.plugins.LocalNotificationsPlugin.KillNotification(pririto.plugins.NotificationType.REBUY_BONUS);
		DateTime departTime = DateTime.UtcNow.AddHours(expireTimeNotificationHours);
		string notificationMessage = Localization.Localize("NM_DAILY_18", string.Empty);
		Dictionary<string, object> notificationAnalytics = new Dictionary<string, object>() { { "notification_type", "18" } };
		pririto.plugins.LocalNotificationsPlugin.PostNotification(pririto.plugins.NotificationType.REBUY_BONUS, departTime, pririto.plugins.NotificationInterval.NO_INTERVAL, null, notificationMessage, notificationAnalytics);
	}
}
