/*
 * At start, scales this object to the reel grid: column width times reel count by symbol spacing
 * times row count.
 */
using UnityEngine;

public class ScaleWidthToMatchReelGridWidth : MonoBehaviour
{
	void Start()
	{
		// For example, column width 100 with 5 reels gives an x scale of 500.
		float widthOfColumns = LevelManager.CurrentLevel.gridColumnWidth * SlotsEngine.Instance.machine.numberOfReels;
		float widthOfRows = LevelManager.CurrentLevel.symbolSpacing * SlotsEngine.Instance.machine.numberOfRows;
		
		transform.localScale = new Vector3(widthOfColumns, widthOfRows, 1f);
	}
}
