using UnityEngine;

// The legacy menu's stages: each stage holds the machines of levelsPerStage player levels, one stage shown at a time.
public class StageHandler : MonoSingleton<StageHandler>
{
	public int levelsPerStage = 10;
	public GameObject[] stages;

	private int currentStage;

	public void InitializeMenu()
	{
		currentStage = 0;
		foreach (GameObject stage in stages)
		{
			NGUITools.SetActive(stage, false);
		}
	}

	public int GetStageIndexFromLevel(int level)
	{
		return Mathf.Clamp((level - 1) / levelsPerStage, 0, Mathf.Max(stages.Length - 1, 0));
	}

	public void ShowStage(int index, bool animate)
	{
		currentStage = index;
		for (int i = 0; i < stages.Length; i++)
		{
			NGUITools.SetActive(stages[i], i == index);
			if (animate && i == index)
			{
				TweenAlpha.Begin(stages[i], 0.5f, 1f).from = 0f;
			}
		}
	}

	// Coming back from the next stage shows the one before the player's.
	public void UpdateMenuItems(bool previous)
	{
		if (previous && currentStage > 0)
		{
			ShowStage(currentStage - 1, false);
		}
	}
}
