/*
 * Plays the medium big-win sound on the UI channel when enabled.
 */
using UnityEngine;

public class BigWinEffect4 : WinEffectMegaInstantiator
{
	#region Overrides
	protected override void PlaySoundOnEnable()
	{
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.wins.bigWinMediumSound, "UI");
	}
	#endregion
}
