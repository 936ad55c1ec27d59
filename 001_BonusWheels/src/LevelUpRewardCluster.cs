/*
 * Fills the level-up reward window. Init computes the reward, shows each optional section that has
 * a reference and whose economy flag is set, and schedules the coin stack payoff after
 * coinstackDelay unless a section turned it off. Sections for avalanche, max bet and ruby worth
 * each clear showCoinStacks; the bonus collect section does not. InitMapReward is a separate entry
 * that always schedules the payoff. PlayCoinStack runs through Invoke by its string name, so
 * renaming it silently stops the payoff.
 */
using UnityEngine;

public class LevelUpRewardCluster : MonoBehaviour
{
	public GeneralCoinStackManager coinStackManager;
	public CountUpLabel rewardCountUpLabel;
	public UILabel freeCurrencyLabel;

	public GameObject avalancheGroup;
	public CountUpLabel avalancheRewardLabel;

	public GameObject maxBetGroup;
	public CountUpLabel maxBetRewardLabel;

	public GameObject rubyGroup;
	public CountUpLabel rubyWorthLabel;
	public UILabel rubyPreviousWorthLabel;
	private string previousRubyWorth = "30";
	public float coinstackDelay = 0.5f; 

	public GameObject bonusCollectGroup;
	public CountUpLabel bounsCollectRewardLabel;

	public GameObject regularCoinGroup;
	private bool showRegularCoinGroup;
	private bool showCoinStacks = true;

	[HideInInspector]
	public decimal currentReward;

	public bool IsShowingCoinStacks
	{
		get
		{
			return showCoinStacks;
		}
	}

	/// <summary>
	/// Should be called each time the levelup window is opened.
	/// </summary>
	public void Init()
	{
		// The base level bonus is doubled while the double-reward special is active: a bonus of
		// 500 gives 1000.
		int difference = SpecialsManager.IsActive(SpecialsManager.double_levelup_reward) ? 2 : 1;

		currentReward = Economy.levelCreditBonus * difference;
		// Reset before the sections run, so a window reopened without the avalanche, max bet or
		// ruby sections plays its coin stack again.
		showCoinStacks = true;

		freeCurrencyLabel.text = "Free " + App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName + "!";

		// Without a separate regular coin group the main label is filled here; otherwise
		// SetActiveRegularCoinGroup fills it when shown.
		if (regularCoinGroup == null)
			rewardCountUpLabel.SetText(currentReward, 0);

		if (avalancheGroup != null)
			SetActiveAvalanche(Economy.incLevelCreditAvalanche);

		if (maxBetGroup != null)
			SetActiveMaxBet(Economy.incMaxBet && Economy.mustDisplayMaxBetIncrease);

		if (rubyGroup != null)
			SetActiveRubyWorth(Economy.incRubyPerSymbol);

		if (bonusCollectGroup != null)
			SetActiveBonusCollect(Economy.incPeriodicBonus);

		if (showCoinStacks)
		{
			// Cancels a payoff still pending from an earlier open, so reopening quickly does not
			// play it twice.
			CancelInvoke();
			//Run a coinstack payoff when the levelup window opens
			Invoke("PlayCoinStack", coinstackDelay);

		}
	}

	/// <summary>
	/// Initializes Map Reward view
	/// </summary>
	public void InitMapReward()
	{
		CancelInvoke();
		//Run a coinstack payoff when the levelup window opens
		Invoke("PlayCoinStack", coinstackDelay);

		// With doubleCredits on, the player's current credits are shown as the reward instead of
		// the level bonus.
		currentReward = Economy.doubleCredits ? App.Player.credits : Economy.levelCreditBonus;
		rewardCountUpLabel.SetText(currentReward, 0);
	}

	private void PlayCoinStack()
	{
		if(coinStackManager == null)
		{
			Debug.LogWarning("LevelUpRewardCluster.InitMapReward():PlayCoinStack()::coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks");
			return;
		}

		NGUITools.SetActive(coinStackManager.gameObject, true);
		coinStackManager.PlayDefaultStackAnimation();
	}

	public void SetActiveCoinStackManager(bool isActive)
	{
		if(coinStackManager == null)
		{
			Debug.LogWarning("coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks");
			return;
		}
		NGUITools.SetActive(coinStackManager.gameObject, isActive);
	}

	public void CashOutStacks()
	{
		if(coinStackManager == null)
		{
			Debug.LogWarning("coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks.");
            return;
        }
        coinStackManager.CashOutStacks();
    }


    void SetActiveRegularCoinGroup(bool isActive)
	{
		if (regularCoinGroup == null)
			return;

		NGUITools.SetActive(regularCoinGroup, isActive);

		if (isActive)
			rewardCountUpLabel.SetText(currentReward, 0);
	}

	void SetActiveAvalanche(bool isActive)
	{
		// The regular coin group and the avalanche group are shown as opposites.
		SetActiveRegularCoinGroup(!isActive);

		NGUITools.SetActive(avalancheGroup, isActive);

		if (isActive)
		{
			showCoinStacks = false;
			avalancheRewardLabel.SetText(currentReward, 0);
		}
	}

	void SetActiveMaxBet(bool isActive)
	{
		NGUITools.SetActive(maxBetGroup, isActive);

		if (isActive)
		{
			showCoinStacks = false;
			// Shows the highest bet times the selected line count: a top bet of 100 on 20 lines
			// gives 2000.
			maxBetRewardLabel.SetText(Economy.getBet(Economy.getBetCount() - 1) * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);
		}
	}

	void SetActiveRubyWorth(bool isActive)
	{
		NGUITools.SetActive(rubyGroup, isActive);

		if (isActive)
		{
			showCoinStacks = false;
			rubyWorthLabel.SetText(Economy.maxRubyPerSymbol);
			rubyPreviousWorthLabel.text = Economy.lastMaxRubyPerSymbol.ToString(Game.numberFormatInt);
		}
	}

	void SetActiveBonusCollect(bool isActive)
	{
		NGUITools.SetActive(bonusCollectGroup, isActive);

		if (isActive)
		{
			bounsCollectRewardLabel.SetText(Economy.periodicCreditBonus);
		}
	}
}
