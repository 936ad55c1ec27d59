using System;
using System.Collections.Generic;
using UnityEngine;

// An object placed per screen layout: on each layout change it takes the position and scale saved for that layout.
public class UISavedLayout : MonoBehaviour
{
	[Serializable]
	public class SavedTransform
	{
		public UISavedLayoutType layout;
		public Vector3 position;
		public Vector3 scale = Vector3.one;
	}

	public List<SavedTransform> savedLayouts = new List<SavedTransform>();

	protected virtual void OnEnable()
	{
		Reposition(UISavedLayoutsManager.currentLayoutType);
	}

	protected virtual void Reposition(UISavedLayoutType layout)
	{
		SavedTransform saved = savedLayouts.Find(s => s.layout == layout);
		if (saved != null)
		{
			transform.localPosition = saved.position;
			transform.localScale = saved.scale;
		}
	}

	public static void RepositionAll(UISavedLayoutType layout)
	{
		foreach (UISavedLayout saved in FindObjectsOfType<UISavedLayout>())
		{
			saved.Reposition(layout);
		}
	}
}
