using UnityEngine;

// The network bonus: credits for a player who opened the game from a sister game's more-games link, once per source.
public class MoreGamesBonusManager
{
	private const string REFERAL_MARKER = "networkbonus";
	private const string GIVEN_KEY = "network_bonus_given_";

	public static readonly MoreGamesBonusManager Instance = new MoreGamesBonusManager();

	public void ShowNetworkBonus()
	{
		string referal = DeeplinkPlugin.GetMoreGamesReferal();
		if (string.IsNullOrEmpty(referal) || !referal.Contains(REFERAL_MARKER))
		{
			return;
		}
		string key = GIVEN_KEY + referal.Substring(referal.IndexOf(REFERAL_MARKER) + REFERAL_MARKER.Length);
		if (PlayerPrefs.HasKey(key))
		{
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		ConnectionlessPopupSingleton<CreditsGainedFrictionless>.Instance.Show(Localization.Localize("network_bonus", "NETWORK BONUS"), Economy.periodicCreditBonus, OtherWindowsManager.WindowAttributes.DefaultPriorityIndex);
	}
}
