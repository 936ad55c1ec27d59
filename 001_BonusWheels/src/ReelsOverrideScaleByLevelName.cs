/*
 * Gives a reel scale factor for each level, with the values set in the Inspector.
 */
using UnityEngine;

public class ReelsOverrideScaleByLevelName : MonoBehaviour 
{
	[System.Serializable]
	public class ReelsScaleOverrideDef
	{
		public string levelName = string.Empty;
		public float scaleBy = 1.0f;
	}

	public ReelsScaleOverrideDef[] reelsScaleOverride;

	public float GetScaleOverride()
	{
		foreach(ReelsScaleOverrideDef def in reelsScaleOverride)
		{
			// Names match case-insensitively; the first match wins, and no match gives 1.
			if (def.levelName.ToLower() == LevelManager.currentLevelName.ToLower())
				return def.scaleBy;
		}

		return 1.0f;
	}
}
