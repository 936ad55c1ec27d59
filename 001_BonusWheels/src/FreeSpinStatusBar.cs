using UnityEngine;

// The counters shown while free spins play: spins left, their total win, the payout multiplier, and where won coins fly.
public class FreeSpinStatusBar : MonoBehaviour
{
	public UILabel spinsRemainingLabel;
	public UILabel totalWonLabel;
	public UILabel oddsLabel;
	public GameObject freeSpinCoinDestination;
}
