// Instructions a purchase carries to the handlers that process it.
public enum PurchaseCommands
{
	Process_Sale,
	Show_Sale_After_Store,
	Show_Remove_Ads_Message,
	Do_Not_Add_To_Vault,
	Do_Not_Add_VIP_Bonus,
	Do_Not_Fast_Lane,
	Do_Rebuy_Bonus,
	FastFortuneChallenge_More_Time,
	Process_Multiplier_Wheel,
	Recoup_Purchased
}
