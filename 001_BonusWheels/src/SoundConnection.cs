using UnityEngine;

// The music of a level: the tracks that play while it is loaded.
public class SoundConnection
{
	public string level;
	public AudioClip[] soundsToPlay;

	public SoundConnection(string level, AudioClip[] soundsToPlay)
	{
		this.level = level;
		this.soundsToPlay = soundsToPlay;
	}
}
