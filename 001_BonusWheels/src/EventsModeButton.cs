/*
 * Represents one event mode button: a click shows its pressed sprite and posts EventButtonTrigger
 * with its mode number. SetupButton can trigger that click during setup.
 */
using UnityEngine;
using System.Collections;

public class EventsModeButton : MonoBehaviour
{
	[SerializeField]
	private UISprite	eventModeBtnBG;	

	private int		eventsMode;
	private string	defaultBtn = "BrownButton";
	private string	pressedBtn = "PurpleButton";
	private string functCall = "EventButtonTrigger";

	public void SetupButton(int mode, bool selected = false)
	{
		eventsMode = mode;

		if (selected)
		    OnClick();
	}

	public void IsSelected(bool val)
	{
		eventModeBtnBG.spriteName = val ? pressedBtn : defaultBtn;
	}
	
	private void OnClick()
	{		
		IsSelected(true);

		NotificationCenter.DefaultCenter.PostNotification(this, functCall, new Hashtable()
		{
			{"modeButton", eventsMode}
		});
	}
}
