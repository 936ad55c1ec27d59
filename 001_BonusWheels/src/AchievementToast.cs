/*
 * Declares an achievement toast's label and background references and its DisplayFlyoutInScenes
 * notification name; all of its message handlers are empty.
 */
using UnityEngine;

public class AchievementToast : MonoBehaviour
{
	public const string DisplayFlyoutInScenes = "DisplayFlyoutInScenes";

	[SerializeField] UILabel NumberLabel;
	[SerializeField] UILabel DescriptionLabel;
	[SerializeField] GameObject Background;

	private int achvNum = 1;

	void Awake()
	{
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void UpdateToastUI()
	{
	}

	void OnCloseAchievementFlyout(Notification n)
	{
	}

	void OpenFlyout(GameObject sender)
	{
	}
}
