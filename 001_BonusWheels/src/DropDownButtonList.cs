/*
 * Stretches a background object vertically so it spans the active buttons of a UITable. Each time
 * the object is enabled, a coroutine collects the table's active children and repositions the
 * table. After a tenth of a second it moves scaleNode onto the last active button. It then sets
 * the background's Y scale to that button's local distance plus yOffset and the button's collider
 * height. The two lists are reused scratch storage and are cleared on each pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropDownButtonList : MonoBehaviour
{
	public GameObject background;
	public GameObject optionalBackground;
	public UITable table;
	public GameObject scaleNode;
	public float yOffset = 20f;

	/// <summary>
	/// Refilled by GetColliderRecursively for each lookup; only its first entry is ever used.
	/// </summary>
	List<Collider> colliders = new List<Collider>();
	List<GameObject> activeButtons = new List<GameObject>();

	private void OnEnable()
	{
		StartCoroutine(FitBackground());
	}
	/// <summary>
	/// Rebuilds activeButtons from the table's direct children in sibling order, skipping inactive
	/// ones, so the last entry is the last active child.
	/// </summary>
	void InitializedList()
	{
		activeButtons.Clear();
		int childCount = table.transform.childCount;
		if (childCount > 0)
		{
			for (int i = 0; i < childCount; i++)
			{
				GameObject childGO = table.transform.GetChild(i).gameObject;
				if (childGO.activeSelf)
				{
					activeButtons.Add(childGO);
				}
				else
				{
					continue;
				}
			}
		}
	}
	/// <summary>
	/// Returns the first collider of a depth-first, pre-order walk that starts at t itself, so a
	/// collider on t beats any on its children; returns null when the hierarchy has none.
	/// </summary>
	Collider GetColliderInButton(Transform t)
	{
		colliders.Clear();
		GetColliderRecursively(t); //Get most concrete collider, instead of just the direct child
		Collider col = null;
		if (colliders.Count > 0)
		{
			Debug.Log("Found " + colliders.Count + " collider(s) in hierarchy of " + t.name);
			col = colliders[0];
		}
		else //No Colliders Found
		{
			Debug.Log("No colliders were found in hierarchy of " + t.name);
		}

		return col;
	}
	void GetColliderRecursively(Transform t)
	{
		Collider c = t.GetComponent<Collider>();
		if (c != null)
		{
			colliders.Add(c);
		}
		if (t.childCount > 0)
		{
			foreach(Transform child in t)
			{
				GetColliderRecursively(child);
			}
		}
	}

	public IEnumerator FitBackground()
	{
		Debug.LogWarning("FITBACKGROUND!!!!!!!!!!!");
		InitializedList();
		table.Reposition();
		// Button positions are read only after this delay, which follows the reposition call.
		yield return new WaitForSeconds(.1f);
		if (background != null && scaleNode != null && activeButtons.Count > 0)
		{
			Debug.LogWarning(activeButtons[activeButtons.Count - 1].name);
			// scaleNode is placed in world space on the last button, so its localPosition.y
			// becomes that button's offset in scaleNode's parent space.
			scaleNode.transform.position = activeButtons[activeButtons.Count - 1].transform.position;
			Collider lastCollider = GetColliderInButton(activeButtons[activeButtons.Count-1].transform);
			// By operator precedence only the collider height is divided by the root's Y scale;
			// yOffset is added as is. Example: yOffset 20, collider 0.5 tall, root scale 0.0025
			// gives 20 + 200 = 220.
			float trueOffset = yOffset + (lastCollider != null ? lastCollider.bounds.size.y : 0f) / transform.root.localScale.y;
			// Example: scaleNode at local y -300 with trueOffset 220 gives a Y scale of 520; X and
			// Z are kept.
			background.transform.localScale = new Vector3(background.transform.localScale.x, Mathf.Abs(scaleNode.transform.localPosition.y) + trueOffset, background.transform.localScale.z);
		}

		// Mirrors background's scale whether or not the resize above ran.
		if (optionalBackground != null)
		{
			optionalBackground.transform.localScale = background.transform.localScale;
		}
	}
}
