/*
 * Holds the game's sound clips in serialized groups and provides helpers that play them through
 * SoundManager. Awake instantiates the sound manager and subscribes to scene notifications. Start
 * saves copies of the default clips that a level can override. Entering the game scene applies the
 * current level's overrides, and leaving it restores the saved defaults. SoundSequence and the
 * grenade index step through clip arrays and need their reset calls between uses.
 */
using UnityEngine;
using System;

public class SlotsSounds : MonoSingleton<SlotsSounds>
{
	[Tooltip("Debug sound events and sounds not found")]
	public bool debug;

	public SoundEffectsRewards rewards;
	public SoundEffectsWins wins;
	public SoundEffectsReels reels;
	public SoundManager soundManagerPrefab;
	public GameObject soundManagerPrefabObject;
	public SoundEffectsUIControls controls;
	public SoundEffectsUIGeneral general;
	public Music music;

	// Keeping track of grenade sound indexes
	private int grenadeSoundIndex = -1;

	[Serializable] public class SoundEffectsRewards
	{
		public AudioClip getCoupon;
		public AudioClip getKey;
		public AudioClip getStar;
		public AudioClip getWild;
		/// <summary>
		/// Not serialized; Start copies the inspector clip here so ResetMachineSpecificSounds can
		/// restore it after a level override.
		/// </summary>
		[NonSerialized] public AudioClip getWildOriginal;
		public AudioClip freeSpinsStartSound;
		public AudioClip stairwayStartSound;
		public AudioClip levelUp;
		public AudioClip levelUpVIP;
		public AudioClip powerupChargeSpin, powerupChargeEarned;
		public AudioClip multiplierChange;
		public AudioClip cashBack;
	}

	[Serializable] public class SoundEffectsWins
	{
		public AudioClip[] tinyWinSound;
		public AudioClip[] smallWinSound;
		public AudioClip[] midWinSound;
		public AudioClip[] bigWinSound;
		public AudioClip bigWinCountUp;
		public AudioClip doubleUpWinSound;
		public AudioClip[] bigWinSmallSound;
		public AudioClip[] bigWinMediumSound;
		public AudioClip flashingWinSound;
		public AudioClip collectWinSound;
	}

	[Serializable] public class SoundEffectsReels
	{
		public SoundSequence stop, scatterStop, stairwayStop, tumbleStop;
		public AudioClip nudge;
		public AudioClip stackStreak;
		public AudioClip expandingWild;
		[NonSerialized] public AudioClip expandingWildOriginal;
		public AudioClip powerSpinBackgroundLoop;
		public AudioClip spinLongerAnticipation;
		[SerializeField]
		private AudioClip spinLongerAnticipationLoop;
		public AudioClip[] grendeSymbolSounds;
		private AudioSource spinLongerLoop;
		public AudioClip meltyReelSpecialSymbolSound;

		public void PlaySpinLongerLoop()
		{
			// With a loop clip assigned, any running loop is stopped and replaced, so only one
			// plays; without one, the one-shot anticipation clip plays instead.
			if (spinLongerAnticipationLoop)
			{
				if (spinLongerLoop)
				{
					spinLongerLoop.Stop();
					spinLongerLoop = null;
				}
				spinLongerLoop = SoundManager.PlaySFX(spinLongerAnticipationLoop);
			}
			else if (spinLongerAnticipation)
			{
				SoundManager.PlaySFX(spinLongerAnticipation);
			}
		}

		public void StopSpinLongerLoop()
		{
			// Acts only while a loop is running, and then plays the one-shot anticipation clip
			// after stopping the loop.
			if (spinLongerLoop != null)
			{
				SoundManager.StopSFXObject(spinLongerLoop);
				spinLongerLoop = null;
				SoundManager.PlaySFX(spinLongerAnticipation);
			}
		}
	}

	[Serializable] public class SoundEffectsUIControls
	{
		public AudioClip autoSpinStart;
		public AudioClip autoSpinStop;
		public AudioClip betRaised;
		public AudioClip betLowered;
		public AudioClip betLockedWarm;
		[NonSerialized] public AudioClip betLockedWarmOriginal;
		public AudioClip betLockedFire;
		[NonSerialized] public AudioClip betLockedFireOriginal;
		public AudioClip betUnlocked;
		[NonSerialized] public AudioClip betUnlockedOriginal;
	}

	[Serializable] public class SoundEffectsUIGeneral
	{
		public AudioClip popupOpen;
		public AudioClip popupClose;
		public AudioClip buttonClick;
		public AudioClip buttonBackClick;
	}

