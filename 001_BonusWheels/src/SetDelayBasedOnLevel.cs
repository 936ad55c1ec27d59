/*
 * In Awake, restarts this object's tween with a long delay when no earlier level has been played,
 * or a short delay otherwise.
 */
using UnityEngine;

public class SetDelayBasedOnLevel : MonoBehaviour 
{
	public float delayFirstTime = 4f;
	public float delayAfterLevelTime = 0.1f;
	
	void Awake()
	{
		UITweener illusionMask = gameObject.GetComponent<UITweener>();
		if (LevelManager.previousLevelPlayed == string.Empty) 
		{
			illusionMask.delay = delayFirstTime;
		} 
		else 
		{			
			illusionMask.delay = delayAfterLevelTime;
		}
		illusionMask.Reset();
		illusionMask.Play(true);
	}
}
