/*
 * Shows the in-progress achievement level icon with "completed/total" task progress. For another
 * player's profile it shows only the icon for that player's level plus one. Refresh blanks the
 * progress and turns the flyout off once the local in-progress level has no tasks left. A click
 * opens the Profile flyout only while FlyoutEnabled is set and tasks remain.
 */
using UnityEngine;

public class AchievementNextLevelDisplay : MonoBehaviour
{
	public bool FlyoutEnabled { get; set; }

	[SerializeField] private UILabel progressLabel;
	[SerializeField] private AchievementLevelIcon levelIcon;

	public void UpdateProfile(PlayerProfile profile = null)
	{
		if (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance == null)
		{
			return;
		}
		if(profile != null && !profile.me)
		{
			// cant expect progress from other guys - but if they have a different achieveemnt level, show it
			Refresh(string.Empty, profile.AchievementLevel + 1);
		}
		else
		{
			Refresh(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.GetProgress(), MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgressIndex);
		}
	}

	private void Refresh(string progress, int levelIndex)
	{
		// This reads the local player's in-progress level even when another player's profile is
		// shown.
		if (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks.Length <= 0)
		{
			// no more challenges... don't show any progress
			progress = string.Empty;
			// Only ever cleared here, so showing the flyout again depends on code that sets
			// FlyoutEnabled back to true.
			FlyoutEnabled = false;
		}

		progressLabel.text = progress;
		levelIcon.SetLevel(levelIndex);
	}

	void OnClick()
	{
		if ((FlyoutEnabled == false) || MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks.Length <= 0)
		{
			return;
		}

		MonoSingletonSelfGenerating<AchievementLevelUIHandler>.Instance.ShowFlyout(this.gameObject, AchievementLevelUIHandler.FlyoutPoint.Profile);
	}
}
