/*
 * Shows the current level's collection progress as up to three stars and three diamonds in the
 * game side bar. It rebuilds on enable and whenever the static refresh action fires after a saved
 * win. Clicking the background opens the info window for that level.
 */
using UnityEngine;

public class BigWinCollectionInGameSideBar : MonoBehaviour
{
	public GameObject[] stars;
	public GameObject[] diamonds;
	public GameObject diamondExtenderArea;
	public TweenScale bgBoxScaleTween;
	public GameObject bgBoxButton;

	/// <summary>
	/// stars and diamonds may hold at most three entries each, because setupUI indexes these arrays
	/// up to those lengths.
	/// </summary>
	private bool[] starsValues = new bool[3]; // 3 stars in the prefab, even if there are more used in game
	private bool[] daimoValues = new bool[3]; // 3 diamonds in the prefab, but we may use between 5-8 more in theory
	private bool activeExtendedArea = true;

	public static System.Action refresh = delegate { };

	private void Awake()
	{
		refresh += onRefresh;
		UIEventListener.Get(bgBoxButton).onClick += onClickBar;
	}

	private void OnDestroy()
	{
		refresh -= onRefresh;
	}

	private void onRefresh()
	{
		setupUI();
	}

	void OnEnable()
	{
		setupUI();
	}

	private void setupUI()
	{
		for (int i = 0; i < starsValues.Length; i++)
		{
			starsValues[i] = false;
		}

		for (int i = 0; i < daimoValues.Length; i++)
		{
			daimoValues[i] = false;
		}

		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(LevelManager.CurrentLevel.levelName))
		{
			int closestLevel = BigWinCollectionsManager.getClosestLevelFromAmount(
				LevelManager.CurrentLevel.levelName,
				BigWinCollectionsManager.machineNameToCollectedNumber[LevelManager.CurrentLevel.levelName]);

			// Level -1 shows no stars, level 0 shows one, and level 1 shows two.
			int starsToShow = Mathf.Min(stars.Length, closestLevel + 1);
			for (int i = 0; i < starsToShow; i++)
			{
				starsValues[i] = true;
			}

			// Diamonds begin after level 2: level 4 lights two, and any level below 3 gives zero
			// or less, so none are lit.
			int daimoToShow = (closestLevel - 2);
			for (int i = 0; i < daimoToShow; i++)
			{
				daimoValues[i] = true;
			}
		}

		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(starsValues[i]);
		}

		for (int i = 0; i < diamonds.Length; i++)
		{
			diamonds[i].SetActive(daimoValues[i]);
		}

		if (bgBoxScaleTween != null)
		{
			bgBoxScaleTween.enabled = activeExtendedArea;
		}

		diamondExtenderArea.SetActive(activeExtendedArea);
	}

	private void onClickBar(GameObject Sender)
	{
		BigWinCollectionsManager.showCollectionInfo(LevelManager.CurrentLevel.levelName);
	}
}
