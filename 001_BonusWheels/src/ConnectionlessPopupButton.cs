/*
 * On click, opens the popup that matches the inspector-selected ConnectionlessWindowType, either
 * through ConnectionlessPopupManager's priority queue or by activating it directly. Most cases map
 * one enum value to one component type. A few cases only log, the bonus case chooses by app
 * configuration, and unlisted values do nothing.
 */
using Wellezo.Core.Util;
using UnityEngine;

public class ConnectionlessPopupButton : MonoBehaviour 
{
	[SerializeField]
	private ConnectionlessWindowType windowType;

	[SerializeField]
	private bool queueTheWindow = true;

	void OnClick()
	{
		DetermineTypeAndOpen();
	}

	private void DetermineTypeAndOpen()
	{
		switch (windowType)
		{
			case(ConnectionlessWindowType.MoreGamesWindow):
				// This value only logs an error; no window opens.
				D.LogClientError(windowType + " not supported");
				break;
			case(ConnectionlessWindowType.WatchVideosPopupStandalone):
				DoPopup<WatchVideosPopupStandalone>();
				break;
			case(ConnectionlessWindowType.SettingsWindow):
				DoPopup<SettingsWindow>();
				break;
			case(ConnectionlessWindowType.DailyGoals):
				DoPopup<DailyGoalsPopup>();
				break;
			case(ConnectionlessWindowType.DoubleUp):
				DoPopup<DoubleUpManager>();
				break;
			case(ConnectionlessWindowType.DailyTresure):
				Debug.LogError("RIP Daily Treasure Window. 17 October 2014 - 6 June 2016. You will be missed.");
				break;
			case(ConnectionlessWindowType.SecretGift):
				DoPopup<SecretGiftWindow>();
				break;
			case(ConnectionlessWindowType.LimitedTimePerks):
				DoPopup<LimitedTimePerksWindow>();
				break;
			case (ConnectionlessWindowType.BonusCollect):
				// The bonus popup type comes from appConfig.bonusCollectType: Login opens
				// LoginBonusPopup, BonusWheel opens BonusWheelWindow, and any other setting opens
				// nothing.
				if (App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.Login)
				{
					DoPopup<LoginBonusPopup>();
				}
				else if (App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
				{
					DoPopup<BonusWheelWindow>();
				}
				break;
			case (ConnectionlessWindowType.BonusPerkInfo):
				DoPopup<BonusPerkInfoWindow>();
				break;
			case(ConnectionlessWindowType.ClubsHowToPlay):
				DoPopup<ClubsHowToWindow>();
				break;
			case(ConnectionlessWindowType.ConfirmJoinClub):
				DoPopup<ConfirmJoinClub>();
				break;
			case(ConnectionlessWindowType.PlayerProfile):
				DoPopup<UIPlayerProfileHandler>();
				break;
			case(ConnectionlessWindowType.ClubsDailyReport):
				DoPopup<UIClubsDailyReport>();
				break;
			case(ConnectionlessWindowType.OnlinePlayers):
				DoPopup<OnlinePlayersPopup>();
				break;
			case(ConnectionlessWindowType.DonateFlyout):
				DoPopup<DonateListFlyout>();
				break;
			case(ConnectionlessWindowType.DonorsFlyout):
				DoPopup<TopDonorsFlyout>();
				break;
			case(ConnectionlessWindowType.AchvFlyout):
				DoPopup<AchievementFlyout>();
				break;
			case(ConnectionlessWindowType.AchvToast):
				DoPopup<AchievementToast>();
				break;
			case(ConnectionlessWindowType.JackpotTooltip):
				DoPopup<ProgressiveJackpotTooltip>();
				break;
			case (ConnectionlessWindowType.TheVault):
				DoPopup<TheVaultWindow>();
				break;
			case (ConnectionlessWindowType.RebuyWindow):
				DoPopup<RebuyBonusWindow>();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// T must be the component type whose name matches its prefab, since the manager looks prefabs
	/// up by type name.
	/// </summary>
	private void DoPopup<T>() where T : Component
	{
		if (queueTheWindow)
		{
			ConnectionlessPopupManager.EnableWindow<T>();
		}
		else
		{
			// Bypasses OtherWindowsManager, so no priority ordering applies; the window is loaded
			// if needed and activated at once.
			var go = ConnectionlessPopupManager.GetWindow<T>();
			NGUITools.SetActive(go.gameObject, true);
		}
	}
}
