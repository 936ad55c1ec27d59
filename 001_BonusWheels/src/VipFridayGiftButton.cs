/*
 * Shows vipGiftInfoButton only while VipFridayGift.ShowVipFridayButton is true, checked at Start
 * and on each OnDataReady. If no VipFridayGift instance exists, the button is left unchanged.
 */
using UnityEngine;
using Wellezo.Core.Util;

public class VipFridayGiftButton : MonoBehaviour
{
	[SerializeField] private GameObject vipGiftInfoButton;
	
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}
	
	private void Start()
	{
		if (VipFridayGift.Instance != null)
		{
			NGUITools.SetActive(vipGiftInfoButton, VipFridayGift.Instance != null && VipFridayGift.Instance.ShowVipFridayButton);
		}
	}
	
	private void OnDataReady()
	{
		if (VipFridayGift.Instance != null)
		{
			NGUITools.SetActive(vipGiftInfoButton, VipFridayGift.Instance != null && VipFridayGift.Instance.ShowVipFridayButton);
		}
	}
}
