/*
 * Emits one particle burst delay seconds after enable; disabling cancels it and clears particles.
 */
using UnityEngine;


public class FiveOfAKind : MonoBehaviour
{
	public ParticleSystem blast;
	public float delay = 0.45f;

	private void OnEnable()
	{
		Invoke("Blast", delay);
	}

	private void OnDisable()
	{
		CancelInvoke("Blast");
		blast.Clear();
	}

	private void Blast()
	{
		blast.Emit(1);
	}
}
