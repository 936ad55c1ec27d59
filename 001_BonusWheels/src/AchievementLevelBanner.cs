using System;
using UnityEngine;

// An achievement toast: the achievement level reached (the notification's "level").
public class AchievementLevelBanner : MonoBehaviour
{
	public UILabel levelLabel;

	public void Setup(Notification notification)
	{
		levelLabel.text = string.Format(Localization.Localize("achievement_level_reached", "ACHIEVEMENT LEVEL {0}!"), notification.data.ContainsKey("level") ? Convert.ToInt32(notification.data["level"]) : 1);
		Destroy(gameObject, 6f);
	}
}
