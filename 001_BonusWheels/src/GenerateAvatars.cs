using UnityEngine;
using System.Collections.Generic;

// Fills its grid with a slot for each avatar of the atlas, after a slot for the player's Facebook picture when
// the player has one.
[RequireComponent(typeof(UIGrid))]
public class GenerateAvatars : MonoBehaviour
{
	[SerializeField] private AvatarSlot slotPrefab;

	public List<AvatarSlot> avatarSlotList = new List<AvatarSlot>();

	public int NumOfAvatars
	{
		get { return avatarSlotList.Count; }
	}

	void Awake()
	{
		string fbid = App.Player.Properties.offline_fb_id;
		if (!string.IsNullOrEmpty(fbid))
		{
			AddSlot(AvatarSlot.FacebookAvatar, fbid);
		}
		for (int i = 0; i < AvatarAtlasLoader.Instance.AvatarList.Count; i++)
		{
			AddSlot(i, fbid);
		}
		GetComponent<UIGrid>().Reposition();
	}

	private void AddSlot(int avatarIndex, string fbid)
	{
		GameObject go;
		if (slotPrefab != null)
		{
			go = NGUITools.AddChild(gameObject, slotPrefab.gameObject);
		}
		else
		{
			go = NGUITools.AddChild(gameObject);
			go.AddComponent<UISprite>();
			go.AddComponent<AvatarSlot>();
		}
		go.name = "Avatar" + avatarSlotList.Count;
		AvatarSlot slot = go.GetComponent<AvatarSlot>();
		PlayerMember avatar = new PlayerMember();
		avatar.Avatar = avatarIndex;
		avatar.fbid = fbid;
		slot.SetAvatarSprite(avatar);
		avatarSlotList.Add(slot);
	}
}
