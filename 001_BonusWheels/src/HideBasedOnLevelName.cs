/*
 * At Start, hides the object if the current level's name matches an entry in levelNames, or, with
 * invertNormalLogic set, if none matches.
 */
using UnityEngine;

public class HideBasedOnLevelName : MonoBehaviour
{
	public string[] levelNames;

	[Tooltip("If this is checked objects will show instead of hide (if the level matches one of the levelNames above), all else will be hidden")]
	public bool invertNormalLogic = false;

	void Start()
	{
		if (!invertNormalLogic)
		{
			if (HideIfSatisfied())
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
		else
		{
			if (!HideIfSatisfied())
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
	
	bool HideIfSatisfied()
	{		
		// Matching is exact and case-sensitive, and an empty array matches nothing, so the
		// inverted logic then always hides.
		for (int i = 0; i < levelNames.Length; i++)
		{
			if (LevelManager.CurrentLevel.levelName == levelNames[i])
			{
				return true;
			}
		}
		
		return false;
	}
}
