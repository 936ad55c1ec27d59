/*
 * Every enable resets the window to the feedback prompt. Either answer sets
 * VipRecognitionFeedback.HasPromptedFeedback so the popup is not offered again; "no" closes the
 * window and "yes" swaps to the thank-you prompt.
 */
using UnityEngine;

public class VipFeedbackPopup : MonoBehaviour
{
	[SerializeField] private GameObject feedbackPrompt;
	[SerializeField] private GameObject thankYouPrompt;

	private void OnEnable()
	{
		NGUITools.SetActive(feedbackPrompt, true);
		NGUITools.SetActive(thankYouPrompt, false);
	}

	private void noFeedback()
	{
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(this.gameObject, false);
	}

	private void yesFeedback()
	{
		VipRecognitionFeedback.HasPromptedFeedback = true;
		NGUITools.SetActive(thankYouPrompt, true);
		NGUITools.SetActive(feedbackPrompt, false);
	}
}
