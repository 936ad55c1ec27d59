using UnityEngine;

// Base of the components that follow the reel viewport: Adjust runs every frame, and the corners' moved flags are cleared once all have seen them.
[ExecuteInEditMode]
public class AdjustToReelDifference : MonoBehaviour
{
	public Transform viewportTopLeft;
	public Transform viewportBottomRight;

	void Update()
	{
		Adjust();
	}

	void LateUpdate()
	{
		if (viewportTopLeft != null && viewportBottomRight != null)
		{
			viewportTopLeft.hasChanged = false;
			viewportBottomRight.hasChanged = false;
		}
	}

	protected virtual void Adjust()
	{
	}
}
