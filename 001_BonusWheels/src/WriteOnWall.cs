/*
 * A panel that shows a member's name and an editable message. On Post it sends the message to that
 * member's wall through UIPlayerProfileHandler, and both Post and Close deactivate the panel.
 */
using UnityEngine;

// Posts a message on another member's wall: the message the caller gives, else a greeting.
public class WriteOnWall : MonoBehaviour
{
	[SerializeField] private UILabel playerNameLabel;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private GameObject postButton;
	[SerializeField] private GameObject closeButton;

	private PlayerMember member;
	private string entryPoint;

	void Awake()
	{
		// Wired once per instance in Awake, so the buttons must already be assigned when the
		// object wakes.
		UIEventListener.Get(postButton).onClick += OnPost;
		UIEventListener.Get(closeButton).onClick += OnClose;
	}

	public void PlayerDetails(PlayerMember member, string defaultMessage, string entryPoint)
	{
		this.member = member;
		this.entryPoint = entryPoint;
		playerNameLabel.text = member.name;
		messageLabel.text = string.IsNullOrEmpty(defaultMessage) ? Localization.Localize("wall_post_greeting", "Good luck!") : defaultMessage;
	}

	private void OnPost(GameObject sender)
	{
		// Nothing is posted before PlayerDetails has given a member, or when the message is empty,
		// but the panel closes in every case.
		if (member != null && !string.IsNullOrEmpty(messageLabel.text))
		{
			MonoSingleton<UIPlayerProfileHandler>.Instance.PublishWallPost(member.MemberId, messageLabel.text, entryPoint);
		}
		OnClose(sender);
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
