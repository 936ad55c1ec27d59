/*
 * Shows a row of store offers for one consumable type. The buttons are made once, then refilled
 * and re-enabled with current purchases each time the object is enabled. A click locks every
 * button, sets the store to reopen after receipts, raises PurchaseClicked, and can hide the
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class ScaledUpsell : MonoBehaviour {

	[SerializeField] private StoreItemButton buttonPrefab;
	[SerializeField] private UIGrid displayNode;
	[SerializeField] private int numberOfButtonsToDisplay = 3;
    [SerializeField] private Consumable consumableType;
	[SerializeField] private bool isIndependentWindow;
    [SerializeField] private List<StoreItemButton> actualButtons = new List<StoreItemButton>();
	[SerializeField] private PackageOrder OrderButtonsBy = PackageOrder.PRICE;

    public event EventHandler PurchaseClicked;

    /// <summary>
    /// Buttons already in the serialized list are reused, so CreateButtons runs only when the list
    /// is empty.
    /// </summary>
    private void OnEnable() {
		if (actualButtons.Count <= 0) {
			CreateButtons ();
		}

		PopulateButtons();
		ActivateButtons(true);
	}

	/// <summary>
	/// Each new button's click goes to StoreItemButtonClicked, and the grid is laid out once after
	/// all buttons are added.
	/// </summary>
	private void CreateButtons(){
		for(int i = 0; i < numberOfButtonsToDisplay; i++){
			var newButton = NGUITools.AddChild(displayNode.gameObject, buttonPrefab.gameObject);
			actualButtons.Add(newButton.GetComponent<StoreItemButton>());
			UIEventListener.Get(newButton).onClick += StoreItemButtonClicked;
		}	
		displayNode.Reposition();
	}
	
	/// <summary>
	/// Needs at least numberOfButtonsToDisplay purchases and that many buttons, since the loop
	/// indexes both lists directly.
	/// </summary>
	private void PopulateButtons(){
		List<PurchaseModel> allPurchases = StoreController.GetDisplayPurchases(consumableType, numberOfButtonsToDisplay);

		// Sorts by ascending sale price. Otherwise the controller's order is kept.
		if(OrderButtonsBy == PackageOrder.PRICE){
			allPurchases = allPurchases.OrderBy(p=> p.SalePrice).ToList();
		}

		for(int i = 0; i < numberOfButtonsToDisplay; i ++){
			actualButtons[i].Setup(allPurchases[i]);
		}
	}
	
	private void StoreItemButtonClicked (GameObject sender) {
		// Locks all buttons at once so a second click cannot start another purchase. OnEnable
		// unlocks them.
		ActivateButtons(false);	
		StoreViewUI.ShowStoreWindowAfterReceipts = true;
		RaisePurchaseClicked ();

        // Only an independent window hides itself, after a 0.1-second delay in DelayedDisable.
        if (isIndependentWindow) {
			Disable(true);
		}
	}

	private void Disable(bool waitForTime = false){
		if(waitForTime){
			StartCoroutine(DelayedDisable());
		}else{
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	private IEnumerator DelayedDisable(){
		yield return new WaitForSeconds(0.1f);
		NGUITools.SetActive(this.gameObject, false);
	}

	private void ActivateButtons(bool activated){
		for(int i = 0; i < actualButtons.Count; i++){
			actualButtons[i].AllowClick = activated;
		}
	}

    private void RaisePurchaseClicked() {
        // The handler is copied first, so a subscriber removed between the null check and the call
        // cannot make the call fail.
        var handler = PurchaseClicked;
        if (handler != null) {
            handler(this, EventArgs.Empty);
        }
    }
}
