// Stand-in for the phone plugins in pririto.plugins: local notifications kept as a pending list, game services and contacts recorded.
using System;
using System.Collections.Generic;

namespace pririto.plugins
{
	public enum NotificationType
	{
		GENERAL,
		BONUS_CREDITS,
		REBUY_BONUS,
		VIP_FRIDAY
	}

	public enum NotificationInterval
	{
		NO_INTERVAL
	}

	public static class LocalNotificationsPlugin
	{
		public class Notification
		{
			public NotificationType type;
			public DateTime fireDate;
			public NotificationInterval interval;
			public string title;
			public string message;
			public Dictionary<string, object> data;
		}

		public static readonly List<Notification> pending = new List<Notification>();
		public static readonly List<NotificationType> killed = new List<NotificationType>();

		public static void PostNotification(NotificationType type, DateTime fireDate, string message, Dictionary<string, object> data)
		{
			PostNotification(type, fireDate, NotificationInterval.NO_INTERVAL, null, message, data);
		}

		public static void PostNotification(NotificationType type, DateTime fireDate, NotificationInterval interval, string title, string message, Dictionary<string, object> data)
		{
			pending.Add(new Notification { type = type, fireDate = fireDate, interval = interval, title = title, message = message, data = data });
		}

		public static void KillNotification(NotificationType type)
		{
			killed.Add(type);
			pending.RemoveAll(n => n.type == type);
		}
	}

	public static class GameServicesPlugin
	{
		public static readonly List<string> calls = new List<string>();
		public static readonly List<string> unlockedAchievements = new List<string>();

		public static void Init()
		{
			calls.Add("Init");
		}

		public static void DisplayAchievements()
		{
			calls.Add("DisplayAchievements");
		}

		public static void UnlockAchievement(string achievementId)
		{
			calls.Add("UnlockAchievement " + achievementId);
			if (!unlockedAchievements.Contains(achievementId))
				unlockedAchievements.Add(achievementId);
		}
	}

	public static class ContactsPlugin
	{
		public const string INVITER_OPENED_EVENT = "Inviter Opened";
		public const string INVITER_SMS_SENT_EVENT = "Inviter SMS Sent";
		public const string INVITER_EMAIL_SENT_EVENT = "Inviter Email Sent";
		public const string INVITER_RECEIVE_REWARD_EVENT = "Inviter Receive Reward";
	}
}
