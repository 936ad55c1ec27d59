/*
 * Forces the screen to landscape, or, when unlockInstead is set, restores the orientation
 * remembered by the last lock. That orientation is kept in a static shared by every instance.
 * Clicks do nothing while UISavedLayoutsManager.Instance is null.
 */
using UnityEngine;

public class LockScreenOrientationButton : MonoBehaviour {
	[SerializeField]
	private bool unlockInstead = false;
	static ScreenOrientation previousOrientation;
	
	void OnClick() {
		if(null == UISavedLayoutsManager.Instance){
			return;
		}
			
		if (unlockInstead) {
			Screen.orientation = previousOrientation;
		} else {
			previousOrientation = Screen.orientation;
			// Only a portrait layout triggers a switch to LandscapeLeft and the landscape layout.
			if(UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait) {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Landscape);
			} else {
				if(Screen.orientation == ScreenOrientation.LandscapeLeft) {
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				} else if(Screen.orientation == ScreenOrientation.LandscapeRight) {
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
			}
		}
	}
}
