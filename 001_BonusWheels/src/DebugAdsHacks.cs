/*
 * Exposes the ad-forcing switches of AdsWrapper as public methods so that UI buttons can call each
 * one directly.
 */
using UnityEngine;

public class DebugAdsHacks : MonoBehaviour {
	public void ForceAdsToShow ()
	{
		AdsWrapper.ForceAdsToShow();
	}
	
	public void ForceVideoAdsToShow()
	{
		AdsWrapper.ForceVideoAdsToShow();
	}
	
	public void ForceChartboostAdsToShow()
	{
		AdsWrapper.ForceChartboostOnly();
	}
	
	public void ForceApplovinAdsToShow()
	{
		AdsWrapper.ForceApplovinOnly();
	}
}