	[Serializable] public class Music
	{
		public SoundMusic[] tracks;
		public Music()
		{	
		}

		public void Stop()
		{
			SoundManager.StopMusic();
		}

		public bool PlayByName(string name)
		{
			bool success = false;
			// Matches names without regard to case and plays the first match; returns false when
			// nothing matches.
			foreach (SoundMusic t in tracks)
			{
				if (t.name.ToLower() == name.ToLower())
				{
					Debug.LogError(t.name.ToLower() + " vs " + name.ToLower());
					success = true;
					t.Play();
					break;
				}
			}
			
			if (!success)
			{
				if (MonoSingleton<SlotsSounds>.Instance.debug)
				{
					Debug.LogError("SlotsSounds: Did not find music track '" + name + "'");
				}
				return false;
			}
			return true;
		}
	}

	[Serializable]
	public class SoundSequence
	{
		public AudioClip[] sounds;
		public bool random;
		
		private int currentIndex = -1;
		
		public void PlayNext(string cappedID = "UI", int reelNumber = -1)
		{
			// With no clips nothing plays and the index stays where it is.
			if (sounds.Length > 0)
			{
				if (random)
				{
					currentIndex = UnityEngine.Random.Range(0, sounds.Length);
				}
				else
				{
					// Sequential mode advances and then holds on the last clip; with 3 clips,
					// calls play 0, 1, 2, 2 until Reset.
					currentIndex = Mathf.Min(currentIndex + 1, sounds.Length - 1);
				}
			
				// calculate stereo panning
				float stereoPan =  reelNumber > -1 ? GetStereoPanFromReelNumber(reelNumber) : 0f;
				
				float pitch = stereoPan;
				
				SoundManager.PlayCappedSFX(sounds[currentIndex], cappedID, float.MaxValue, float.MaxValue, Vector3.zero, pitch);
			}
		}
		
		public void Reset()
		{
			currentIndex = -1;
		}
		
		private float GetStereoPanFromReelNumber(int reelNumber)
		{
			// This is the last reel index, so a 5-reel machine gives 4.
			int numberOfReels = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - 1;
			
			// Maps reels linearly onto -1 to 1 and clamps higher numbers to the last reel; with 5
			// reels, reel 0 gives -1, reel 2 gives 0 and reel 4 gives 1.
			float ratio = ((float)Mathf.Min((float)reelNumber, (float)numberOfReels) / (float)numberOfReels) * 2.0f - 1.0f;
			
			return ratio;
		}
	}

	
	[Serializable] public class SoundMusic
	{
		public string name;
		public AudioClip music;
		public float volume = 1.0f;
		public SoundMusic()
		{
			
		}
		public void Play()
		{
			if (MonoSingleton<SlotsSounds>.Instance.debug)
			{
				Debug.Log("playing " + music.name);
			}
			SoundManager.SetVolume(volume);
			SoundManager.Play(music, true);
		}
	}

	
	void OnCurrentSceneDetected(Notification n)
	{
		// Inside the game scene the level overrides are applied; elsewhere the defaults are
		// restored. All sound effects stop in both cases.
		if(Game.currentScene == Game.GameScenes.game)
		{
			LoadMachineSpecificSounds();
		}
		else
		{
			ResetMachineSpecificSounds();
		}
		SoundManager.StopSFX();
	}

	void Awake()
	{
		CacheInstance();

		if (soundManagerPrefab) 
		{
			GameObject soundManager = null;
			// The GameObject prefab takes priority over the SoundManager component prefab.
			if (soundManagerPrefabObject != null)
			{
				soundManager = (GameObject)Instantiate(soundManagerPrefabObject);
			}
			else
			{
				soundManager = (Instantiate(soundManagerPrefab) as SoundManager).gameObject;
			}
			if (!soundManager) 
			{
				Debug.LogError("Counld not instantiate sound manager");
			}
			// Scene notifications are subscribed only when a sound manager prefab exists.
			NotificationCenter.DefaultCenter.AddObserver(this, "OnCurrentSceneDetected");
		}
		else 
		{
			Debug.LogError("soundManagerPrefab not set in SlotSounds");
		}
	}

	void Start()
	{
		// The defaults must be saved before any override loads, because these copies are what the
		// reset restores.
		InitOriginalSounds();
		// Kept across scene loads, so its clip state and notification subscription persist between
		// scenes.
		DontDestroyOnLoad(gameObject);
		if(Game.currentScene == Game.GameScenes.game)
		{
			LoadMachineSpecificSounds();
		}
	}

