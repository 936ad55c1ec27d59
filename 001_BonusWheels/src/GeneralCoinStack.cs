using System.Collections;
using UnityEngine;

// One stack of coins: it rises into view, and cashing out flies it to where the credits are shown.
public class GeneralCoinStack : MonoBehaviour
{
	public void Rise()
	{
		NGUITools.SetActive(gameObject, true);
	}

	public IEnumerator FlyTo(Transform destination, float flyTime)
	{
		Vector3 from = transform.position;
		for (float t = 0f; t < 1f && destination != null; t += Time.deltaTime / flyTime)
		{
			transform.position = Vector3.Lerp(from, destination.position, t);
			yield return null;
		}
		NGUITools.SetActive(gameObject, false);
		transform.position = from;
	}
}
