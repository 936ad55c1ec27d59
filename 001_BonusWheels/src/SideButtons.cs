/*
 * Runs a column of side tab buttons. Clicking a button or calling selectTab moves a shared pointer
 * to that button's row, gives it the selected sprite and every other button the plain one, then
 * reports the index through onTabSelected. Separate arrays hold counter labels and notification
 * bubbles, each addressed by index. Awake hides buttons when the social feature is unavailable and
 * hooks every button's click.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class SideButtons : MonoBehaviour
{
	public delegate void OnTabSelected( int index );

	public GameObject Pointer;
	public OnTabSelected onTabSelected;
	private float pointerYPos;

	//LEFT BUTTONS
	public UISprite[] sideButtons = new UISprite[6];
	public UILabel[] SideButtonNumLabels = new UILabel[4];
	private string brownBtnSpriteName = "BrownButton";
	private string purpleBtnSpriteName = "PurpleButton";


	// Notification BUBBLES
	// 0 == Profile(posted on my Wall)
	// 1 == Friends(Friend request)
	// 2 == Following(new follower)
	// 3 == Donation
	// 4 == Blocked list
	public GameObject[] NotifyBubbles = new GameObject[5];
	public UILabel[] NotifyNumLabels = new UILabel[5];

	/// <summary>
	/// Name fragments of the buttons that stay visible when the social feature is unavailable.
	/// </summary>
	private readonly List<string> ButtonsEnabledWithoutSocial = new List<string>{
		"Profile",
	};  

	void Awake()
	{
		bool socialEnabled = FD.IsAvailable<SocialManager>();
		for( int i = 0; i < sideButtons.Length; i++ )
		{
			GameObject buttonBackground = sideButtons[i].gameObject;
			// With the single entry "Profile", a button is hidden only when social is off and its
			// name lacks "Profile". Hiding deactivates the button's parent, and the click handler
			// is attached either way.
			bool shouldHide = socialEnabled ? false : ButtonsEnabledWithoutSocial.Any( buttonPrefix => !buttonBackground.name.Contains(buttonPrefix) );
			if (shouldHide) {
				buttonBackground.transform.parent.gameObject.SetActive(false);
			}
			UIEventListener.Get(buttonBackground).onClick += onClickTab;
		}


	}

	public void UpdateBubbleIcon( int index, int value )
	{
		// Only the upper bound of index is checked. A value of 0 or less hides the bubble, and the
		// label still receives the number.
		if (NotifyBubbles == null || index >= NotifyBubbles.Length) { return; }
		if (NotifyNumLabels == null || index >= NotifyNumLabels.Length) { return; }

		if( NotifyBubbles[index] != null )
		{
			NGUITools.SetActive(NotifyBubbles[index],(value > 0));
			if(NotifyNumLabels[index] != null )
			    NotifyNumLabels[index].text = value.ToString();
		}
	}

	public void UpdateCounterTabLabel( int index, string text )
	{
		// Indexes this label array on its own, separately from sideButtons.
		if (SideButtonNumLabels == null || index >= SideButtonNumLabels.Length) { return; }

		if( SideButtonNumLabels[index] != null )
		{
			SideButtonNumLabels[index].text = text;
		}
	}

	public void selectTab( int index )
	{
		for( int i = 0; i < sideButtons.Length; i++ )
		{
			if (i == index)
			{
				// The pointer takes the world Y of the parent row rather than of the sprite
				// itself; its X and Z stay unchanged.
				pointerYPos = sideButtons [i].transform.parent.position.y;
				Pointer.transform.position = new Vector3 (Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
				sideButtons [i].spriteName = purpleBtnSpriteName;
				if (onTabSelected != null)
				{
					onTabSelected(i);
				}
			} else
			{
				sideButtons [i].spriteName = brownBtnSpriteName;
			}
		}
	}

	/// <summary>
	/// Repeats the steps of selectTab, but finds the button by the clicked GameObject instead of by
	/// index.
	/// </summary>
	void onClickTab (GameObject sender) {
		for( int i = 0; i < sideButtons.Length; i++ )
		{
			if (sideButtons[i].gameObject == sender){
				pointerYPos = sideButtons [i].transform.parent.position.y;
				Pointer.transform.position = new Vector3 (Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
				sideButtons [i].spriteName = purpleBtnSpriteName;
				if (onTabSelected != null)
				{
					onTabSelected(i);
				}
			} else {
				sideButtons [i].spriteName = brownBtnSpriteName;
			}
		}
	}
}