	private void InitOriginalSounds()
	{
		rewards.getWildOriginal = rewards.getWild;
		controls.betLockedWarmOriginal = controls.betLockedWarm;
		controls.betLockedFireOriginal = controls.betLockedFire;
		controls.betUnlockedOriginal = controls.betUnlocked;
		reels.expandingWildOriginal = reels.expandingWild;
	}

	private void ResetMachineSpecificSounds()
	{
		rewards.getWild = rewards.getWildOriginal;
		controls.betLockedWarm = controls.betLockedWarmOriginal;
		controls.betLockedFire = controls.betLockedFireOriginal;
		controls.betUnlocked = controls.betUnlockedOriginal;
		reels.expandingWild = reels.expandingWildOriginal;
	}

	private void LoadMachineSpecificSounds()
	{
		// Levels without a sound set keep the current clips.
		if(LevelManager.CurrentLevel.soundSet == null)
		{
			return;
		}

		// Each override applies only when it is set; clips without one keep their current value.
		if(LevelManager.CurrentLevel.soundSet.wildSoundOverride != null)
		{
			rewards.getWild = LevelManager.CurrentLevel.soundSet.wildSoundOverride;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betLockedWarm != null)
		{
			controls.betLockedWarm = LevelManager.CurrentLevel.soundSet.betLockedWarm;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betLockedFire != null)
		{
			controls.betLockedFire = LevelManager.CurrentLevel.soundSet.betLockedFire;
		}
		
		if(LevelManager.CurrentLevel.soundSet.betUnlocked != null)
		{
			controls.betUnlocked = LevelManager.CurrentLevel.soundSet.betUnlocked;
		}

		if(LevelManager.CurrentLevel.soundSet.expandingWildOverride != null)
		{
			reels.expandingWild = LevelManager.CurrentLevel.soundSet.expandingWildOverride;
		}

		if(LevelManager.CurrentLevel.soundSet.backgroundMusic != null)
		{
			// Background music is replaced through a SoundConnection keyed by the level name.
			SoundConnection backgroundSoundConnection = new SoundConnection(LevelManager.CurrentLevel.levelName,
			                                                                new AudioClip[]{ LevelManager.CurrentLevel.soundSet.backgroundMusic });
			SoundManager.ReplaceSoundConnection(backgroundSoundConnection);
		}
	}

	/********************* Helper functions for calling sounds ***************/
	
	public void PlaySound(AudioClip audioClip, string cappedID = "UI", bool randomPitch = false)
	{
		// A random pitch falls between 0.96 and 1.03.
		float pitch = randomPitch ? UnityEngine.Random.Range(0.96f, 1.03f) : 1.0f;
		SoundManager.PlayCappedSFX(audioClip, cappedID, float.MaxValue, pitch, Vector3.zero, 0.0f);
		if (debug)
		{
			Debug.Log("PlaySound " + audioClip);
		}
	}
	
	public void PlaySound(AudioClip[] audioClip, string cappedID = "UI")
	{
		// Picks one clip at random, so the array must not be empty.
		SoundManager.PlayCappedSFX(audioClip[UnityEngine.Random.Range(0, audioClip.Length)], cappedID, float.MaxValue, float.MaxValue, Vector3.zero, 0.0f);
		if (debug)
		{
			Debug.Log("PlaySound " + audioClip);
		}
	}
	
	public void ResetSoundSequences()
	{
		// Returns the stop, stairway and scatter sequences to their first clip; tumbleStop is not
		// reset here.
		reels.stop.Reset();
		reels.stairwayStop.Reset();
		reels.scatterStop.Reset();
	}
	
	public void OnSoundOnOffPressed(bool isChecked)
	{
		// Forwards to the first SoundStateManager found in the scene and does nothing if none
		// exists.
		SoundStateManager manager = (SoundStateManager)FindObjectOfType(typeof(SoundStateManager));
		if (manager != null)
		{
			manager.OnSoundOnOffPressed(isChecked);
		}
	}


	public AudioClip GetGrenadeSound()
	{
		// Advances and then holds on the last clip; with 3 clips, calls return 0, 1, 2, 2 until
		// ResetGrenadeSound.
		grenadeSoundIndex++;
		if(grenadeSoundIndex >= reels.grendeSymbolSounds.Length - 1) //-1 okay since  we start at index zero always
		{
			grenadeSoundIndex = reels.grendeSymbolSounds.Length - 1;
		}

		return reels.grendeSymbolSounds[grenadeSoundIndex];
		
	}

	public void ResetGrenadeSound()
	{
		grenadeSoundIndex = -1;
	}



}
