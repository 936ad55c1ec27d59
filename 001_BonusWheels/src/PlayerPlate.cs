/*
 * Fills a ranked player row with position, name and avatar, switching to a Facebook profile
 * picture when the avatar name says so.
 */
using UnityEngine;

public class PlayerPlate : MonoBehaviour
{
	[SerializeField] UILabel indexLabel;
	[SerializeField] UILabel playerNameLabel;
	[SerializeField] UISprite avatarLogo;

	void Awake()
	{
		avatarLogo.atlas = AvatarAtlasLoader.Instance.AvatarsAtlas;
	}

	public void SetProfileData(PlayerRank pData) 
	{
		gameObject.SetActive(true);
		// update label
		indexLabel.text = pData.Index.ToString() + ".";
		playerNameLabel.text = pData.PlayerName;
		avatarLogo.spriteName = pData.AvatarName;

		// Swapping to FB
		if(pData.AvatarName.Contains("fb"))
		{
			// The first three characters of the avatar name are dropped to form the id;
			// RevertProfilePicToAvatar then runs for every row, with false.
			string id = pData.AvatarName.Substring(3);
			FacebookPlugin.ReplaceAvatarWithProfilePic(avatarLogo, id);
		}
		FacebookPlugin.RevertProfilePicToAvatar(avatarLogo, false);
	}
}
