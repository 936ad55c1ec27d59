/*
 * Shows club points from a purchase. ShowPointsGained ticks the label up and, unless embedded in a
 * larger window, adds itself to the store window manager; the collect button hides it.
 */
using UnityEngine;

public class StoreClubReceiptDisplay : MonoBehaviour {


	[SerializeField] private TickUpLabel clubPointsAmount;
	[SerializeField] private UIButton collectButton;

	[SerializeField] private bool isComponentOfGreaterWindow;

[SerializeField] private float countUpDelay = 1.0F;

	void Awake() {
		UIEventListener.Get( collectButton.gameObject ).onClick += onCollectButtonClicked;
	}

	private void onCollectButtonClicked(GameObject sender) {
		NGUITools.SetActive( gameObject, false );
	}

	public void ShowPointsGained(int clubPoints) {
		// The "#,##0" format groups thousands, so 12500 shows as 12,500.
		clubPointsAmount.TickTo((decimal)clubPoints, new decimal(0), "#,##0", countUpDelay, TickUpLabel.TickOptions.TickUpOnly);
		
		if (!isComponentOfGreaterWindow) {
			StoreWindowManager.Instance.Add(gameObject);
		}
		
	}



}
