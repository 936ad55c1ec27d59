using UnityEngine;

// The bonus wheel's tally close: a tap, once the wheel stands still, closes the wheel and hands its winnings to the
// bonus collect window.
public class BonusWheelTallyCloseAnimation : MonoBehaviour
{
	void OnClick()
	{
		BonusWheelWindow window = GetComponentInParent<BonusWheelWindow>();
		if (!window.IsSpinning)
		{
			window.ShowBonusCompleteWindow();
		}
	}
}
