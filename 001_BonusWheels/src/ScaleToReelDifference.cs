/*
 * Scales this object uniformly so its world scale matches the reel effects' vertical world scale,
 * recomputed only when a viewport corner has moved.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToReelDifference : AdjustToReelDifference
{
	protected override void Adjust()
	{
		if(viewportTopLeft == null || viewportBottomRight == null)
		{
			Debug.LogError("viewportTopLeft/viewportBottomRight is null on " + gameObject.name);
			return;
		}

		if(viewportTopLeft.hasChanged || viewportBottomRight.hasChanged)
		{
			// For example, reel effects at world y scale 2 under a parent at 0.5 give local scale
			// 4.
			float scale = ReelsManager.Instance.reelFX.transform.lossyScale.y / transform.parent.lossyScale.y;
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
