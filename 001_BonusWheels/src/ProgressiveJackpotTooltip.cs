using UnityEngine;

// A tooltip with the machine's progressive jackpot as it grows; it hides itself after showSeconds or when tapped.
public class ProgressiveJackpotTooltip : MonoBehaviour
{
	public UILabel jackpotLabel;
	public float showSeconds = 3f;

	void OnEnable()
	{
		Invoke("Hide", showSeconds);
	}

	void Update()
	{
		jackpotLabel.text = Game.currentJackpot != null ? Game.currentJackpot.TotalText : string.Empty;
	}

	void OnClick()
	{
		Hide();
	}

	void Hide()
	{
		CancelInvoke();
		NGUITools.SetActive(gameObject, false);
	}
}
