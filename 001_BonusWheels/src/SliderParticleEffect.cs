using UnityEngine;

// Particles that play on a slider while it fills.
public class SliderParticleEffect : MonoBehaviour
{
	public ParticleSystem particles;

	public void StartEffect()
	{
		NGUITools.SetActive(particles.gameObject, true);
		particles.Play();
	}

	public void StopEffect()
	{
		particles.Stop();
	}
}
