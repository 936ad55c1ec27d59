/*
 * After the base layout placement, an instant tween moves the object to the entry for the current
 * level's machine type, using its full-screen or normal values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A saved layout whose place also depends on the current machine's reel set, with a place of its own in full screen.
public class UISavedLayoutTransformBasedOnReelSet : UISavedLayout
{
	[Serializable]
	public class ReelSetTransform
	{
		public SlotMachine.MachineType reelSet;
		public Vector3 position;
		public Vector3 scale = Vector3.one;
		public Vector3 fullScreenPosition;
		public Vector3 fullScreenScale = Vector3.one;
	}

	public List<ReelSetTransform> reelSetTransforms = new List<ReelSetTransform>();

	protected override void Reposition(UISavedLayoutType layout)
	{
		base.Reposition(layout);
		// With duration 0 the tween applies at once, so a matching reel set entry overrides the
		// position and scale the base just set.
		Tween(FullScreenManager.isFullScreenView, 0f, UITweener.Method.Linear);
	}

	private void Tween(bool fullScreen, float duration, UITweener.Method method)
	{
		ReelSetTransform saved = reelSetTransforms.Find(r => r.reelSet == LevelManager.CurrentLevel.machineType);
		if (saved == null)
		{
			// With no entry for this machine type the object keeps its current place.
			return;
		}
		TweenPosition.Begin(gameObject, duration, fullScreen ? saved.fullScreenPosition : saved.position).method = method;
		TweenScale.Begin(gameObject, duration, fullScreen ? saved.fullScreenScale : saved.scale).method = method;
	}

	/// <summary>
	/// Every instance in the scene tweens with the given duration and easing.
	/// </summary>
	public static void TweenAllToNormal(bool fullScreen, float duration, UITweener.Method method)
	{
		foreach (UISavedLayoutTransformBasedOnReelSet saved in FindObjectsOfType<UISavedLayoutTransformBasedOnReelSet>())
		{
			saved.Tween(fullScreen, duration, method);
		}
	}
}
