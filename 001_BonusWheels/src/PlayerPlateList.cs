/*
 * A subclass calls ShowMembers with its list and a tap handler. The grid is emptied, one plate per
 * member is built from PlatePath with rank i + 1, and the grid is repositioned. Close, bound to
 * the close button, switches the window off, and subclasses reuse it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// A window that lists members on player plates in its grid; tapping a plate hands its member to the window.
public abstract class PlayerPlateList : MonoBehaviour
{
	public const string PlatePath = "prefabs/PlayerPlate";

	[SerializeField] protected UIGrid grid;
	[SerializeField] protected UILabel emptyLabel;
	[SerializeField] protected GameObject closeButton;

	protected virtual void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	protected void ShowMembers(IList<PlayerMember> members, Action<PlayerMember> onTap)
	{
		// Counting down keeps every index valid while children are destroyed.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
		}
		// A null list is treated as empty, so only emptyLabel shows.
		int count = members == null ? 0 : members.Count;
		NGUITools.SetActive(emptyLabel.gameObject, count == 0);
		GameObject platePrefab = Resources.Load(PlatePath) as GameObject;
		for (int i = 0; i < count; i++)
		{
			PlayerMember member = members[i];
			GameObject row = NGUITools.AddChild(grid.gameObject, platePrefab);
			row.name = "Plate" + (i + 1);
			row.GetComponent<PlayerPlate>().SetProfileData(new PlayerRank(i + 1, member));
			// member is declared inside the loop, so each plate's handler captures its own member
			// rather than the last one.
			UIEventListener.Get(row).onClick += delegate(GameObject go) { onTap(member); };
		}
		grid.Reposition();
	}

	protected void Close(GameObject sender = null)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
