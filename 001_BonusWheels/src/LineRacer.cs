/*
 * Moves a trail renderer along a closed spline through pathPoints, one lap per second, repeating
 * forever. The racer stays hidden from Awake until the path is built and it is placed on the first
 * point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineRacer : MonoBehaviour {
	public TrailRenderer racerObject;

	public Transform[] pathPoints;

	public ParticleSystem particles;

	public GameObject bonusSprite;

	GoSpline path;
	GoTween tween;

	void Awake()
	{
		NGUITools.SetActive(racerObject.gameObject, false);
	}

	void Start()
	{
		StartCoroutine(StartLate());
	}

	IEnumerator StartLate()
	{
		// Waiting one frame means the path reads point positions as they stand after the first
		// frame.
		yield return null;

		List<Vector3> points = new List<Vector3>();
		foreach(Transform p in pathPoints)
		{
			points.Add(p.position);
		}
		
		path = new GoSpline(points, true);
		path.closePath();

		GoTweenConfig config = new GoTweenConfig()
				.positionPath(path)
				.setEaseType(GoEaseType.Linear)
				.setIterations(-1);

		tween = Go.to(racerObject.transform, 1, config);

		racerObject.transform.position = points[0];

		NGUITools.SetActive(racerObject.gameObject, true);
	}

	void OnEnable()
	{
		// On the first enable the tween does not exist yet; later enables restart the lap from its
		// beginning.
		if (tween != null)
			tween.restart();
		particles.Play();
	}
}
