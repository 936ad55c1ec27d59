/*
 * Both public setters pass an avatar index and a Facebook id to ShowAvatar, taken either from a
 * member or from the local player's stored properties.
 */
using UnityEngine;

// Shows a member's avatar: a sprite of the avatar atlas, or the Facebook picture for the Facebook avatar.
public class AvatarSlot : MonoBehaviour
{
	public const int FacebookAvatar = -2;

	[SerializeField] private UISprite avatarSprite;

	public int AvatarIndex { get; private set; }

	void Awake()
	{
		if (avatarSprite == null)
		{
			avatarSprite = GetComponentInChildren<UISprite>();
		}
	}

	public void SetAvatarSprite(PlayerMember member)
	{
		if (member == null)
		{
			return;
		}
		ShowAvatar(member.Avatar, member.fbid);
	}

	public void SetPlayerAvatarSprite()
	{
		ShowAvatar(App.Player.Properties.profile_avatar_id, App.Player.Properties.offline_fb_id);
	}

	private void ShowAvatar(int index, string fbid)
	{
		// This is recorded before the sprite check, so AvatarIndex updates even when no sprite was
		// found.
		AvatarIndex = index;
		if (avatarSprite == null)
		{
			return;
		}
		avatarSprite.atlas = AvatarAtlasLoader.Instance.AvatarsAtlas;
		if (index == FacebookAvatar && !string.IsNullOrEmpty(fbid))
		{
			AvatarAtlasLoader.LoadFacebookPicture(avatarSprite, fbid);
			return;
		}
		FacebookPlugin.RevertProfilePicToAvatar(avatarSprite, false);
		// Negative indices fall back to sprite 0, for example the Facebook avatar -2 with no id.
		avatarSprite.spriteName = AvatarAtlasLoader.Instance.GetSpriteFromIndex(Mathf.Max(index, 0));
	}
}
