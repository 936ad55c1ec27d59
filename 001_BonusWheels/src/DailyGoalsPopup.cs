/*
 * Shows one tier's goals at a time and opens on the first tier not yet complete. The tabs' own
 * notifications switch tiers through SelectTierTab. Every show and tier switch reads goals through
 * the manager, which may roll a new day first. A goal button runs the goal's action and closes the
 * window.
 */
using System;
using UnityEngine;

// The daily goals window: a tab for each tier and the selected tier's goals, each with its progress, a tick when done and
// the button that helps do it; below, the tier's reward and the time until the goals change. The tier tabs and the goal
// buttons are the window's DailyGoalTierTab and NiceButton children, in order.
public class DailyGoalsPopup : MonoBehaviour
{
	public UILabel[] goalLabels = new UILabel[DailyGoalsManager.GOALS_IN_GROUP];
	public GameObject[] goalTicks = new GameObject[DailyGoalsManager.GOALS_IN_GROUP];
	public UILabel rewardLabel;
	public UILabel timeLabel;
	public GameObject closeButton;

	private DailyGoalTierTab[] tierTabs;
	private NiceButton[] goalButtons;
	private int selectedTier = -1;
	private bool tabsSetUp;

	void Awake()
	{
		// Inactive children are included, so tab i is tier i and button i is slot i of the shown
		// tier.
		tierTabs = GetComponentsInChildren<DailyGoalTierTab>(true);
		goalButtons = GetComponentsInChildren<NiceButton>(true);
		UIEventListener.Get(closeButton).onClick += Close;
		NotificationCenter.DefaultCenter.AddObserver(this, "SelectTierTab");
	}

	void OnEnable()
	{
		DailyGoalsManager manager = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance;
		manager.RefreshDailyGoals();
		int tier = 0;
		// The loop stops at the last tier, so when all tiers are done the last one opens. With
		// tiers 0 and 1 complete, tier 2 opens.
		while (tier < DailyGoalsManager.GROUP_COUNT - 1 && TierComplete(tier))
		{
			tier++;
		}
		for (int i = 0; i < tierTabs.Length; i++)
		{
			DailyGoalTierManager.DailyGoalTier t = (DailyGoalTierManager.DailyGoalTier)i;
			if (tabsSetUp)
			{
				tierTabs[i].CompletedTier(TierComplete(i));
			}
			else
			{
				tierTabs[i].SetupTab(i == tier, TierComplete(i), DailyGoalTierManager.GetLocalizationKey(t), t.ToString(), DailyGoalTierManager.GetColor(t), i == tierTabs.Length - 1);
			}
		}
		if (!tabsSetUp)
		{
			// selectedTier is set here so the first ShowTier has a valid tab to deselect.
			selectedTier = tier;
			tabsSetUp = true;
		}
		ShowTier(tier);
	}

	void Update()
	{
		// Time to the next UTC midnight on the game clock; hours are not wrapped, as in 23:05:09.
		TimeSpan left = DateTimeCheat.UtcNow.Date.AddDays(1) - DateTimeCheat.UtcNow;
		timeLabel.text = string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	void SelectTierTab(Notification notification)
	{
		// The tab sends its tier's name, such as "Silver", which is parsed back to its index.
		ShowTier((int)(DailyGoalTierManager.DailyGoalTier)Enum.Parse(typeof(DailyGoalTierManager.DailyGoalTier), notification.data["tierSelected"].ToString()));
	}

	private bool TierComplete(int tier)
	{
		for (int i = tier * DailyGoalsManager.GOALS_IN_GROUP; i < (tier + 1) * DailyGoalsManager.GOALS_IN_GROUP; i++)
		{
			if (!MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i).completed)
			{
				return false;
			}
		}
		return true;
	}

	private void ShowTier(int tier)
	{
		if (tier != selectedTier)
		{
			tierTabs[selectedTier].SelectTab(false);
			tierTabs[tier].SelectTab(true);
			selectedTier = tier;
		}
		rewardLabel.text = DailyGoalTierManager.GetReward((DailyGoalTierManager.DailyGoalTier)tier).ToString(Game.numberFormatInt);
		for (int i = 0; i < DailyGoalsManager.GOALS_IN_GROUP; i++)
		{
			GoalInfo goal = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(tier * DailyGoalsManager.GOALS_IN_GROUP + i);
			ChallengeTask challenge = ChallengeTracker.Instance.getChallenge(goal.challengeId);
			// Progress shows only for unfinished goals whose challenge target exceeds 1, as "
			// (12/25)".
			string progress = !goal.completed && challenge != null && challenge.target > 1 ? string.Format(" ({0}/{1})", challenge.progress.ToString(Game.numberFormatInt), challenge.target.ToString(Game.numberFormatInt)) : string.Empty;
			goalLabels[i].text = goal.description + progress;
			NGUITools.SetActive(goalTicks[i], goal.completed);
			DailyGoalsUIManager.SetupButton(ref goalButtons[i], ref goalButtons[i].background, goal);
			if (goal.completed)
			{
				goalButtons[i].gameObject.SetActive(false);
			}
			// The handler is assigned rather than added, so showing a tier again replaces the last
			// goal's action.
			UIEventListener.Get(goalButtons[i].gameObject).onClick = sender =>
			{
				DailyGoalsUIManager.DailyGoalButtonOnClick(goal);
				Close(sender);
			};
		}
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
