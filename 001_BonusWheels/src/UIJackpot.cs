using UnityEngine;

// Shows a progressive jackpot's growing total: the high roller jackpot once one is set for a high roller display,
// else the machine's current jackpot.
public class UIJackpot : MonoBehaviour
{
	private static ProgressiveJackpot highRollerJackpot;

	public UILabel jackpotLabel;
	public ProgressiveJackpot jackPot;
	public bool isHighRollerJackpot;

	public static void initHighRollerJackpot(ProgressiveJackpot jackpot)
	{
		highRollerJackpot = jackpot;
		foreach (UIJackpot display in FindObjectsOfType<UIJackpot>())
		{
			if (display.isHighRollerJackpot)
			{
				display.jackPot = jackpot;
				display.Init();
			}
		}
	}

	public void Init()
	{
		if (isHighRollerJackpot && highRollerJackpot != null)
		{
			jackPot = highRollerJackpot;
		}
		UpdateLabel();
	}

	public void Show(bool show)
	{
		NGUITools.SetActive(jackpotLabel.gameObject, show);
	}

	private void OnEnable()
	{
		Init();
	}

	private void Update()
	{
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		ProgressiveJackpot shown = jackPot ?? Game.currentJackpot;
		jackpotLabel.text = shown != null ? shown.TotalText : string.Empty;
	}
}
