/*
 * Enters full screen, with no help and no reel hiding, while this object is enabled; it leaves on
 * disable except while the application quits.
 */
using UnityEngine;

public class FullScreenWhileEnabled : MonoBehaviour
{
	bool isQuitting;

	void OnEnable()
	{
		FullScreenManager.Instance.GoFullScreen(true, false, false);
	}

	void OnApplicationQuit()
	{
		isQuitting = true;
	}

	void OnDisable()
	{
		if (isQuitting)
		{
			return;
		}

		FullScreenManager.Instance.GoFullScreen(false, false, false);
	}

}
