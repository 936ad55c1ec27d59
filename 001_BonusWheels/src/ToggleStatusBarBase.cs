/*
 * Every bar subscribes to the hide and show notification of each ControlsType name, and the
 * private handlers are named after those notifications. Toggle then ignores any type but the bar's
 * own, so a message for one bar leaves the others untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A bar of the game's HUD that GameControlUI hides and shows by notification ("OnHide" / "OnShow" + its type):
// hiding switches off the bar's children, showing brings back those it switched off.
public class ToggleStatusBarBase : MonoBehaviour
{
	public enum ControlsType
	{
		BottomStatusBar,
		TopStatusBar,
		RightStatusBar,
		LeftStatusBar,
		BetControls
	}

	public ControlsType controlsType;

	/// <summary>
	/// Only children this bar switched off, so children already inactive stay off when it shows.
	/// </summary>
	private readonly List<GameObject> hiddenChildren = new List<GameObject>();

	protected virtual void Awake()
	{
		// All five types are registered, not just the bar's own; Toggle filters them.
		foreach (string type in Enum.GetNames(typeof(ControlsType)))
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnHide" + type);
			NotificationCenter.DefaultCenter.AddObserver(this, "OnShow" + type);
		}
	}

	/// <summary>
	/// Removes exactly the set Awake added.
	/// </summary>
	protected virtual void OnDestroy()
	{
		foreach (string type in Enum.GetNames(typeof(ControlsType)))
		{
			NotificationCenter.DefaultCenter.RemoveObserver(this, "OnHide" + type);
			NotificationCenter.DefaultCenter.RemoveObserver(this, "OnShow" + type);
		}
	}

	private void OnHideBottomStatusBar() { Toggle(ControlsType.BottomStatusBar, false); }
	private void OnShowBottomStatusBar() { Toggle(ControlsType.BottomStatusBar, true); }
	private void OnHideTopStatusBar() { Toggle(ControlsType.TopStatusBar, false); }
	private void OnShowTopStatusBar() { Toggle(ControlsType.TopStatusBar, true); }
	private void OnHideRightStatusBar() { Toggle(ControlsType.RightStatusBar, false); }
	private void OnShowRightStatusBar() { Toggle(ControlsType.RightStatusBar, true); }
	private void OnHideLeftStatusBar() { Toggle(ControlsType.LeftStatusBar, false); }
	private void OnShowLeftStatusBar() { Toggle(ControlsType.LeftStatusBar, true); }
	private void OnHideBetControls() { Toggle(ControlsType.BetControls, false); }
	private void OnShowBetControls() { Toggle(ControlsType.BetControls, true); }

	private void Toggle(ControlsType type, bool show)
	{
		if (type != controlsType)
		{
			return;
		}

		if (show)
		{
			foreach (GameObject child in hiddenChildren)
			{
				// Skips children destroyed while hidden.
				if (child != null)
				{
					child.SetActive(true);
				}
			}
			// Cleared so a later show doesn't reactivate children that were turned off by other
			// code.
			hiddenChildren.Clear();
			return;
		}

		// A second hide finds no active children, so the list keeps the first set and one show
		// restores them.
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				hiddenChildren.Add(child.gameObject);
				child.gameObject.SetActive(false);
			}
		}
	}
}
