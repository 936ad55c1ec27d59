/*
 * Collects particles emitted at given points, then pulls them all to a destination while shrinking
 * them, and clears the system when done. The destination can first be moved to match a named
 * on-screen target seen through the main camera. Ctrl+P and Ctrl+[ trigger both steps by hand.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class FlyingParticles : MonoBehaviour {

	public Transform destination;

	public float flyDuration = 2f;

	public Camera camera3D;

	public bool useBaseCoinDestination = true;

	private ParticleSystem particleSystem;

	// Use this for initialization
	void Start () {
		this.particleSystem = this.GetComponent<ParticleSystem>();
	}

	void Update()
	{
		if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl) )
		{
			if (Input.GetKeyDown(KeyCode.P))
			{
				this.AddParticle(this.transform.position + new Vector3( Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f) ) );
			}

			if (Input.GetKeyDown(KeyCode.LeftBracket))
			{
				this.FlyToDestination();
			}
		}
	}

	public void AddParticle( Vector3 position )
	{
		ParticleSystem.EmitParams ps;
		ps = new ParticleSystem.EmitParams();
		ps.position = position;
		this.particleSystem.Emit (ps, 1);
	}

	public void FlyToDestination()
	{
		StartCoroutine (FlyingToDestination ());
	}

	IEnumerator FlyingToDestination()
	{
		if ( this.useBaseCoinDestination )
		{
			SetCoinDestinationPosition ();
		}

		// The buffer is sized once, so particles emitted after the flight starts are not moved.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.particleSystem.particleCount];

		float t = 0;
		while (t < 1.00f)
		{
			int particlesCount = particleSystem.GetParticles(particles);

			float startSizeInverted = 1f - t;

			for (int i=0; i<particlesCount; i++)
			{
				// Each frame lerps from the current position by t, so at t = 0.5 a particle covers
				// half its remaining distance and the motion speeds up toward the end.
				particles[i].position = Vector3.Lerp( particles[i].position, this.destination.position, t );

				if (t > 0.15f) // wait little before shriking so the particles can spread out a bit
				particles[i].startSize *= startSizeInverted;
			}

			this.particleSystem.SetParticles (particles, particlesCount);

			yield return null;

			t += Time.deltaTime / this.flyDuration;
		}

		this.particleSystem.Clear ();
	}

	void SetCoinDestinationPosition()
	{
		Transform trans = TransformPositionManager.Instance.GetPosition ("CoinDestination");

		if (trans == null)
		{
			return;
		}
		
		Camera camera = Camera.main;

		Vector3 p = camera.WorldToScreenPoint (trans.position);

		// The target's screen position is projected back into camera3D at one unit in front of
		// that camera.
		this.destination.position = camera3D.ScreenToWorldPoint (new Vector3 (p.x, p.y, 1f));
	}
}
