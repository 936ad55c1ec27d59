/*
 * At start, moves this transform to the level's viewport top-left or bottom-right point; if both
 * flags are set, bottom-right wins because it is applied last.
 */
using UnityEngine;

/// <summary>
/// This will move the widget's transform to the values set in the LevelManager
/// </summary>
public class ReelViewportAdapter : MonoBehaviour 
{
	/// <summary>
	/// Match up to the level manager
	/// </summary>
	public bool topLeft, bottomRight;

	void Start()
	{
		if(topLeft)
			transform.localPosition = LevelManager.CurrentLevel.viewportTopLeft;
		if(bottomRight)
			transform.localPosition = LevelManager.CurrentLevel.viewportBottomRight;
	}
}
