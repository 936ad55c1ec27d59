/*
 * At start, fills in the attached UIViewport's corners by finding objects tagged as the top-left
 * and bottom-right markers.
 */
using UnityEngine;

[RequireComponent(typeof(UIViewport))]
public class ReelViewportFindTopLeftAndBottomRight : MonoBehaviour
{
	void Start()
	{
		UIViewport v = GetComponent<UIViewport>();
		// Runs only when either corner is unset, and then replaces both corners.
		if(!v.topLeft || !v.bottomRight)
		{
			GameObject[] topLeft = GameObject.FindGameObjectsWithTag("ViewportTopLeft");
			GameObject[] bottomRight = GameObject.FindGameObjectsWithTag("ViewportBottomRight");

			// A missing tag logs an error and leaves the viewport unchanged; duplicates only log,
			// and the first object found is used.
			if(topLeft.Length == 0)
			{
				Debug.LogError("Couldn't find ViewportTopLeft");
				return;
			}

			if(bottomRight.Length == 0)
			{
				Debug.LogError("Couldn't find ViewportBottomRight");
				return;
			}

			if(topLeft.Length > 1)
			{
				Debug.LogError("Found multiple ViewportTopLeft");
			}
			if(bottomRight.Length > 1)
			{
				Debug.LogError("Found multiple ViewportBottomRight");
			}


			v.topLeft = topLeft[0].transform;
			v.bottomRight = bottomRight[0].transform;
		}
	}
}
