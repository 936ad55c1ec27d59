/*
 * At start, applies the level's custom background position and scale, but only when the custom x
 * scale is above 1.
 */
using UnityEngine;

public class ScaleBackgroundBasedOnLevelDefinition : MonoBehaviour 
{
	void Start ()
	{
		if(LevelManager.CurrentLevel.customBackgroundScale.x > 1) 
		{
			transform.localPosition = LevelManager.CurrentLevel.customBackgroundPosition;
			transform.localScale = LevelManager.CurrentLevel.customBackgroundScale;
		}
	}
}
