/*
 * Runs the Atlantis end-of-free-spins bonus panel. When a spin ends, minigame symbols on the reels
 * launch pooled fliers along a three-point path. On the last free spin, the collected bonus
 * symbols are then counted down one at a time, and the total-won label climbs to the full
 * free-spin payout. The steps are chained with Invoke timers, and the shared counter
 * currBonusLeftToAdd links the label math to the countdown. When the counter reaches zero, the
 * free-spin summary is shown and the panel hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlantisCityStarsBonus : MonoBehaviour
{
    [SerializeField]
    private UILabel spinsRemainingLabel;

    // Coin related
    [SerializeField]
    private CountUpLabel totalWonLabel;

    [SerializeField]
    private UILabel freeSpinBonusLabel;

    [SerializeField]
    private FlyToTarget flyingMGprefab;

    [SerializeField]
    private GameObject flyingMGParentGroup;

    [SerializeField]
    private Transform flyingMGMidPoint;

    [SerializeField]
    private Transform flyingMGFlyToEnd;

    [SerializeField]
    private AtlantisStarAnimationHandler animationHandler;

    public GameObject freeSpinCoinDestination;

    private const float TIME_FOR_COINS_TO_FLY_IN = 1.75f;

    private SlotsEngine slotsEngine;
    private AtlantisSlotMachine atlantisMachine;
    /// <summary>
    /// Bonus symbols not yet counted in. It is set on the last free spin and lowered once per
    /// animation step, and UpdateLabelsEndSpin holds back that share of the extra bonus.
    /// </summary>
    private int currBonusLeftToAdd;
    /// <summary>
    /// One flier per reel cell, so reels × rows entries. The list is filled in Start and indexed
    /// row-major by PlayGetBonusFromReelAnimation.
    /// </summary>
    private List<FlyToTarget> flyingMGList = new List<FlyToTarget>();
    private Vector3[] flyingPath;


    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdateBonusLabel");

        this.slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
        this.atlantisMachine = this.slotsEngine.machine as AtlantisSlotMachine;
    }

    private void Start()
    {
        for (int j = 0; j < this.atlantisMachine.numberOfReels; j++)
        {
            for (int i = 0; i < this.atlantisMachine.numberOfRows; i++)
            {

                GameObject instObj = NGUITools.AddChild(this.flyingMGParentGroup, this.flyingMGprefab.gameObject);
                FlyToTarget go = instObj.GetComponent<FlyToTarget>();
                flyingMGList.Add(go);
            }
        }
    }

    private void OnEnable()
    {
        this.UpdateTotalWinningLabel();
        this.UpdateBonusLabel();

        // On the first enable this runs before Start, so the pool is still empty and the loop does
        // nothing.
        for (int i = 0; i < this.flyingMGList.Count; i++)
        {
            NGUITools.SetActive(this.flyingMGList[i].gameObject, false);
        }
    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    // Related to when you win sticky wilds. Number of free spins you get.
    public void SetSpinsRemainingLabel(int spins)
    {
        this.spinsRemainingLabel.text = spins.ToString();
    }

    private void OnSpinEnded()
    {
        bool doesAnimationPlay = this.PlayGetBonusFromReelAnimation();

        // Check to see if the current spin is the last free spin; if so:
        // add the bonus to the total win label; play visual effects for bonus
        // go to free spin summary
        // If not, then go to free spin summary


        if (((MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN) && (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN)))
        {
            this.currBonusLeftToAdd = this.atlantisMachine.totalFreespinBonusSymbols;

            // The delay is zero only when the payout equals the extra bonus and no flier was
            // launched; otherwise both timers wait for the fliers to land, so the label and the
            // countdown start together.
            this.Invoke("UpdateLabelsEndSpin", this.atlantisMachine.finalCreditPayout == this.atlantisMachine.finalFreespinExtraBonus && !doesAnimationPlay ? 0 : TIME_FOR_COINS_TO_FLY_IN );
            this.Invoke("PlayAllBonusAnimation", this.atlantisMachine.finalCreditPayout == this.atlantisMachine.finalFreespinExtraBonus && !doesAnimationPlay ? 0 : TIME_FOR_COINS_TO_FLY_IN);
        }
        else
        {
            this.Invoke("UpdateTotalWinningLabel", TIME_FOR_COINS_TO_FLY_IN);
        }
    }

    private bool PlayGetBonusFromReelAnimation()
    {
        bool playAnimation = false;

        for (int j = 0; j < this.atlantisMachine.numberOfReels; j++)
        {
            for (int i = 0; i < this.atlantisMachine.numberOfRows; i++)
            {
                if (this.atlantisMachine.GetSymbol(j, i) == SlotMachine.SYMBOL_MINIGAME)
                {
                    // Row-major index into the pool: with 5 reels, reel 2 of row 1 gives 1*5+2 =
                    // 7, which always stays below reels × rows.
                    int index = i * this.atlantisMachine.numberOfReels + j;

                    NGUITools.SetActive(this.flyingMGList[index].gameObject, false);

                    this.flyingMGList[index].transform.position = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, j, i + 1);

                    this.flyingPath = new Vector3[3];
                    this.flyingPath[0] = this.flyingMGList[index].transform.position;
                    this.flyingPath[1] = this.flyingMGMidPoint.position;
                    this.flyingPath[2] = this.flyingMGFlyToEnd.position;

                    // The flier is re-enabled only after it is moved, so it appears at its cell
                    // and then flies through the mid point to the end.
                    NGUITools.SetActive(this.flyingMGList[index].gameObject, true);

                    this.flyingMGList[index].Fly(this.flyingPath);

                    playAnimation = true;
                }
            }
        }

        return playAnimation;
    }

    private void PlayAllBonusAnimation()
    {
        if (this.currBonusLeftToAdd > 0)
        {
            // The next step is scheduled after the star tween plus a short gap. At zero, the
            // summary follows after delay plus duration.
            this.Invoke("PlayBonusAnimation", this.animationHandler.duration + this.animationHandler.extraWaitBetween );
        }
        else
        {
            this.Invoke("EndOfFreeSpinBonusAddition", this.animationHandler.delay + this.animationHandler.duration);
        }
    }

    private void PlayBonusAnimation()
    {
        // Decrementing first lets the label and the payout math see the count after this star. The
        // payout update waits for the tween to end, and PlayAllBonusAnimation then schedules the
        // next step.
        this.currBonusLeftToAdd--;
        this.freeSpinBonusLabel.text = this.currBonusLeftToAdd.ToString();

        this.animationHandler.PlayTween();
        this.Invoke("UpdateLabelsEndSpin", this.animationHandler.duration);

        this.PlayAllBonusAnimation();
    }

    private void UpdateTotalWinningLabel()
    {
        this.totalWonLabel.SetText(this.atlantisMachine.totalFreespinPayout);
    }

    private void UpdateBonusLabel()
    {
        this.freeSpinBonusLabel.text = this.atlantisMachine.totalFreespinBonusSymbols.ToString();
    }

    private void UpdateLabelsEndSpin()
    {
        decimal totalPayoutValue = 0;

        if (this.atlantisMachine.totalFreespinBonusSymbols != 0 && this.currBonusLeftToAdd != 0)
        {
            // Holds back the extra bonus for the uncounted symbols. For example, payout 1000,
            // extra 300, 3 symbols and 2 left give 1000 - 100*2 = 800; 1 left gives 900, and 0
            // left falls to the else branch and shows 1000.
            totalPayoutValue = this.atlantisMachine.totalFreespinPayout - (this.atlantisMachine.finalFreespinExtraBonus/ (decimal)this.atlantisMachine.totalFreespinBonusSymbols * (decimal)currBonusLeftToAdd);
        }
        else
        {
            // This branch is also taken when there are no bonus symbols, which keeps the division
            // from running with a zero divisor.
            totalPayoutValue = this.atlantisMachine.totalFreespinPayout;
        }
            
        this.totalWonLabel.SetText(totalPayoutValue);
    }

    private void EndOfFreeSpinBonusAddition()
    {
        // Hands over to the free-spin summary, then hides this panel.
        MonoSingleton<FreeSpinUI>.Instance.SpinResults();
        NGUITools.SetActive(this.gameObject, false);
    }
}
