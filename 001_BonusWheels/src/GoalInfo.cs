// One daily goal: a challenge of the ChallengeTracker (kind, target, machine) and how the goals window shows it.
public class GoalInfo
{
	public ChallengeType type;
	public decimal target;
	public string machine = string.Empty;
	public int challengeId;
	public bool completed;
	public GoalUIType uiType;
	public string description = string.Empty;
	public string buttonDescription = string.Empty;
}
