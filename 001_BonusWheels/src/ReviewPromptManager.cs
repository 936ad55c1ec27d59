/*
 * Adds and removes the review prompt button on the machine slider and decides whether the prompt
 * may appear. ReviewPromptManager registers itself once with FD so the actions named in
 * ReviewPromptFDConst can be executed by name, as ReviewPromptWindow does after a rating is
 * submitted.
 */
using UnityEngine;

public class ReviewPromptFDConst
{
	public const string tryAddingSliderButton = "TryReviewPromptButtonAddition";

	public const string destroyReviewPromptButton = "DestroyReviewPromptButton";
}

public class ReviewPromptManager : MonoBehaviour, IFeature
{
	/// <summary>
	/// Reference to the ReviewPromptMachineButton.
	/// </summary>
	private GameObject ReviewPromptMachineButton_ref;

	/// <summary>
	/// Actual instance resulted from instantiation of ReviewPromptMachineButton.
	/// </summary>
	private GameObject ReviewPromptMachineButton_Instance;

	/// <summary>
	/// Static, so only the first instance to wake registers with FD; later instances skip
	/// registration.
	/// </summary>
	private static bool initialized = false;

	void Awake()
	{
		if (initialized)
			return;

		FD.RegisterManager(this);
		initialized = true;
	}

	[FeatureAction]
	public void TryReviewPromptButtonAddition(GameObject gridObject)
	{
		// Loads the prefab only while neither the prefab nor an instance exists, then adds at most
		// one instance under gridObject. The button stays hidden while high-roller mode is on.
		if(ReviewPromptMachineButton_Instance==null && ReviewPromptMachineButton_ref==null)
		{
			ReviewPromptMachineButton_ref = SlotsResources.Load<GameObject>("NotAutoLoaded/ReviewPromptMachineButton", ".prefab");
		}

        if (ReviewPromptMachineButton_Instance == null)
        {
            ReviewPromptMachineButton_Instance = NGUITools.AddChild(gridObject, ReviewPromptMachineButton_ref);
        }	
        if (ReviewPromptMachineButton_Instance != null)
            NGUITools.SetActive(ReviewPromptMachineButton_Instance, !HighRollerManager.isEnabled);
	}

	[FeatureAction]
	public void DestroyReviewPromptButton()
	{
		if (ReviewPromptMachineButton_Instance != null)
		{
			NGUITools.SetActive(ReviewPromptMachineButton_Instance, false);
			// The button disappears immediately while the object itself is destroyed after one
			// second; the slider then returns to its leftmost machine.
			Destroy(ReviewPromptMachineButton_Instance, 1);
		}
		MonoSingleton<MachineButtonSliderController>.Instance.setToLeftmostMachine();
	}

	/// <summary>
	/// False once the player has rated, or while the feature is still locked.
	/// </summary>
	public bool IsAvailable {
		get {
			bool check_bool = FeatureLocker.IsFeatureUnlocked(
                FeatureLockerConfig.FeatureNames.REVIEW_PROMPT_C,
				6,
				true);
			if(!check_bool || HasRatedApp)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Stored as 0 or 1 under the same PlayerPrefs key that ReviewPromptWindow.HasRatedApp uses, so
	/// each property sees the other's writes.
	/// </summary>
	public static bool HasRatedApp {
		get {
			return PlayerPrefs.GetInt("ratings_has_rated", 0) > 0;
		}
		set {
			int has_rated = value ? 1 : 0;
			PlayerPrefs.SetInt("ratings_has_rated", has_rated);
			Debug.LogWarning("set HasRatedApp to " + value + " " + has_rated);
		}
	}
}
