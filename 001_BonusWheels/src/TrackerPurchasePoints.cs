// Where a purchase was started, as tracked with it.
public enum TrackerPurchasePoints
{
	None,
	Store_Lobby_Button,
	Store_Game_Button,
	Auto_Store_Popup_OOC,
	Double_Up,
	Respin_Freespin,
	Perk_Banner,
	Fast_Fortune
}
