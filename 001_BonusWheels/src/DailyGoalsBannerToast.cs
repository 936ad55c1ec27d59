/*
 * Fills the two labels of a daily goals toast from one notification's data and destroys the toast
 * six seconds later. A "tier" entry takes precedence over the goal, and a missing or empty goal
 * pair falls to the all-complete text.
 */
using System;
using UnityEngine;

// A daily goals toast: a completed tier ("tier"), a goal done or the next one ("goal"), or all goals done ("complete").
public class DailyGoalsBannerToast : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messageLabel;

	public void Setup(Notification notification)
	{
		DailyGoalsUIManager.GoalInfoPair pair = notification.data["goal"] as DailyGoalsUIManager.GoalInfoPair;
		if (notification.data.ContainsKey("tier"))
		{
			titleLabel.text = Localization.Localize("daily_goals", "DAILY GOALS");
			// The tier arrives zero-based and is shown counting from one, so tier 0 reads "TIER 1
			// COMPLETE!".
			messageLabel.text = string.Format(Localization.Localize("daily_goal_tier_complete", "TIER {0} COMPLETE!"), Convert.ToInt32(notification.data["tier"]) + 1);
		}
		else if (pair != null && pair.goal != null)
		{
			titleLabel.text = pair.goal.completed ? Localization.Localize("daily_goal_complete", "GOAL COMPLETE!") : Localization.Localize("daily_goal_next", "NEXT GOAL");
			messageLabel.text = pair.goal.description;
		}
		else
		{
			titleLabel.text = Localization.Localize("daily_goals", "DAILY GOALS");
			messageLabel.text = Localization.Localize("daily_goals_all_complete", "ALL GOALS COMPLETE!");
		}
		// The toast is not reused; every call schedules its own destruction.
		Destroy(gameObject, 6f);
	}
}
