/*
 * Fills one level-picker button from a LevelDefinition. When the button is tapped, it stores the
 * level in a static field, notifies its parents through LevelSelected and loads the level 0.2
 * seconds later. Setup hides the mini-game for five listed machine types, locks levels not yet
 * released and highlights the current level.
 */
using UnityEngine;

public class DebugLevelSelectButton : MonoBehaviour
{	
	public UILabel levelNameLabel;
	public UISprite buttonSprite;
	public UISprite highlightSprite;
	public UILabel reelsetLabel;
	public UILabel minigameLabel;
	public UISprite minigameBackground;
	public UISprite lockSprite;
	public static string nextLevelToLoad = string.Empty;
	private string levelName = string.Empty;

	public void Setup( LevelDefinition level )
	{
		levelName = level.levelName;
		levelNameLabel.text = level.levelName;
		reelsetLabel.text = ( level.machineType == SlotMachine.MachineType.BlazingFactory ) ? level.factoryMode.ToString() : level.machineType.ToString();
		if (level.machineType != SlotMachine.MachineType.BlazingSevens && level.machineType != SlotMachine.MachineType.FiveStar && level.machineType != SlotMachine.MachineType.Knight && level.machineType != SlotMachine.MachineType.Pyramid && level.machineType != SlotMachine.MachineType.Starburst)
			minigameLabel.text = level.miniGame.ToString();
		else
		{
			minigameLabel.text = string.Empty;
			NGUITools.SetActive(minigameBackground.gameObject, false);
		}
		
		if ( !level.IsAvailableRightNow )
		{
			// Only unavailable levels whose release time is still in the future get the lock; an
			// unavailable level past its release date keeps its normal look.
			if( ( level.releaseDateTime - System.DateTime.Now ).TotalDays > 0 )
			{
				NGUITools.SetActive( lockSprite.gameObject, true );
				minigameLabel.text = level.releaseDate;
				minigameLabel.color = Color.red;
				minigameBackground.color = Color.black;
			}
			

		}
		
		if( LevelManager.CurrentLevel.levelName == levelName )
		{
			NGUITools.SetActive( highlightSprite.gameObject, true );
		}
		
		buttonSprite.color = level.buttons;
	}
	
	void OnClick()
	{
		Invoke("ButtonClicked", 0.2f);
		nextLevelToLoad = levelName;
		
		gameObject.SendMessageUpwards( "LevelSelected" );
	}
	
	void ButtonClicked ()
	{
		if( DebugTweakPanel.Instance != null)
			DebugTweakPanel.Instance.ShowLevelSelector(false);
		else
			ScriptedDebugPanel.Instance.content.levelSelector.gameObject.SetActive(false);
		
		LevelAtlasLoader.loadedFromMenu = true;
		LevelManager.Instance.SetCurrentLevel(levelName, true);
		string nextLevelName = Application.loadedLevelName;
		// From the main menu or the generic scene, the game's own scene (GamePathName plus
		// "_Game") is loaded; otherwise the current scene reloads with the new level set.
		if ( (int)Game.currentScene == (int)MainScene.mainMenu || nextLevelName == "Generic_Game")
			nextLevelName = SlotsApp.GamePathName + "_Game";
		SLCWrapper.LoadLevel( nextLevelName );
		
	}
}
