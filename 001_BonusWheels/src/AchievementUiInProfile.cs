/*
 * Profile-screen achievement panel. Awake routes clicks on its own object to OpenFlyout, and every
 * enable calls UpdateAchievementUI. Both of these methods are empty.
 */
using UnityEngine;

public class AchievementUiInProfile : MonoBehaviour
{
	public const string DisplayFlyoutInProfile = "DisplayFlyoutInProfile";

	[SerializeField] private AchievementLevelIcon CurrentLevelIcon;
	[SerializeField] private AchievementLevelIcon NextLevelIcon;
	[SerializeField] private UILabel LevelTitleLabel;
	[SerializeField] private UILabel ProgressLabel;
	[SerializeField] private PlayerProfilePopupManager PopupManager;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OpenFlyout;
	}

	void OnEnable()
	{
		UpdateAchievementUI();
	}

	void UpdateAchievementUI()
	{
	}

	// logic

	void OpenFlyout(GameObject sender)
	{
	}
}
