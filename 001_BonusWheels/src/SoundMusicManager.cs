/*
 * Picks the background music for the current scene. It runs one frame after Start, again when the
 * current scene is detected, and when sound is turned back on. Menu scenes play the main-menu
 * connection, game scenes play the level's own music (registering it with SoundManager if needed),
 * and anything else stops the music. Every change uses a cross-fade duration of 0.
 */
using UnityEngine;
using System;
using System.Collections;

public class SoundMusicManager : MonoBehaviour {

	public string mainMenuSoundConnection = "MainMenu";

	/// <summary>
	/// Observers are added in Awake so notifications sent before Start are not missed.
	/// </summary>
	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnCurrentSceneDetected");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSoundTurnOn");
	}

	void Start() {
		StartCoroutine(LateStart());
	}

	void OnSoundTurnOn(Notification n) {
		// Reacts only when the notification carries a "state" entry that converts to true. Turning
		// sound off does nothing here.
		if (n != null && n.data.ContainsKey("state") && Convert.ToBoolean(n.data["state"])) {
			PlayMusicAtLevelStart();
		}
	}

	void OnCurrentSceneDetected(Notification n) {
		PlayMusicAtLevelStart();
	}

	/// <summary>
	/// Waits until the end of the first frame before picking music.
	/// </summary>
	IEnumerator LateStart() {
		yield return new WaitForEndOfFrame(); // wait 1 frame
		PlayMusicAtLevelStart();
	}

	/// <summary>
	/// The start and clubs scenes count as the main menu.
	/// </summary>
	void PlayMusicAtLevelStart() {
		if (GameLevelLoadLogic.GetCurrentLoadedScene() == Game.GameScenes.start || GameLevelLoadLogic.GetCurrentLoadedScene() == Game.GameScenes.clubs) { // special case to play Main Menu music
			// With an empty connection name, the menu case falls through to the game-scene check
			// below and ends up stopping the music.
			if (string.IsNullOrEmpty(mainMenuSoundConnection) == false) {
				SoundManager.StopMusic();
				SoundManager.SetCrossDuration(0);
				SoundManager.PlayConnection(mainMenuSoundConnection, false, 0);
				return;
			}
		}
		
		if (Game.currentScene == Game.GameScenes.game && LevelManager.CurrentLevel.soundSet.backgroundMusic != null) {
			// check to make sure this playlist is in the Sound Manager
			if (SoundManager.SoundConnectionsContainsThisLevel(LevelManager.CurrentLevel.levelName) == -1) {
				// Registers a connection named after the level, holding only its background clip,
				// so PlayConnection below has something to play.
				SoundConnection soundCon = new SoundConnection(LevelManager.CurrentLevel.levelName, new AudioClip[] { LevelManager.CurrentLevel.soundSet.backgroundMusic });
				SoundManager.ReplaceSoundConnection(soundCon);
			}
			
			SoundManager.SetCrossDuration(0);
			SoundManager.PlayConnection(LevelManager.CurrentLevel.levelName, false, 0);
		} else {
			// Scenes that are neither menus nor a game level with music end up silent.
			SoundManager.SetCrossDuration(0);
			SoundManager.StopMusic();
		}
    }
}
