/*
 * One machine's audio clips: spin, feature and bet-lock sounds plus base and freespin music, which
 * a LevelDefinition's soundSet field refers to.
 */
using UnityEngine;

public class MachineSoundSet : ScriptableObject
{
	public AudioClip[] spinningSounds = new AudioClip[0];
	public bool loopSpinningSounds;
	public AudioClip spinButtonSound;
	public AudioClip respin;
	public AudioClip specialFeatureWin;
	public AudioClip symbolLocked;
	public AudioClip wildSoundOverride;
	public AudioClip expandingWildOverride;
	public AudioClip betLockedWarm;
	public AudioClip betLockedFire;
	public AudioClip betUnlocked;
	public AudioClip backgroundMusic;
	public AudioClip freeSpinsMusic;
}
