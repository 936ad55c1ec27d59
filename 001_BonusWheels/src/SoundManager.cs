using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Music and sound effects through the engine's AudioSources on one object kept across scene loads. One music track
// plays at a time, from a clip or from a level's sound connection, fading in over the cross duration; each sound
// effect gets a source of its own, and a capped ID plays one effect at a time, a new one stopping the one before.
public class SoundManager : MonoSingletonSelfGenerating<SoundManager>
{
	private readonly List<SoundConnection> soundConnections = new List<SoundConnection>();
	private readonly List<AudioSource> effects = new List<AudioSource>();
	private readonly HashSet<AudioSource> delayed = new HashSet<AudioSource>();
	private readonly Dictionary<AudioSource, Action> effectEnds = new Dictionary<AudioSource, Action>();
	private readonly Dictionary<string, AudioSource> capped = new Dictionary<string, AudioSource>();
	private AudioSource music;
	private Action musicEnd;
	private float musicVolume = 1f;
	private bool musicMuted = false;
	private bool paused = false;
	private float crossDuration = 0f;

	void Awake()
	{
		CacheInstance();
		if (_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	private AudioSource Music
	{
		get
		{
			if (music == null)
			{
				music = gameObject.AddComponent<AudioSource>();
			}
			return music;
		}
	}

	private float MusicVolume
	{
		get { return musicMuted ? 0f : musicVolume; }
	}

	void Update()
	{
		if (music != null && music.volume < MusicVolume)
		{
			music.volume = crossDuration > 0f ? Mathf.Min(MusicVolume, music.volume + MusicVolume * Time.deltaTime / crossDuration) : MusicVolume;
		}
		if (paused)
		{
			return;
		}
		if (music != null && music.clip != null && !music.isPlaying && musicEnd != null)
		{
			Action end = musicEnd;
			musicEnd = null;
			end();
		}
		foreach (AudioSource effect in effects.ToArray())
		{
			if (effect.clip != null && !effect.isPlaying && !delayed.Contains(effect))
			{
				Finish(effect);
			}
		}
	}

	private void Finish(AudioSource effect)
	{
		effect.clip = null;
		Action end;
		if (effectEnds.TryGetValue(effect, out end))
		{
			effectEnds.Remove(effect);
			end();
		}
	}

	// float.MaxValue for volume or pitch keeps the normal one; the effect plays in 2D, so location is not used.
	public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), Action runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck)
	{
		SoundManager manager = Instance;
		if (clip == null || manager.paused)
		{
			return null;
		}
		AudioSource effect = manager.effects.Find(e => e.clip == null);
		if (effect == null)
		{
			effect = manager.gameObject.AddComponent<AudioSource>();
			manager.effects.Add(effect);
		}
		effect.clip = clip;
		effect.loop = looping;
		effect.volume = volume == float.MaxValue ? 1f : volume;
		effect.pitch = pitch == float.MaxValue ? 1f : pitch;
		if (runOnEndFunction != null)
		{
			manager.effectEnds[effect] = runOnEndFunction;
		}
		if (delay > 0f)
		{
			manager.delayed.Add(effect);
			manager.StartCoroutine(manager.PlayLater(effect, delay));
		}
		else
		{
			effect.Play();
		}
		return effect;
	}

	private IEnumerator PlayLater(AudioSource effect, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (delayed.Remove(effect))
		{
			effect.Play();
		}
	}

	// The stereo pan is not used: the engine's stand-in has no panning.
	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), float pan = 0f)
	{
		AudioSource previous;
		if (Instance.capped.TryGetValue(cappedID, out previous) && previous != null && previous.clip != null)
		{
			StopSFXObject(previous);
		}
		AudioSource effect = PlaySFX(clip, false, 0f, volume, pitch, location);
		Instance.capped[cappedID] = effect;
		return effect;
	}

	public static void StopSFXObject(AudioSource effect)
	{
		if (effect == null)
		{
			return;
		}
		effect.Stop();
		effect.clip = null;
		Instance.delayed.Remove(effect);
		Instance.effectEnds.Remove(effect);
	}

	public static void StopSFX()
	{
		foreach (AudioSource effect in Instance.effects)
		{
			StopSFXObject(effect);
		}
	}

	public static void Play(AudioClip song, bool repeat = false, Action songEndCallback = null)
	{
		SoundManager manager = Instance;
		AudioSource source = manager.Music;
		source.Stop();
		source.clip = song;
		source.loop = repeat;
		source.volume = manager.crossDuration > 0f ? 0f : manager.MusicVolume;
		manager.musicEnd = songEndCallback;
		if (song != null && !manager.paused)
		{
			source.Play();
		}
	}

	public static void StopMusic()
	{
		Instance.musicEnd = null;
		Instance.Music.Stop();
		Instance.Music.clip = null;
	}

	// The clip of the music that is playing, or null.
	public static AudioClip GetCurrentSong()
	{
		AudioSource source = Instance.Music;
		return source.isPlaying ? source.clip : null;
	}

	// Plays the connection's track at index (or a random one), repeating.
	public static void PlayConnection(string levelName, bool shuffle = false, int index = 0)
	{
		int found = SoundConnectionsContainsThisLevel(levelName);
		if (found == -1)
		{
			D.LogClientError("SoundManager: no sound connection for " + levelName);
			return;
		}
		AudioClip[] tracks = Instance.soundConnections[found].soundsToPlay;
		if (tracks == null || tracks.Length == 0)
		{
			return;
		}
		Play(tracks[shuffle ? UnityEngine.Random.Range(0, tracks.Length) : Mathf.Clamp(index, 0, tracks.Length - 1)], true);
	}

	public static int SoundConnectionsContainsThisLevel(string levelName)
	{
		return Instance.soundConnections.FindIndex(c => c.level == levelName);
	}

	public static void ReplaceSoundConnection(SoundConnection connection)
	{
		int found = SoundConnectionsContainsThisLevel(connection.level);
		if (found == -1)
		{
			Instance.soundConnections.Add(connection);
		}
		else
		{
			Instance.soundConnections[found] = connection;
		}
	}

	public static void SetVolume(float volume)
	{
		Instance.musicVolume = volume;
		Instance.Music.volume = Instance.MusicVolume;
	}

	public static void MuteMusic(bool mute)
	{
		Instance.musicMuted = mute;
		Instance.Music.volume = Instance.MusicVolume;
	}

	public static void SetCrossDuration(float duration)
	{
		Instance.crossDuration = duration;
	}

	// Stops everything; the music starts again on UnPause, effects asked for meanwhile do not play.
	public static void Pause()
	{
		Instance.paused = true;
		Instance.Music.Stop();
		StopSFX();
	}

	public static void UnPause()
	{
		Instance.paused = false;
		if (Instance.Music.clip != null)
		{
			Instance.Music.Play();
		}
	}
}
