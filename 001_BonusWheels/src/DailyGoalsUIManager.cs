/*
 * Tracks which daily goals and goal tiers are complete and turns a newly finished goal into queued
 * toast notifications. Goals are read from the DailyGoalsManager singleton by flat index. Each run
 * of GOALS_IN_GROUP consecutive indices forms one tier, and a tier's enum value equals its group
 * number. Init rebuilds both completed lists from the manager's current state, and
 * ShowToastNotification runs it lazily before SendJustCompleted. Static helpers configure and
 * dispatch goal buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DailyGoalsUIManager : MonoSingletonSelfGenerating<DailyGoalsUIManager>
{
	private bool initialized = false;

	private List<DailyGoalTierManager.DailyGoalTier> completedTiers = new List<DailyGoalTierManager.DailyGoalTier>();

	private List<GoalInfo> completedGoals = new List<GoalInfo>();

	private static Color fbTwitBGColor = new Color(0.314f, 0.478f, 0.847f);

	public bool AllGroupsComplete
	{
		get
		{
			// Relies on completedTiers holding no duplicates, which AddCompleteGroup keeps.
			return completedTiers.Count == DailyGoalsManager.GROUP_COUNT;
		}
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnTaskCompleted");
	}
	
	void Start()
	{	
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.RefreshDailyGoals();
	}

	public void ShowToastNotification(GoalInfo goalInfo, int index)
	{
		if(!initialized) Init();

		SendJustCompleted(goalInfo, index);
	}

	public void Init(bool reInit = false)
	{
		// Runs only the first time unless reInit is set; the rebuild clears both lists before
		// refilling them.
		if(initialized && !reInit) return; 

		completedGoals.Clear();
		completedTiers.Clear();

		SetCompletedGoalsAndTiers();
	}

	void SetCompletedGoalsAndTiers()
	{
		int groupCounter 		= -1;
		int goalsInGroup 		= 0;
		
		for(int i = 0; i < DailyGoalsManager.GROUP_COUNT * DailyGoalsManager.GOALS_IN_GROUP; ++i)
		{
			if(i%DailyGoalsManager.GOALS_IN_GROUP == 0)
			{
				++groupCounter;
				goalsInGroup 	= 0;
			}
			
			GoalInfo goal = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);

			if(goal.completed)
			{
				AddCompletedGoal(goal);
				
				++goalsInGroup;
				
				// goalsInGroup resets at each group start and counts only completed goals, so it
				// reaches GOALS_IN_GROUP only when every goal of the group is done. With 3 goals
				// per group, group 1 completes at index 5 if indices 3 to 5 are all completed.
				bool completed = goalsInGroup % DailyGoalsManager.GOALS_IN_GROUP == 0;
				
				if(completed)
				{
					DailyGoalTierManager.DailyGoalTier tier = (DailyGoalTierManager.DailyGoalTier)( groupCounter );

					AddCompleteGroup(tier);	
				}
			}
		}

		initialized = true;
	}

	void SendJustCompleted(GoalInfo goalInfo, int index)
	{
		// Integer division maps a goal to its tier: with 3 goals per group, index 7 gives tier 2.
		int tierReference = index/DailyGoalsManager.GOALS_IN_GROUP;

		DailyGoalTierManager.DailyGoalTier tier = (DailyGoalTierManager.DailyGoalTier)( tierReference);
		
		AddCompletedGoal(goalInfo);
		
		// For an already completed tier, all the toasts below are skipped and only the goal is
		// recorded.
		if(!completedTiers.Contains(tier))
		{
			int completedGoalsInGroup 	= 0;

			int sIndex = tierReference*DailyGoalsManager.GOALS_IN_GROUP;

			for(int i = sIndex; i < sIndex + DailyGoalsManager.GOALS_IN_GROUP; ++i )
			{
				if(MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i).completed)
				{
					completedGoalsInGroup++;
				}
			}
			
			// The tier completes only if the manager already reports every goal in the group,
			// including this one, as completed.
			if(completedGoalsInGroup == DailyGoalsManager.GOALS_IN_GROUP)
			{
				MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.collectReward((int)tier,0);
				AddCompleteGroup(tier);
				
				Hashtable messageData = new Hashtable();
				messageData.Add("tier", tier);
				
				Notification notification = new Notification(null, "dailygoal", messageData);
				
				MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue( notification, 50);
				
				GoalInfoPair nextGoal = MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.GetNextUncompletedGoal();
				
				// AllGroupsComplete is checked after the tier was added above, so finishing the
				// last tier sends the all-complete toast instead of a next-goal toast.
				if(!MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AllGroupsComplete && nextGoal != null && nextGoal.goal != null)
				{
					messageData = new Hashtable();
					messageData.Add("goal", nextGoal);			
					
					notification = new Notification(null, "dailygoal", messageData);
					
					MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(notification, 60);				
				}
				else
				{
					messageData = new Hashtable();
					messageData.Add("complete", true);			
					
					notification = new Notification(null, "dailygoal", messageData);
					
					MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(notification, 60);
					
				}			}
			
			Hashtable data = new Hashtable();
			data.Add("goal", new GoalInfoPair(goalInfo, index));
			
			Notification not = new Notification(null, "dailygoal", data);
			
			// The finished goal's own toast is queued whether or not its tier completed.
			MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(not, 40);		}
	}

	public void AddCompleteGroup(DailyGoalTierManager.DailyGoalTier tier)
	{	
		if(completedTiers.Contains(tier)) return;

		completedTiers.Add(tier);
	}

	public void ClearGroups()
	{
		completedTiers.Clear();
		completedGoals.Clear();
	}

	public void AddCompletedGoal(GoalInfo goal)
	{
		if(completedGoals.Contains(goal)) return;

		completedGoals.Add(goal);
	}

	public GoalInfoPair GetNextUncompletedGoal()
	{
		// With no uncompleted goal left, the pair keeps a null goal and index 0, so callers must
		// check goal, as SendJustCompleted does.
		GoalInfoPair pair = new GoalInfoPair();
		
		for(int i = 0; i < DailyGoalsManager.GROUP_COUNT * DailyGoalsManager.GOALS_IN_GROUP; i++)
		{
			GoalInfo goal = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
			
			if(!goal.completed)
			{
				pair.SetPair(goal, i);
				return pair;
			}
		}

		return pair;
	}

	public class GoalInfoPair
	{
		public GoalInfo goal;
		public int index;

		public GoalInfoPair()
		{
			SetPair(null, 0);
		}

		public GoalInfoPair(GoalInfo gi, int i)
		{
			SetPair(gi, i);
		}

		public void SetPair(GoalInfo gi, int i)
		{
			goal = gi;
			index = i;
		}
	}

	#region Button Setting
	
	public static void DailyGoalButtonOnClick(GoalInfo info)
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.DispatchAction(info);	
	}
	
	public static void SetupButton(ref NiceButton button, ref UISprite buttonBG, GoalInfo info)
	{
		// The button is hidden while it is restyled and is shown at the end only for types that
		// set showButton; any type not listed stays hidden.
		bool showButton = false;
		button.gameObject.SetActive(showButton);
		
		switch(info.uiType)
		{
			case GoalUIType.DefaultButton:
				showButton = true;
				button.buttonStyle = NiceButton.ButtonStyle.Secondary;
				break;				
			case GoalUIType.MachineButton:
				showButton = true;
				button.buttonStyle = NiceButton.ButtonStyle.Default;
				break;				
			case GoalUIType.StoreButton :
				showButton = true;
				button.label.text = Localization.Localize("store_upper", "STORE");
				button.buttonStyle = NiceButton.ButtonStyle.Important;
				break;				
			case GoalUIType.FacebookButton :
			case GoalUIType.TwitterButton  :
                showButton = true;
                button.label.text = info.buttonDescription;
                button.buttonStyle = NiceButton.ButtonStyle.None;
                // Both social types keep the style None and get the fixed blue background tint
                // from fbTwitBGColor.
                buttonBG.color = fbTwitBGColor;
				break;				
			case GoalUIType.Text:
				showButton = false;
				break;
		}
		
		// Every type except StoreButton takes its label from buttonDescription; the store keeps
		// its localized STORE text.
		if(info.uiType != GoalUIType.StoreButton) button.label.text = info.buttonDescription;
		button.UpdateColorTheme();
		button.gameObject.SetActive(showButton);
	}
	
	#endregion
}
