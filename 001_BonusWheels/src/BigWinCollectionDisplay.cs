/*
 * Shows one machine's big-win collection as a row of stars or, once the top star is reached, a row
 * of diamonds. It reads the best win and thresholds that BigWinCollectionsManager holds for
 * lastMachineName. setupUI hides both groups and every sprite and label, then calls updateUI when
 * the manager is ready. updateUI picks the row, ticks the levels reached and labels the rest with
 * their threshold amounts. OnEnable runs this only until the first update has happened, so later
 * refreshes depend on callers invoking setupUI.
 */
using UnityEngine;

public class BigWinCollectionDisplay : MonoBehaviour
{
	public GameObject starHolderGroup;
	public GameObject diamondHolderGroup;
	public UISprite[] stars;
	public UISprite[] starChecks;
	public UILabel[] starLables;
	public UISprite[] diamonds;
	public UISprite[] diamondChecks;
	public UILabel[] diamondLabels;

	private bool hasSetup;
	private bool hasDoneInitialUpdate;

	void OnEnable()
	{
		// ensure no pop in on initial display
		if (!hasDoneInitialUpdate && !hasSetup)
		{
			setupUI();
			updateUI();
		}
		else if (!hasDoneInitialUpdate && hasSetup)
		{
			updateUI();
		}
	}

	public void setupUI()
	{
		hasSetup = true;
		starHolderGroup.SetActive(false);
		diamondHolderGroup.SetActive(false);

		// The diamond arrays are indexed with the star count, so each must have at least as many
		// entries as stars.
		for (int i = 0; i < stars.Length; i++)
		{
			// can't set them to active because onEnable will fire when we setActive(true)
			// so we just turn them invisible for now, then updateUI will setActive(true)
			stars[i].enabled = false;
			starChecks[i].enabled = false;
			starLables[i].enabled = false;
			diamonds[i].enabled = false;
			diamondChecks[i].enabled = false;
			diamondLabels[i].enabled = false;
		}

		if (!BigWinCollectionsManager.isReady)
		{
			return;
		}

		updateUI();
	}

	public void updateUI()
	{
		hasDoneInitialUpdate = true;

		if (!BigWinCollectionsManager.isReady)
		{
			return;
		}

		// -1 means no level is reached, which leaves every entry unticked and labelled.
		int currentCollectedLevel = -1;
		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(BigWinCollectionsManager.lastMachineName))
		{
			currentCollectedLevel = BigWinCollectionsManager.getClosestLevelFromAmount
			(
				BigWinCollectionsManager.lastMachineName,
				BigWinCollectionsManager.machineNameToCollectedNumber[BigWinCollectionsManager.lastMachineName]
			);
		}

		UILabel[] currentLabels;
		UISprite[] currentChecks;
		UISprite[] currentTypes;

		// Example with three stars: level 2 switches to diamonds and becomes -1, so no diamond is
		// ticked; level 4 becomes 1, which ticks the first two diamonds.
		if (currentCollectedLevel >= stars.Length - 1) // use diamonds for this one since we highest level star achieved
		{
			currentLabels = diamondLabels;
			currentChecks = diamondChecks;
			currentTypes = diamonds;

			if (!diamondHolderGroup.activeInHierarchy)
			{
				starHolderGroup.SetActive(false);
				diamondHolderGroup.SetActive(true);
			}

			currentCollectedLevel -= stars.Length;
		}
		else
		{
			currentLabels = starLables;
			currentChecks = starChecks;
			currentTypes = stars;
			if (!starHolderGroup.activeInHierarchy)
			{
				starHolderGroup.SetActive(true);
				diamondHolderGroup.SetActive(false);
			}
		}

		// Passed to Abbreviate for every threshold label below.
		bool isHir = SlotsApp.game == GlobalGameNames.GameNames.Fortune_Coin_Hir_Mix;

		for (int i = 0; i < currentTypes.Length; i++)
		{
			if (i <= currentCollectedLevel)
			{
				currentLabels[i].enabled = false;
				currentChecks[i].enabled = true;

				// was not enabled so we setActive(false) and setActive(true) to play animations
				if (!currentTypes[i].enabled)
				{
					currentTypes[i].enabled = true;
					currentTypes[i].gameObject.SetActive(false);
					currentTypes[i].gameObject.SetActive(true);
				}
			}
			else
			{
				currentLabels[i].enabled = true;

				if (currentTypes == diamonds)
				{
					// Diamond i stands for level i plus the star count, so with three stars the
					// first diamond shows the threshold at index 3.
					currentLabels[i].text = MetricSystem.Abbreviate(BigWinCollectionsManager.getMachineLevelAmount(BigWinCollectionsManager.lastMachineName, i + stars.Length), 3, isHir, false);
				}
				else
				{
					currentLabels[i].text = MetricSystem.Abbreviate(BigWinCollectionsManager.getMachineLevelAmount(BigWinCollectionsManager.lastMachineName, i), 3, isHir, false);

				}

			}
		}
	}
}
