/*
 * Sends win-amount or plain-text updates to one of two LastWinLabel fields chosen by E_LABEL_TYPE.
 * PRIMARY maps to mainWinLabel and SECONDARY to incrementWinLabel. Any other value, such as an
 * out-of-range cast, falls back to the main label. Awake caches the singleton instance.
 */
using UnityEngine;

public class WinValueDisplay : MonoSingleton<WinValueDisplay>
{
	public enum E_LABEL_TYPE
	{
		PRIMARY,
		SECONDARY
	};
	
	[SerializeField] private LastWinLabel mainWinLabel;
	[SerializeField] private LastWinLabel incrementWinLabel;
	
	private void Awake()
	{
		CacheInstance();
	}
	
	public void UpdateWinLabel(E_LABEL_TYPE labelType, decimal val, string prefix = "", string suffix = "")
	{
		LastWinLabel label = GetAppropriateLabel(labelType);
		label.UpdateLastWin(val, prefix, suffix);
	}
	
	public void UpdateWinLabelText(E_LABEL_TYPE labelType, string text, Color color)
	{
		LastWinLabel label = GetAppropriateLabel(labelType);
		label.UpdateLastWinText(text, color);
	}
	
	private LastWinLabel GetAppropriateLabel(E_LABEL_TYPE labelType)
	{
		switch (labelType)
		{
		case E_LABEL_TYPE.PRIMARY:
			return mainWinLabel;
		case E_LABEL_TYPE.SECONDARY:
			return incrementWinLabel;
		default:
			return mainWinLabel;
		}
	}
}
