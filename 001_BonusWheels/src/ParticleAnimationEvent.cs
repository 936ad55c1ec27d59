/*
 * Starts the assigned particle system whenever its public Play method is called.
 */
using UnityEngine;

public class ParticleAnimationEvent : MonoBehaviour {

	public ParticleSystem particles;

	public void Play () {
		particles.Play();
	}
}
