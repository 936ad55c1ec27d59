/*
 * Fills the big-win collection popup for BigWinCollectionsManager.lastMachineName, which is set
 * just before the window is enabled. The embedded display is rebuilt first. The hint then names
 * stars or diamonds to match whichever group that rebuild made active. Finally the best win and
 * the machine name are filled in.
 */
using UnityEngine;

public class BigWinCollectionInfoWindow : ConnectionlessPopupSingleton<BigWinCollectionInfoWindow>
{
	public BigWinCollectionDisplay collectionDisplay;
	public UILabel bestBigWinLabel;
	public UILabel machineNameLabel;
	public UILabel howToGetStuffLabel;
	public UILabel biggestBigWin;

	void OnEnable()
	{
		collectionDisplay.setupUI();

		if (collectionDisplay.diamondHolderGroup.activeInHierarchy)
		{
			howToGetStuffLabel.text = string.Format(Localization.Localize("WinCollection_info", "Get wins above the\n threshold to earn the {0}.", false), Localization.Localize("diamonds_lower", "diamonds", false));
		}
		else
		{
			howToGetStuffLabel.text = string.Format(Localization.Localize("WinCollection_info", "Get wins above the\n threshold to earn the {0}.", false), Localization.Localize("stars_lower", "stars", false));
		}

		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(BigWinCollectionsManager.lastMachineName))
		{
			// The "#,##0" format groups thousands and drops decimals, so 12345.6 shows as 12,346.
			bestBigWinLabel.text = BigWinCollectionsManager.machineNameToCollectedNumber[BigWinCollectionsManager.lastMachineName].ToString("#,##0");
		}
		else
		{
			bestBigWinLabel.text = Localization.Localize("bigWinCollection_noBigWin", "No Collection Wins! Get Spinning!", false);
		}

		machineNameLabel.text = BigWinCollectionsManager.getPrettyNameForMachine(BigWinCollectionsManager.lastMachineName);
		biggestBigWin.text = Localization.Localize("biggest_win", "BIGGEST WIN", false).Replace("\n", " ");
	}
}
