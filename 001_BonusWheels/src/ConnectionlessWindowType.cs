// The windows that a ConnectionlessPopupButton opens.
public enum ConnectionlessWindowType
{
	/// <summary>
	/// The members' order sets their underlying numbers, counting up from 0 here, so inserting a
	/// member renumbers every member after it.
	/// </summary>
	MoreGamesWindow,
	WatchVideosPopupStandalone,
	SettingsWindow,
	DailyGoals,
	DoubleUp,
	DailyTresure,
	SecretGift,
	LimitedTimePerks,
	BonusCollect,
	BonusPerkInfo,
	ClubsHowToPlay,
	ConfirmJoinClub,
	PlayerProfile,
	ClubsDailyReport,
	OnlinePlayers,
	DonateFlyout,
	DonorsFlyout,
	AchvFlyout,
	AchvToast,
	JackpotTooltip,
	TheVault,
	RebuyWindow
}
