/*
 * Shows the sale window whenever enabled, and hides its own GameObject when sales close or no
 * window manager exists.
 */
using UnityEngine;

public class SalesTrigger : MonoBehaviour
{
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSalesClosed");
	}
	private void OnEnable()
	{
		if (null == SaleWindowManager.Instance)
			OnSalesClosed();
		else
			SaleWindowManager.Instance.ShowWindow();
	}
	private void OnSalesClosed()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
