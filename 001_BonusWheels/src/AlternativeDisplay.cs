/*
 * Switches a set of scene objects between a standard and an alternative look in one call to
 * ShowAlternative. It flips which objects are active, moves each listed transform to its stored
 * local pose and tints every listed widget. All arrays are set in the inspector and read in full
 * on each call, so the result depends only on the latest flag passed in.
 */
using UnityEngine;

public class AlternativeDisplay : MonoBehaviour 
{
	[SerializeField] private GameObject[] ObjectsToShow;
	[SerializeField] private GameObject[] ObjectsToHide;
	[SerializeField] private ObjectTransformPair[] AlternativeTransforms;
	[SerializeField] private ObjectTransformPair[] StandardTransforms;

	[SerializeField] private Color AlternativeColor;
	[SerializeField] private Color StandardColor;
	[SerializeField] private UIWidget[] WidgetsToColor;

	public void ShowAlternative(bool show)
	{
		for (int i = 0; i < ObjectsToShow.Length; i++)
		{
			NGUITools.SetActive(ObjectsToShow[i], show);
		}

		for (int i = 0; i < ObjectsToHide.Length; i++)
		{
			NGUITools.SetActive(ObjectsToHide[i], !show);
		}

		if (show)
		{
			for (int i = 0; i < AlternativeTransforms.Length; i++)
			{
				// Key is the transform to move; Value holds position, Euler rotation in degrees
				// and scale, all applied in local space.
				AlternativeTransforms[i].Key.localPosition = AlternativeTransforms[i].Value.position;
				AlternativeTransforms[i].Key.localRotation = Quaternion.Euler(AlternativeTransforms[i].Value.rotation);
				AlternativeTransforms[i].Key.localScale = AlternativeTransforms[i].Value.scale;
			}
			for (int i = 0; i < WidgetsToColor.Length; i++)
			{
				WidgetsToColor[i].color = AlternativeColor;
			}
		}
		else
		{
			for (int i = 0; i < StandardTransforms.Length; i++)
			{
				StandardTransforms[i].Key.localPosition = StandardTransforms[i].Value.position;
				StandardTransforms[i].Key.localRotation = Quaternion.Euler(StandardTransforms[i].Value.rotation);
				StandardTransforms[i].Key.localScale = StandardTransforms[i].Value.scale;
			}
			for (int i = 0; i < WidgetsToColor.Length; i++)
			{
				WidgetsToColor[i].color = StandardColor;
			}
		}
	}
}
