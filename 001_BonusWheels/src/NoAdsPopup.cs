using UnityEngine;

// The window that offers a non-buyer the no-ads upgrade; AdsNonBuyerScore opens it once.
public class NoAdsPopup : MonoBehaviour
{
}
