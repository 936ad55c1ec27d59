using UnityEngine;

// The player's own card in the profile: name, location and avatar, with the button that opens the avatar picker.
public class EditPlayerProfile : MonoBehaviour
{
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel locationLabel;
	[SerializeField] private AvatarSlot avatarSlot;
	[SerializeField] private GameObject changeAvatarButton;
	[SerializeField] private GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(changeAvatarButton).onClick += OnChangeAvatar;
		UIEventListener.Get(closeButton).onClick += OnClose;
	}

	void OnEnable()
	{
		nameLabel.text = App.Player.Properties.profile_name;
		locationLabel.text = App.Player.Properties.profile_location;
		if (avatarSlot != null)
		{
			avatarSlot.SetPlayerAvatarSprite();
		}
	}

	private void OnChangeAvatar(GameObject sender)
	{
		UIPlayerProfileHandler.popUpManager.ShowPopUp<SetProfileImage>();
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
