using UnityEngine;

public class PlayMusic : MonoBehaviour {

	public AudioClip loopingMusicTrack;

	// Use this for initialization
	void Start () 
	{
		SoundManager.Play(loopingMusicTrack, true);
	}
}
