/*
 * On the first Update after playNow becomes true, clears this object's particle system, emits a
 * burst of 32 particles, and resets the flag, so each request plays only once.
 */
using UnityEngine;

public class ParticleCoins3D : MonoBehaviour {

	private ParticleSystem particleSystem;
	private bool playNow = false;
	private Phase currentPhase = Phase.None;

	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (playNow) {
			Clear();
			PlayNow();
			playNow = false;
		}
	}

	private void PlayNow () {
		int burstCount = 32;
		particleSystem.Emit(burstCount);
	}
	
	private void Clear () {
		particleSystem.Clear();
	}

	public enum Phase
	{
	    None,
		Falling,
	    Waiting,
	    CashingOut,
	}
}
