/*
 * Out-of-time window that shows the missed reward and the progress reached, anchored to the
 * challenge HUD. Closing also hides the HUD; Add Time opens the FastFortuneGetChips offer, which
 * can resume the run.
 */
using UnityEngine;


public class FastFortuneOutOfTimePrompt : MonoBehaviour
{
	[SerializeField] private UILabel amountLabel;
	[SerializeField] private GameObject ootCloseButton;
	[SerializeField] private GameObject addTimeButton;
	[SerializeField] private WorldToScreenSpaceAnchor spaceAnchor;
	[SerializeField] private UISlider[] progressSliders = new UISlider[2];


	void Awake()
	{
		UIEventListener.Get(addTimeButton).onClick += OnClickAddTime;
		UIEventListener.Get(ootCloseButton).onClick += OnClickCloseOOT;
	}


	void OnEnable()
	{
		UpdateUI();
	}


	#region UI Events
	private void UpdateUI()
	{
		amountLabel.text = MonoSingleton<FastFortuneChallenge>.Instance.WinReward.ToString(Game.numberFormatInt);
		// These sliders take the raw ratio, without the HUD's minimum, so zero progress shows
		// empty.
		SetSlider(MonoSingleton<FastFortuneChallenge>.Instance.ProgressPercent);
		spaceAnchor.anchorTo = MonoSingleton<FastFortuneChallengeManager>.Instance.transform;
		spaceAnchor.Anchor();
	}

	private void OnClickCloseOOT(GameObject sender)
	{
		MonoSingleton<FastFortuneChallengeManager>.Instance.ToggleHUD(false);
		NGUITools.SetActive(gameObject, false);
	}

	private void OnClickAddTime(GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneGetChips>(128);
		NGUITools.SetActive(gameObject, false);
	}


	private void SetSlider(float value)
	{
		for(int i = 0; i < progressSliders.Length; i++)
		{
			progressSliders[i].sliderValue = value;
		}
	}
	#endregion
}
