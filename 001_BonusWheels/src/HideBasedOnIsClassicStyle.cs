/*
 * At Start, hides the object when the current level is classic style, or, with invertNormalLogic
 * set, when it is not; the object is never activated here.
 */
using UnityEngine;

public class HideBasedOnIsClassicStyle : MonoBehaviour
{
	[Tooltip("If this is checked, objects will show instead of hide.  (In this case, if the level definition has 'isClassicStyle' chosen, the object will show.)")]
	[SerializeField]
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
		if (LevelManager.CurrentLevel.IsClassicStyle)
		{
			return true;
		}
		
		return false;
	}
}
