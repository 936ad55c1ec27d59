/*
 * After a purchase, stores 2.5% of its credits plus VIP credits as a pending gift in PlayerPrefs
 * and schedules a reminder for 9:00 on the next Friday. Initialize runs 2.5 seconds after Start;
 * it reloads the amount and drops it if the last purchase is older than the most recent past
 * Friday. On a Friday, collectVipFridayGift opens VIPGiftPopup. Collecting calls
 * GrantVipFridayGift, which adds the credits plus the VIP bonus, records the day, and clears the
 * amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;

public class VipFridayGift : MonoSingleton<VipFridayGift>
{
	private const decimal GIFT_MULTIPLIER = 0.025m;
	private static bool isNotifictionScheduled = false;
	public static bool IsFriday
	{
		get
		{
			return (DateTimeCheat.Today.DayOfWeek == DayOfWeek.Friday);
		}
	}

	public static bool IsDayOfTheWeek
	{
		get
		{
			// True Monday through Thursday only.
			return (DateTimeCheat.Today.DayOfWeek != DayOfWeek.Friday && DateTimeCheat.Today.DayOfWeek != DayOfWeek.Saturday && DateTimeCheat.Today.DayOfWeek != DayOfWeek.Sunday);
		}
	}

	private DateTime lastPurchase
	{
		get
		{
			// localtime of ensures the friday gift thing works regardless of what the user selects as its time zone
			return App.Player.last_purchase.ToLocalTime();
		}
	}

	private bool isInitialized = false;
	private decimal vipGiftAmount=0;
	
	private bool asyncing = false;
	
	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBonusCollected");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
	
	private void Start()
	{
		DoAsync();
	}
	
	private void DoAsync()
	{
		asyncing = true;
		// While this delayed Initialize is pending, asyncing makes OnDataReady do nothing.
		AsyncExecution.Instance.Async(Initialize, 2.5f);
	}
	
	private void OnDataReady()
	{
		if (asyncing)
		{
			return;
		}
		
		if (!isInitialized)
		{
			Initialize();
		}
		else
		{
			// After initialization, each data refresh retries the collection checks.
			collectVipFridayGift();
		}
	}
	
	private void OnBonusCollected()
	{
		collectVipFridayGift();
	}
	
	private void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchase = null;
		if (null != n && n.data.Contains("purchase"))
		{
			// Only the first purchase sets the gift; later ones neither raise nor replace it until
			// it is granted or discarded.
			if (vipGiftAmount > 0)
			{
				return;
			}
			
			purchase = (PurchaseModel)n.data["purchase"];
			
			// Example: 1,000,000 credits plus 200,000 VIP credits gives 1,200,000 * 0.025 =
			// 30,000.
			vipGiftAmount = ( purchase.Credits + purchase.VipAddedCredits ) * GIFT_MULTIPLIER;

			PlayerPrefs.SetString("vip_friday_gift_amout", vipGiftAmount.ToString());
			PlayerPrefs.Save();

			ScheduleNotificationRemider();
		}
	}
	
	private void Initialize()
	{
		asyncing = false;
		if (isInitialized)
		{
			return;
		}
		
		if (PlayerPrefs.HasKey("vip_friday_gift_amout"))
		{
			vipGiftAmount = decimal.Parse(PlayerPrefs.GetString("vip_friday_gift_amout"));
			// The cutoff is the most recent Friday strictly before today: on a Wednesday the
			// coming Friday minus 7 days is five days back, and on a Friday it is exactly one week
			// back.
			DateTime notificationSentDate = GetNextWeekday(DateTimeCheat.Today, DayOfWeek.Friday).AddDays(-7f);
			
			if(this.lastPurchase < notificationSentDate)
			{
				vipGiftAmount = 0;
				PlayerPrefs.DeleteKey("vip_friday_gift_amout");
				PlayerPrefs.Save();
			}
		}
		
		collectVipFridayGift();
		
		isInitialized = true;
	}
	
	public bool ShowVipFridayButton
	{
		get
		{
			if (vipGiftAmount == 0)
			{
				return false;
			}
			
			return IsDayOfTheWeek;
		}
	}
	
	public void collectVipFridayGift()
	{
		if (vipGiftAmount == 0 || !IsFriday)
		{
			return;
		}
		
		// A purchase stamped after DateTimeCheat.Today blocks payout, so the gift waits for a
		// later Friday.
		if (this.lastPurchase > DateTimeCheat.Today)
		{
			return;
		}
		
		// This allows only one collection per day, because GrantVipFridayGift stamps this date.
		if (App.Player.Properties.last_vip_gift_collected >= DateTimeCheat.Today)
		{
			return;
		}
		
		// Any special cases that need the feature disabled?
		if ((GlobalGameNames.GameNames)SlotsApp.game == GlobalGameNames.GameNames.VEGAS_WORLD_5_FIESTA)
			return;
		
		ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetData(vipGiftAmount);
		ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(114, true);
	}
	
	public void GrantVipFridayGift()
	{
		decimal vipBonusAdded = VipHandler.Instance.GetAdditionalAmountByAmount(vipGiftAmount, false);
		
		App.Player.AddCredits(vipGiftAmount + vipBonusAdded, "FridayGift");
		
		// The date is saved before the amount is cleared, so the once-per-day guard in
		// collectVipFridayGift holds even if the pending amount survives.
		App.Player.Properties.last_vip_gift_collected = DateTimeCheat.Today;
		App.Player.SaveState();

		vipGiftAmount = 0;
		
		PlayerPrefs.DeleteKey("vip_friday_gift_amout");
		PlayerPrefs.Save();
	}


	private void ScheduleNotificationRemider()
	{
		// isNotifictionScheduled is static, so at most one reminder is scheduled per app run.
		if (vipGiftAmount == 0 || isNotifictionScheduled)
			return;

		LocalNotificationsPlugin.KillNotification(pririto.plugins.NotificationType.VIP_FRIDAY);

		// Starting from tomorrow means a Friday purchase gets next week's Friday and not today:
		// Saturday plus 6 days.
		DateTime nextFriday = VipFridayGift.GetNextWeekday(DateTimeCheat.Today.AddDays(1f), DayOfWeek.Friday);
		DateTime notificationDateTime = new DateTime(nextFriday.Year, nextFriday.Month, nextFriday.Day, 9, 0, 0, DateTimeKind.Local);

		string notificationMsg = Localization.Localize("NM_DAILY_4");

		Dictionary<string,object> extraData = new Dictionary<string, object> ();
		extraData.Add("notification_type", "4");

		LocalNotificationsPlugin.PostNotification(pririto.plugins.NotificationType.VIP_FRIDAY, notificationDateTime, pririto.plugins.NotificationInterval.NO_INTERVAL, null, notificationMsg, extraData);
		
		isNotifictionScheduled = true;
	}

	public static DateTime GetNextWeekday(DateTime start, DayOfWeek day) 
	{
		// Example: starting on Saturday (6) and looking for Friday (5) gives (5 - 6 + 7) % 7 = 6
		// days; a start that is already Friday returns itself.
		int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
		return start.AddDays(daysToAdd);
	}

	public void QAHACK_CollectVipFridaGift()
	{
		// Skips every Friday and date check, but only on devices where
		// AllowedDevices.CompanyDevice is true.
		if (!AllowedDevices.CompanyDevice())
		{
			return;
		}
		
		if (vipGiftAmount == 0)
		{
			return;
		}

		ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetData(vipGiftAmount);
		ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(114, true);
	}
}
