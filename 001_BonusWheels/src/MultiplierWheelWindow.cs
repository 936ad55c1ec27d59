/*
 * OnEnable fills the labels from the manager's bound feature and shows only the spin button. A
 * spin hides that button, waits spinTime, then rolls through MultiplierWheelManager.Spin and
 * reveals collect. Collecting switches the window off, and OnDisable closes the binding.
 */
using System.Collections;
using UnityEngine;

// The multiplier wheel's window: the feature's prize, a spin that multiplies it, and collect, which closes the window
// and hands the prize back. After a big win it also ends the big win that it followed.
public class MultiplierWheelWindow : MonoBehaviour
{
	public float spinTime = 2f;

	public UILabel featureNameLabel;
	public UILabel winTypeLabel;
	public UILabel amountLabel;
	public UILabel multiplierLabel;
	public GameObject spinButton;
	public GameObject collectButton;
	public GameObject collectionDisplay;

	/// <summary>
	/// Stops a second tap from starting another roll; it is reset each time the window opens.
	/// </summary>
	private bool spun;

	private void Start()
	{
		UIEventListener.Get(spinButton).onClick += OnSpin;
		UIEventListener.Get(collectButton).onClick += OnCollect;
	}

	private void OnEnable()
	{
		spun = false;
		featureNameLabel.text = MultiplierWheelManager.FeatureName;
		winTypeLabel.text = MultiplierWheelManager.FeatureWinType;
		amountLabel.text = MultiplierWheelManager.InitialAmount.ToString(Game.numberFormatInt);
		multiplierLabel.text = string.Empty;
		NGUITools.SetActive(spinButton, true);
		NGUITools.SetActive(collectButton, false);
		NGUITools.SetActive(collectionDisplay, MultiplierWheelManager.ShowsCollection);
	}

	private void OnSpin(GameObject button)
	{
		if (spun)
		{
			return;
		}
		spun = true;
		NGUITools.SetActive(spinButton, false);
		StartCoroutine(Spinning());
	}

	private IEnumerator Spinning()
	{
		// Switching the object off during this wait stops the coroutine, so Spin never runs and
		// the unmultiplied prize is handed back.
		yield return new WaitForSeconds(spinTime);
		decimal reward = MultiplierWheelManager.Spin();
		multiplierLabel.text = "x" + MultiplierWheelManager.LastMultiplierValue;
		amountLabel.text = reward.ToString(Game.numberFormatInt);
		NGUITools.SetActive(collectButton, true);
	}

	private void OnCollect(GameObject button)
	{
		NGUITools.SetActive(gameObject, false);
	}

	private void OnDisable()
	{
		// This runs on any disable, not only collect. Close is false when nothing is bound, so the
		// full-screen and big-win steps run once per binding.
		if (!MultiplierWheelManager.Close())
		{
			return;
		}
		if (FullScreenManager.Instance && FullScreenManager.isFullScreenView)
		{
			FullScreenManager.Instance.GoFullScreen(false, false);
		}
		if (MonoSingleton<ReelsManager>.Instance != null)
		{
			MonoSingleton<ReelsManager>.Instance.OnBigWinComplete();
		}
	}
}
