/*
 * At start, scales this object to the level's reel column background width and height, keeping
 * depth at 1.
 */
using UnityEngine;

/// <summary>
/// Matches gameobject to reel column bg gameobject
/// </summary>
public class ScaleToReelColumnBG : MonoBehaviour
{
	void Start()
	{
		MatchReelColumnBGScale();
	}

	void MatchReelColumnBGScale()
	{
		LevelDefinition currentLevel = LevelManager.CurrentLevel;
		transform.localScale = new Vector3(currentLevel.reelColumnBGWidth, currentLevel.reelColumnBGHeight, 1f);
	}
}
