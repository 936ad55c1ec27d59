/*
 * On each layout change, for players below hideIfBelowLevel, hides the target in hideIfLayout and
 * shows it in any other layout; players at or above that level see no change.
 */
using UnityEngine;



// This class inherits from UISavedLayout (instead of MonoBehavior) so that we
// can override Reposition()
public class HideForFTUXBasedOnOrientation : UISavedLayout
{
	public GameObject target;
	
	public UISavedLayoutType hideIfLayout;

	public int hideIfBelowLevel = 2;

	protected override void Reposition (UISavedLayoutType layout)
	{
		base.Reposition(layout);
		// Layout previews in edit mode never toggle the target.
		if ( Application.isEditor && !Application.isPlaying )
		{
			return;
		}
		
		if (App.Player.level < hideIfBelowLevel)
		{
			if (layout == hideIfLayout)
			{
				NGUITools.SetActive(target, false);
			}
			else
			{
				NGUITools.SetActive(target, true);
			}
		}
	}
}
