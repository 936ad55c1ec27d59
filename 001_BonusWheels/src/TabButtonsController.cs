/*
 * Manages a vertical NGUI grid of AdjustableButton tabs. Awake collects the buttons, inactive ones
 * included, hooks their clicks and lays them out. Selecting a tab, by click or by SelectTab, moves
 * the pointer, swaps sprites, hides the selected tab's notification bubble and restores the
 * others', then reports the index. OnCanvasChange fits the cell height to the canvas and to the
 * number of active buttons. The index-based setters forward counts and text to the buttons.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TabButtonsController : MonoBehaviour {
	public delegate void OnTabSelected( int index );
	
	[SerializeField] private GameObject Pointer;
	[SerializeField] private UIGrid grid;
	[SerializeField] private Transform canvas;
	
	public bool adjustNow = false;
	public OnTabSelected onTabSelected;
	
	private float pointerYPos;
	
	[HideInInspector]
	public AdjustableButton[] buttons;
	
	private string btnSpriteName = "BrownButton";
	private string selectedBtnSpriteName = "PurpleButton";
	
	public float padding = 2f;
	public float maxCellHeight = 95f;
	public float cellSeparation = -2f;

	void Awake()
	{
		// The order of this array defines every index this class uses and passes to onTabSelected.
		buttons = grid.GetComponentsInChildren<AdjustableButton>(true);
		for( int i = 0; i < buttons.Length; i++ )
		{
			UIEventListener.Get(buttons[i].gameObject).onClick += onClickTab;
		}
		OnCanvasChange();
	}

	void onClickTab (GameObject sender) {
		for( int i = 0; i < buttons.Length; i++ )
		{
			if (buttons[i].gameObject == sender){
				// Unlike SideButtons, the pointer uses the button's own world Y.
				pointerYPos = buttons [i].transform.position.y;
				Pointer.transform.position = new Vector3 (Pointer.transform.position.x, pointerYPos, Pointer.transform.position.z);
				buttons [i].spriteBackground.spriteName = selectedBtnSpriteName;
				buttons[i].ToggleNotificationObject(false);
				if (onTabSelected != null)
				{
					onTabSelected(i);
				}
			} else {
				buttons[i].ToggleNotificationObject(true);
				buttons [i].spriteBackground.spriteName = btnSpriteName;
			}
		}
	}
	
	public void SelectTab (int index) {
		if (buttons == null) {
			return;
		}
		if (index < 0 || index >= buttons.Length) {
			return;
		}
		onClickTab(buttons[index].gameObject);
	}
	
	public void OnCanvasChange()
	{
		int activeButtons = 0;
		for( int i = 0; i < buttons.Length; i++ )
		{
			if (buttons[i].gameObject.activeSelf) {
				activeButtons++;
			}
		}

		// Example: a canvas height of 500, padding 2 and 5 active buttons give (500 - 4) / 5 =
		// 99.2, which is capped to 95. With no active buttons the divisor is 1.
		float cellHeight = (canvas.localScale.y - (padding*2f)) / Math.Max(activeButtons, 1);
		cellHeight = Math.Min(cellHeight, maxCellHeight);
		
		grid.cellHeight = cellHeight;
		// Moves the grid down by half a cell plus the padding. With cellHeight 95 and padding 2
		// this is -49.5.
		grid.transform.localPosition = new Vector3(0, -cellHeight*0.5f - padding);
		
		for( int i = 0; i < buttons.Length; i++ ) {
			// With the default cellSeparation of -2, each button is 2 units taller than its cell.
			// Inactive buttons are resized as well.
			buttons[i].size.y = (cellHeight - cellSeparation);
			buttons[i].OnSizeChange();
		}

		// Runs after the button sizes change, so the grid lays out with the new cell height.
		grid.Reposition();
	}
	
	public void UpdateBubbleIcon( int index, int count )
	{
		if(buttons == null) { return; }
		if(index < 0 || index >= buttons.Length) { return; }

		buttons[index].notification = count;
	}
	
	public void UpdateCounterTabLabel( int index, string text )
	{
		if(buttons == null) { return; }
		if(index < 0 || index >= buttons.Length) { return; }
		buttons[index].detail = text;
	}

	/// <summary>
	/// Only changes visibility. OnCanvasChange counts active buttons, so call it afterwards to
	/// resize the cells.
	/// </summary>
	public void SetActiveTab(int index, bool state)
	{
		if (buttons == null) {
			return;
		}
		if (index < 0 || index >= buttons.Length) {
			return;
		}
		NGUITools.SetActive(buttons[index].gameObject, state);
	}

	public AdjustableButton GetButton(int index)
	{
		if (buttons == null) {
			return null;
		}
		if (index < 0 || index >= buttons.Length) {
			return null;
		}
		return buttons[index];
	}

}
