using UnityEngine;

// A window shown through the OtherWindowsManager's queue, with the background and screen it asks for.
public class QueuedWindow : MonoBehaviour
{
	public WindowDarkenType DarkenBackgroundType = WindowDarkenType.Full;
	public bool AllowClickThrough = false;
	public bool useFullScreen = false;
	public bool hideReelsInFullScreen = false;
}
