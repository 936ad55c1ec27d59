/*
 * Counts bonus collections toward a mega bonus on a row of check-off items. CurrentBonusLevel,
 * saved in PlayerPrefs, is how many items are checked. Each collection checks the next item, and
 * going one past the last wraps to zero and unchecks them all. The label shows either the
 * remaining count or the mega-ready text.
 */
using UnityEngine;

/// <summary>
/// Tracks the bonus collections on a row of check-off items leading up to the Mega Bonus.
/// </summary>
public class BonusCollectProgress : MonoSingleton<BonusCollectProgress>
{
    public BonusCollectCheckOffItem[] checkItems;
    public Color[] checkItemColors;

    public UILabel bonusCreditsLabel;

    private string bonusCreditsTextMega = "Mega Bonus Ready!";
    private string bonusCreditsTextNormal = "{0} more until Mega-Bonus!";

    public static int CurrentBonusLevel = 0;

    void Awake()
    {
		// The modulo keeps a saved value within 0 to checkItems.Length: with five items a stored 7
		// loads as 1.
		CurrentBonusLevel = PlayerPrefs.GetInt("BonusCollect_CurrentBonusLevel") % (checkItems.Length + 1);
    }

    void OnEnable()
    {
        RefreshCheckboxes();
    }

    void Update()
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.B))
        {
            CollectAndCheckOff();
        }
    }

    private void ReadyNextItem()
    {
        print("readying next bonus item " + CurrentBonusLevel);

        if (CurrentBonusLevel < checkItems.Length)
        {
            checkItems[CurrentBonusLevel].SetReady(true);
        }
        else if (CurrentBonusLevel == checkItems.Length)
        {
            checkItems[CurrentBonusLevel].SetReady(true);
            bonusCreditsLabel.text = bonusCreditsTextMega;
        }
        else
        {
            CurrentBonusLevel = 0;
        }
    }

	/// <summary>
	/// With five items, levels 1 to 5 check items 0 to 4, and the sixth call resets to 0 and
	/// redraws every box unchecked. The level is saved on each call.
	/// </summary>
	public void CollectAndCheckOff()
	{
        CurrentBonusLevel = CurrentBonusLevel + 1;

		if (CurrentBonusLevel <= checkItems.Length)
		{
            checkItems[CurrentBonusLevel - 1].SetChecked();
            UpdateText();
        }
		else
		{
            CurrentBonusLevel = 0;
            UpdateText();

            RefreshCheckboxes();
        }

        PlayerPrefs.SetInt("BonusCollect_CurrentBonusLevel", CurrentBonusLevel);
    }

    private void RefreshCheckboxes()
    {
        // checkItemColors needs an entry for each item. The first CurrentBonusLevel items are
        // checked, which also replays their particles.
        for (int i = 0; i < checkItems.Length; i++)
        {
            checkItems[i].SetColor(checkItemColors[i]);

            if (CurrentBonusLevel > i)
            {
                checkItems[i].SetChecked();
            }
            else
            {
                checkItems[i].SetUnchecked();
            }
        }

        UpdateText();
    }

    private void UpdateText()
    {
        if (bonusCreditsLabel != null)
        {
            if (CurrentBonusLevel == checkItems.Length)
            {
                bonusCreditsLabel.text = bonusCreditsTextMega;
            }
            else
            {
                // Example: five items at level 2 shows 3 more.
                bonusCreditsLabel.text = string.Format(bonusCreditsTextNormal, checkItems.Length - CurrentBonusLevel);
            }
        }
    }
}
