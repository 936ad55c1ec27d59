/*
 * A sale built on the Thanksgiving handler with larger bonuses (50%, then +25% per level) that
 * completes after seven counted purchases.
 */
using UnityEngine;

using pririto.storage;

public class StPatrickSaleHandler : ThanksGivingSaleHandler
{
	public const int MaxPurchaseLevel = 7;
	
	
	public StPatrickSaleHandler()
	{
		initialPercentageBonus = 0.5M;
		incrementalPercentageBonus = 0.25M;
	}
	
	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		base.ProcessPurchase(ref currentPurchase);
		
		// Completion makes the base ProcessCurrentSale null the sale. The flag is not saved, so
		// Decode recomputes it.
		saleCompleted = currentPurchaseLevel >= StPatrickSaleHandler.MaxPurchaseLevel;
		if (!saleCompleted)
			currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store); 
	}
	
	protected override void Decode(JsonDictionary decoded)
	{
		base.Decode(decoded);
		
		saleCompleted = currentPurchaseLevel >= StPatrickSaleHandler.MaxPurchaseLevel;
	}
	
	public override void ResetSale()
	{
		base.ResetSale();
		
		saleCompleted = false;
		currentPurchaseLevel = 0;
	}
}
