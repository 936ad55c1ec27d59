/*
 * Win window that shows the challenge reward and, on Collect, credits that reward to the player
 * and hides itself.
 */
using UnityEngine;

public class FastFortuneSuccess : MonoBehaviour
{
    [SerializeField] private UILabel amountLabel;
	[SerializeField] GameObject collectButton;
	
	
    void Awake()
    {
		UIEventListener.Get(collectButton).onClick += OnCollectButtonClicked;
    }


	void OnEnable()
	{
        amountLabel.text = MonoSingleton<FastFortuneChallenge>.Instance.WinReward.ToString(Game.numberFormatInt);
	}


	#region UI Events
	private void OnCollectButtonClicked(GameObject sender)
	{
		// Credits WinReward as read at click time, tagged with the FastFortune source.
		MonoSingleton<PlayerScore>.Instance.AddCredits(MonoSingleton<FastFortuneChallenge>.Instance.WinReward, 0, false, true, "FastFortune");
		NGUITools.SetActive(gameObject, false);
	}
	#endregion
}
