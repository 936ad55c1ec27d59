using System;

// When the store's scratch cards are on, a purchase at or above the threshold price comes with a scratch card worth
// a tenth of its credits, added to the player at once.
public class ScratchCardHandler : DefaultHandler<ScratchCardHandler>
{
	private const decimal CARD_SHARE = 0.1m;

	public void ProcessPurchase(ref PurchaseModel purchase)
	{
		Configuration.StoreConfig store = App.Configuration.storeConfig;
		if (!store.scratchCardEnabled || purchase.SalePrice < store.ScratchCardPriceThreshold)
		{
			return;
		}
		purchase.ScratchCardAmount = Math.Round(purchase.Credits * CARD_SHARE);
		purchase.TypeOfScratchcard = Consumable.credits;
		App.Player.AddCredits(purchase.ScratchCardAmount, "ScratchCard");
	}
}
