/*
 * Awake collects the task plates and wires the close button once. SetupContent positions the
 * flyout. Every OnEnable refills the labels and plates from the achievement manager, so the
 * content is current each time the flyout opens.
 */
using UnityEngine;

// The achievement level in progress and its tasks (on its AchievementTaskPlate children), placed beside what opened it;
// closing it tells the UI handler.
public class AchievementFlyout : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel progressLabel;
	public GameObject closeButton;
	public GameObject pointer;

	private AchievementTaskPlate[] taskPlates;

	void Awake()
	{
		// Inactive children are included, so plates hidden for an earlier level can be shown
		// again.
		taskPlates = GetComponentsInChildren<AchievementTaskPlate>(true);
		UIEventListener.Get(closeButton).onClick += Close;
	}

	public void SetupContent(LogicTransform setup)
	{
		transform.localPosition = setup.position;
		transform.localScale = setup.scale;
		NGUITools.SetActive(closeButton, setup.withCloseButton);
		NGUITools.SetActive(pointer, setup.withPointer);
		pointer.transform.localPosition = setup.tabPosition;
	}

	void OnEnable()
	{
		AchievementLevelingManager manager = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance;
		AchievementLevel level = manager.LevelInProgress;
		levelLabel.text = level.Name;
		progressLabel.text = manager.GetProgress();
		for (int i = 0; i < taskPlates.Length; i++)
		{
			// Plates past the level's task count stay hidden: with 5 plates and 3 tasks, plates 0
			// to 2 show.
			NGUITools.SetActive(taskPlates[i].gameObject, i < level.tasks.Length);
			if (i < level.tasks.Length)
			{
				taskPlates[i].Setup(level.tasks[i]);
			}
		}
	}

	void OnDisable()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCloseAchievementFlyout");
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
