using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

// The vault's prize, kept in PlayerPrefs: it grows by a share of each bet spun and of each purchase's credits
// ("IncreaseVaultPrize"), and the vault button shows its exclamation mark while there is a prize.
public class TheVaultController : MonoSingletonSelfGenerating<TheVaultController>
{
	private const string PRIZE_KEY = "vault_prize";
	private const decimal SPIN_SHARE = 0.01m;
	private const decimal PURCHASE_SHARE = 0.1m;

	public decimal Prize
	{
		get { return decimal.Parse(PlayerPrefs.GetString(PRIZE_KEY, "0"), CultureInfo.InvariantCulture); }
		private set { PlayerPrefs.SetString(PRIZE_KEY, value.ToString(CultureInfo.InvariantCulture)); }
	}

	void Awake()
	{
		CacheInstance();
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "IncreaseVaultPrize");
	}

	private void IncreaseVaultPrize(Notification n)
	{
		Hashtable data = n.data;
		decimal amount = Convert.ToDecimal(data["amount"]);
		Prize += Math.Round(amount * ((bool)data["isSpin"] ? SPIN_SHARE : PURCHASE_SHARE));
	}

	public bool ShouldShowVaultExclamationIcon()
	{
		return Prize > 0;
	}
}
