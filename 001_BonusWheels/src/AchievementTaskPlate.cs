/*
 * Fills one achievement task row. It sets the localized description, shows the checkmark and a
 * purple background when the task is completed, and a brown background otherwise. The set flag is
 * true once the row is filled and is cleared each time the object is disabled.
 */
using UnityEngine;

public class AchievementTaskPlate : MonoBehaviour
{
	const string brownBtnSpriteName = "BrownButton";
	const string purpleBtnSpriteName = "PurpleButton";

	[SerializeField] UILabel descriptionLabel;
	[SerializeField] GameObject checkmark;
	[SerializeField] UISprite BgSprite;

	public void Setup(AchievementTask task)
	{
		completed = task.completed;
		descriptionLabel.text = AchievementTask.GetDescriptionForTask(task);
		NGUITools.SetActive(checkmark, completed);

		BgSprite.spriteName = completed == true ? purpleBtnSpriteName : brownBtnSpriteName;

		set = true;
	}

	public bool set = false;

	bool completed = false;

	void OnDisable()
	{
		set = false;
	}
}
