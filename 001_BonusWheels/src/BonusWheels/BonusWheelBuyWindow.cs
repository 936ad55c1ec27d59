/*
 * Labels the spin-wheel purchase window from SpinWheelPurchaseHandler.SpecialPurchases, storing
 * each pack id for its button, and forwards button presses to SpinWheelPurchaseHandler.Purchase.
 * The jackpot wedge button hides itself when pressed and reappears when the static onPurchaseFail
 * action fires.
 */
namespace BonusWheels
{
    using UnityEngine;

    public class BonusWheelBuyWindow : MonoBehaviour // used on BonusWheelPurchase prefabs
    {
        public UILabel[] spins = new UILabel[3];
        public UILabel[] price = new UILabel[4];
        public GameObject buy2ndWedgeButton;
        private string[] packId = new string[4];

        /// <summary>
        /// Every live window subscribes in Awake, so a single failure shows the wedge button again
        /// in all of them.
        /// </summary>
        public static System.Action onPurchaseFail = delegate { };

        private void Awake()
        {
            onPurchaseFail += wedgePurchaseFailed;
        }

        private void OnDestroy()
        {
            onPurchaseFail -= wedgePurchaseFailed;
        }

        private void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
            // SpecialPurchases must return at least four entries; the fourth gets a price label
            // but no spins label.
            for (int i = 0; i < packId.Length; i++)
            {
                var data = SpinWheelPurchaseHandler.SpecialPurchases()[i];
                packId[i] = data["id"];
                // regular_price is shown as stored, while price gets a "$" prefix.
                price[i].text = data.ContainsKey("regular_price") ? data["regular_price"] : "$" + data["price"];

                if (i < spins.Length)
                {
                    spins[i].text = data["chances"] + " " + Localization.Localize("spins");
                }
            }
        }

        private void MakePurchase(string id)
        {
            SpinWheelPurchaseHandler.Purchase(id);
        }

        #region Buttons

        private void PurchasePack1()
        {
            MakePurchase(packId[0]);
        }

        private void PurchasePack2()
        {
            MakePurchase(packId[1]);
        }

        private void PurchasePack3()
        {
            MakePurchase(packId[2]);
        }

        private void JackpotWedgePurchase() // special button on scroll wheel, disable button, send message to IAP
        {
            buy2ndWedgeButton.SetActive(false);
            MakePurchase(SpinWheelPurchaseHandler.SpecialPurchases()[3]["id"]);
        }

        private void wedgePurchaseFailed()
        {
            buy2ndWedgeButton.SetActive(true);
        }
        #endregion
    }
}
