/*
 * Jitters the object's local x and y by random amounts within plus or minus strength, every frame
 * for duration seconds, then puts it back at its starting place.
 */
using System.Collections;
using UnityEngine;

// Shakes its object in place for a moment.
public class shake : MonoBehaviour
{
	[SerializeField] private float duration = 0.5f;
	[SerializeField] private float strength = 5f;

	private bool shaking;

	public void Shake()
	{
		// A call during a shake is dropped, so the rest position is never taken mid-shake. Unity
		// won't start a coroutine on an inactive object.
		if (!shaking && gameObject.activeInHierarchy)
		{
			StartCoroutine(DoShake());
		}
	}

	private IEnumerator DoShake()
	{
		shaking = true;
		Vector3 restPosition = transform.localPosition;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			transform.localPosition = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
			yield return null;
		}
		transform.localPosition = restPosition;
		shaking = false;
	}
}
