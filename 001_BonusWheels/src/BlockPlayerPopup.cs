/*
 * Switch popup for blocking the player whose profile UIPlayerProfileHandler is showing. Each
 * enable reads that player's block state from SocialManager and places the switch knob to match.
 * Clicks flip only the local state. On close, a block or unblock request goes to SocialManager
 * only if the local state differs from its current answer.
 */
using UnityEngine;

public class BlockPlayerPopup : MonoBehaviour
{ 
	public UILabel PlayerNameLabel;
	public GameObject Button;

	public GameObject OnText;
	public GameObject OffText;
	public GameObject Switch;
	public GameObject CloseButton;

	private bool blockStatusOn = false;
	private PlayerProfile currentPlayerProfile;
	/// <summary>
	/// Knob x-offset: +53 when blocked and −53 when not; the knob keeps its y and z.
	/// </summary>
	private float ButtonXPos = 53f;

	void Awake()
	{
		UIEventListener.Get(Switch).onClick += OnClickSwitch;
		UIEventListener.Get(CloseButton).onClick += ClosePopup;
	}
	
	void OnEnable()
	{
		// Without a profile handler, the popup keeps the previous player's name and state.
		if (MonoSingleton<UIPlayerProfileHandler>.Instance == null)
			return;
		currentPlayerProfile = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile;
		PlayerNameLabel.text = currentPlayerProfile.name;
		UpdateBlockStatus();
	}

	void UpdateBlockStatus()
	{
		blockStatusOn = MonoSingletonSelfGenerating<SocialManager>.Instance.IsBlockedPlayer(currentPlayerProfile.MemberId);
		SwitchOnOffButton();
	}

	void SwitchOnOffButton()
	{
		if (blockStatusOn)
		{
			NGUITools.SetActive(OffText, false);
			NGUITools.SetActive(OnText, true);	
			Button.transform.localPosition = new Vector3(ButtonXPos, Button.transform.localPosition.y, Button.transform.localPosition.z);
		}
		else
		{
			NGUITools.SetActive(OffText, true);
			NGUITools.SetActive(OnText, false);
			Button.transform.localPosition = new Vector3(-ButtonXPos, Button.transform.localPosition.y, Button.transform.localPosition.z);
		}
	}

	void OnClickSwitch(GameObject sender = null)
	{		
		blockStatusOn = ! blockStatusOn;
		SwitchOnOffButton();
	}

	void ClosePopup(GameObject sender = null)
	{
		// Comparing with SocialManager's current state avoids a request when the switch ends where
		// it started, for example after two clicks.
		if (blockStatusOn != MonoSingletonSelfGenerating<SocialManager>.Instance.IsBlockedPlayer(currentPlayerProfile.MemberId))
		{
			SendBlockStatus();
		}
		// Deactivates the popup's own object, so the next enable reloads the state.
		NGUITools.SetActive(this.gameObject, false);
	}

	void SendBlockStatus()
	{
		if (blockStatusOn)
		{
			MonoSingletonSelfGenerating<SocialManager>.Instance.BlockMember(currentPlayerProfile.MemberId);
		}
		else
		{
			MonoSingletonSelfGenerating<SocialManager>.Instance.UnblockMember(currentPlayerProfile.MemberId);
		}
	}
}
