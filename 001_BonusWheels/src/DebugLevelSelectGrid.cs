/*
 * Builds the level picker. On Start it adds one button per LevelManager level to the attached
 * UIGrid, then repositions the grid once all buttons are in place. LevelSelected is reached
 * through the buttons' SendMessageUpwards, and it shows the chosen level name and a full-screen
 * fade panel when those are assigned.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

//each level loaded will display the buttons to load a new level.
//be sure to uncheck the Initial level
[RequireComponent (typeof (UIGrid))]
public class DebugLevelSelectGrid : MonoBehaviour 
{
	UIGrid grid;
	public DebugLevelSelectButton buttonPrefab;
	
	public UIPanel fullFadeScreenPanel;
	public UILabel debugNextLevelLabel;
	
	public List<string> levelsAdded = new List<string>();
	
	void Start ()
	{
		grid = GetComponent<UIGrid>();
		for(int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{				
			AddLevel( LevelManager.Instance.levels[i] );
		}
		grid.Reposition();
	}
	
	private void AddLevel( LevelDefinition lvl, bool unavailable = false )
	{
		GameObject go = NGUITools.AddChild( grid.gameObject, buttonPrefab.gameObject );
		// The running count gives each button a distinct zero-padded suffix; for example, the
		// eleventh button ends in 010.
		go.name = go.name + levelsAdded.Count.ToString("000");
		DebugLevelSelectButton button = go.GetComponent<DebugLevelSelectButton>();
		button.Setup( lvl );
		
		// These run after Setup, so the black colour and the lock override whatever Setup chose.
		if ( unavailable )
		{
			NGUITools.SetActive( button.lockSprite.gameObject, true );
			button.buttonSprite.color = Color.black;
		}
		
		levelsAdded.Add( lvl.name );
	}
	
	public void LevelSelected()
	{
		if ( debugNextLevelLabel )
		{
			debugNextLevelLabel.text = DebugLevelSelectButton.nextLevelToLoad;
		}
		if ( fullFadeScreenPanel )
		{
			NGUITools.SetActive( fullFadeScreenPanel.gameObject, true );
		}
	}
	
	public void AddUnavailableLevels()
	{
	}
	
	/// <summary>
	/// Returns the list of machines prefabbed in this project
	/// </summary>
	/// <returns>The list of prefabbed machines</returns>
	public static List<LevelDefinition> GetListOfMachines ()
	{
		// Returns a new list copied from the levels array.
		return LevelManager.Instance.levels.ToList ();
	}
	
	public static List<LevelDefinition> GetAssetsOfType( string path, string fileExtension )
	{
		List<LevelDefinition> levelNames = new List<LevelDefinition>();
		
		return levelNames;
	}
}
