// The kinds of sale: the reminders and specials first, then the seasonal sales, then the timed sales (the perks
// from TimedSale1_RespinOrFreespin to TimedSale12_2xClubPoints, then the credit offers).
public enum SaleType
{
	SLC_default_saletype,
	non_purchasers_reminder,
	vip_reminder,
	game_of_the_week,
	subscription,
	SeasonalSale_1,
	SeasonalSale_JackpotOffer,
	TimedSale1_RespinOrFreespin,
	Double_Up,
	TimedSale1_Jackpot,
	TimedSale2_Tournament,
	TimedSale3_DoubleUp,
	TimedSale4_Respin,
	TimedSale5_UnlockMachines,
	TimedSale6_VipFastTrack,
	TimedSale7_2xChanceToWinJackpot,
	TimedSale8_2xXP,
	TimedSale9_2xQueensFavorWinning,
	TimedSale10_2xTournamentWinning,
	TimedSale11_2xClubChallengeContributions,
	TimedSale12_2xClubPoints,
	TimedSale3_ClubPoints,
	TimedSale4_UniquePurchase,
	TimedSale6_3x,
	TimedSale7_Perk_Booster,
	TimedSale8_4xFreeCoins,
	TimedSale10_PerkBanner,
	TimedSaleWO_credits,
	TimedSaleSS_VipLockedMachine
}
