/*
 * Store button whose labels and purchase id are set by SetupButton; a click buys by that id
 * through PurchaseProxy.
 */
using UnityEngine;


public class PurchaseButton : MonoBehaviour 
{
	[SerializeField] UILabel ticketAmountLabel;
	[SerializeField] UILabel price;

    PurchaseModel pModel;

	string purchaseID;

	public void SetupButton(string _price, string _ticketAmount, string _purchaseID) 
	{
		price.text = _price;
		ticketAmountLabel.text = _ticketAmount;	
		purchaseID = _purchaseID;
	}
	
	void PurchasePackage() 
	{
		PurchaseProxy.Purchase(purchaseID);		
	}

	void OnClick()
	{
		PurchasePackage();
	}
}
