using UnityEngine;

public class BigWinEffect2 : WinEffectMegaInstantiator
{
	#region Overrides
	protected override void PlaySoundOnEnable()
	{
		this.CancelInvoke("PlaySound1Delayed");
		this.CancelInvoke("PlaySound2Delayed");
		this.Invoke ("PlaySound1Delayed", 0.40f);
		this.Invoke ("PlaySound2Delayed", 4.20f);
	}
	#endregion

	#region Helpers
	private void PlaySound1Delayed()
	{
		// the below delayed sounds are due to the octopus taking a bit before everything is revealed.
		// This is roughly timed to the bubbles
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.wins.bigWinSmallSound, "UI");
	}
	
	private void PlaySound2Delayed()
	{
		// and this comes with the splash power
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.cashBack, "UI", false);
	}
	#endregion
}
