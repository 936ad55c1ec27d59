using UnityEngine;

// The whole-screen payout effect when every fruit matches; it closes itself after showTime.
public class TheFruitAllPayoutEffect : MonoBehaviour
{
	public float showTime = 2f;

	void OnEnable()
	{
		Invoke("Close", showTime);
	}

	void Close()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
