/*
 * Displays one store purchase: its icon, amount, price and free-package state. A click either
 * redeems the free package or starts a purchase through PurchaseProxy.
 */
using UnityEngine;

public class StoreItemButton : MonoBehaviour
{
    public enum IconSize
    {
        Default, Small, Large
    }
    public IconSize iconSize;

    public ItemDisplay itemDisplay;

    public UICenterableGrid bundleItemGrid;
    public Transform bundleItemRoot;
    public ItemDisplay[] bundleItemDisplay;
    public UILabel costLabel;
    public UILabel regLabel;
    public UILabel regPriceLabel;

    public Transform saleDisplayRoot;
    public UILabel saleLabel;
    public UILabel salePriceLabel;

    public UICheckbox selectedBox;

    public bool isFreeItem = false;
    public GameObject freeDisplay;
    public GameObject priceAndSale;

    public bool showSaleDisplay = true;

    Consumable consumableType;

    string packageId = string.Empty;

    PurchaseModel purchaseItem;
    /// <summary>
    /// ScaledUpsell sets this to false to block clicks while a purchase is running.
    /// </summary>
    public bool AllowClick = true;

    /// <summary>
    /// The regular and sale price labels both get the local price, and the sale display is hidden.
    /// </summary>
    public void Setup(PurchaseModel purchase)
    {
        purchaseItem = purchase;
        packageId = purchase.Id;
        consumableType = purchase.PurchaseType;

        regPriceLabel.text = purchase.LocalPrice;
        salePriceLabel.text = purchase.LocalPrice;

        NGUITools.SetActive(saleDisplayRoot.gameObject, false);

        string size = string.Empty;
        if (iconSize != IconSize.Default) {
            size = "_" + iconSize.ToString().ToLower();
        }

        // The object is renamed after the purchase type and scale, for example
        // store_item_credits_2.
        name = "store_item_" + purchase.PurchaseType + "_" + purchase.PurchaseScale;

        NGUITools.SetActive(bundleItemRoot.gameObject, false);

        itemDisplay.SetSprite(consumableType, purchase.PurchaseScale);

        // The amount shown is the package's credits plus the VIP bonus for that amount.
        itemDisplay.SetValue((purchase.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(purchase.Credits, true)).ToString(Game.numberFormatInt));

        // Only the id "FREE_PACKAGE_1" is treated as free. It shows the free display in place of
        // the price.
        DisplayFree(purchase.Id == "FREE_PACKAGE_1");
    }

    void DisplayFree(bool isFree)
    {
        isFreeItem = isFree;
        if (null != priceAndSale) {
            NGUITools.SetActive(priceAndSale, !isFree);
        }
        
        if (null != freeDisplay) {
            NGUITools.SetActive(freeDisplay, isFree);
        }
    }

    /// <summary>
    /// Does nothing while clicks are locked.
    /// </summary>
    private void ClickedItem()
    {
        if (!AllowClick) {
            return;
        }

        // The free package is redeemed directly and a BackupFreeRedeemed notification is posted,
        // without going through a purchase.
        if (purchaseItem.Id == "FREE_PACKAGE_1")
        {
            StoreController.Instance.RedeemFreePackage(purchaseItem);
            NotificationCenter.DefaultCenter.PostNotification(this, "BackupFreeRedeemed");
            return;
        }

        // Every other package is bought by the id stored in Setup.
        PurchaseProxy.Purchase(packageId);
    }
}
