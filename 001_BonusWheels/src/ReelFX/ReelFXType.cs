using UnityEngine;

namespace ReelFX
{
	// An effect shown over one reel; ReelFXRoot keeps one per reel that asks for it.
	public class ReelFXType : MonoBehaviour
	{
		public int reel;
		[Tooltip("Seconds before the effect stops by itself; 0 keeps it until stopped")]
		public float lifetime;

		public virtual void Play()
		{
			CancelInvoke("Stop");
			gameObject.SetActive(true);
			foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
			{
				particles.Play();
			}
			if (lifetime > 0f)
			{
				Invoke("Stop", lifetime);
			}
		}

		public virtual void Stop()
		{
			gameObject.SetActive(false);
		}
	}
}
