/*
 * Fly restarts the flight: any running flight stops and the widgets become fully visible again
 * before the new path begins. Each segment of the path takes an equal share of flyTime, whatever
 * its length.
 */
using System.Collections;
using UnityEngine;

// An object that flies along a path of points over flyTime seconds; on arrival it can fade out and send reachedMessage
// to destinationReachedTarget.
public class FlyToTarget : MonoBehaviour
{
	public float flyTime = 1f;
	public GameObject destinationReachedTarget;
	public string reachedMessage = string.Empty;
	public bool setAlphaToZeroOnComplete;

	public void Fly(Vector3[] path)
	{
		StopAllCoroutines();
		SetAlpha(1f);
		StartCoroutine(Flying(path));
	}

	private IEnumerator Flying(Vector3[] path)
	{
		// t rises by each frame's share of flyTime, so a one-second flight at 60 fps takes about
		// 60 steps; the snap to the last point afterwards covers the final frame's overshoot.
		for (float t = 0f; t < 1f; t += Time.deltaTime / flyTime)
		{
			transform.position = PointOnPath(path, t);
			yield return null;
		}
		transform.position = path[path.Length - 1];

		if (setAlphaToZeroOnComplete)
		{
			SetAlpha(0f);
		}
		if (destinationReachedTarget != null && !string.IsNullOrEmpty(reachedMessage))
		{
			destinationReachedTarget.SendMessage(reachedMessage, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static Vector3 PointOnPath(Vector3[] path, float t)
	{
		if (path.Length < 2)
		{
			return path[0];
		}
		// With 4 points and t = 0.5, along is 1.5, so the object sits halfway between points 1 and
		// 2; the Min keeps segment on the last pair if t reaches 1.
		float along = t * (path.Length - 1);
		int segment = Mathf.Min((int)along, path.Length - 2);
		return Vector3.Lerp(path[segment], path[segment + 1], along - segment);
	}

	private void SetAlpha(float alpha)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
	}
}
