/*
 * After each purchase notification, opens VipFeedbackPopup with order 128 when total purchases
 * exceed 90 and the player has not yet answered. The answered flag lives in PlayerPrefs under
 * "vip_feedback", where any value of 1 or more counts as true. The debug field only adds warning
 * logs.
 */
using UnityEngine;

public class VipRecognitionFeedback : MonoBehaviour
{
	[SerializeField] private bool debug;

	public static bool HasPromptedFeedback
	{
		get
		{
			return PlayerPrefs.GetInt("vip_feedback", 0) >= 1;
		}

		set
		{
			int flag = value ? 1 : 0;
			PlayerPrefs.SetInt("vip_feedback", flag);
		}
	}

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}

	private void OnDataReady()
	{
		if (debug)
		{
			Debug.LogWarning("DATA READY");
		}
		Initialize();
	}

	private bool isInitialized = false;
	private void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		
		if (debug)
		{
			Debug.LogWarning("SET PURCHASE CALLBACK");
		}
		
		isInitialized = true;
	}
	
	private void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchase = null;
		if (null != n && n.data.Contains("purchase")) // the dictionary isn't null and contains the key...        
		{
			purchase = (PurchaseModel)n.data["purchase"];
		}
		
		if (debug)
		{
			Debug.LogWarning("CHEEEEEECK");
		}
		DoCheckFeedback();
	}
	
	private void DoCheckFeedback()
	{
		// Uses the same threshold above 90 as ConsolationAward's PlayerIsWhale. Because the popup
		// sets the flag on either answer, it is offered until the first answer.
		if (App.Player.TotalPurchase > 90.0f && !HasPromptedFeedback)
		{
			// show the feedback prompt
			ConnectionlessPopupManager.EnableWindow<VipFeedbackPopup>(128, true);
		}
	}
}
