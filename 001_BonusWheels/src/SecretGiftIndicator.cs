using System;
using UnityEngine;

// The HUD's gift counter: the levels left until the next secret gift or free perk, whichever comes first.
public class SecretGiftIndicator : MonoBehaviour
{
	public UILabel levelCounterLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
	}

	void OnEnable()
	{
		UpdateLevelCounter();
	}

	void OnLevelUp()
	{
		UpdateLevelCounter();
	}

	public void UpdateLevelCounter()
	{
		int next = Math.Min(Economy.nextSecretCreditBonusLevel, BonusPerk.GetNextBonusPerkLevel());
		levelCounterLabel.text = Math.Max(next - App.Player.level, 0).ToString();
	}
}
