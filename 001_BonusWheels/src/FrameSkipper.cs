using System;
using UnityEngine;

// Runs its logic once every framesToSkip + 1 frames instead of every frame.
public class FrameSkipper : MonoBehaviour
{
	public int framesToSkip = 0;

	public event Action updateLogic;

	private int skipped = 0;

	void Update()
	{
		if (skipped < framesToSkip)
		{
			skipped++;
			return;
		}
		skipped = 0;
		UpdateLogic();
		if (updateLogic != null)
		{
			updateLogic();
		}
	}

	protected virtual void UpdateLogic()
	{
	}
}
