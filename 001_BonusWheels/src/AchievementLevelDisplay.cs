using UnityEngine;

// A profile's achievement level: its icon and name. UpdateProfile(-1) shows the profile's own level.
public class AchievementLevelDisplay : MonoBehaviour
{
	[SerializeField] private AchievementLevelIcon levelIcon;
	[SerializeField] private UILabel levelNameLabel;

	public PlayerProfile Profile { get; set; }

	public void UpdateProfile(int levelIndex)
	{
		AchievementLevelingManager manager = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance;
		if (levelIndex < 0)
		{
			levelIndex = Profile == null || Profile.me ? manager.CurrentLevelIndex : Profile.AchievementLevel;
		}
		if (levelIcon != null)
		{
			levelIcon.SetLevel(levelIndex);
		}
		levelNameLabel.text = manager.GetLevelNameForIndex(levelIndex);
	}
}
