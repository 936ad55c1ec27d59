/// <summary>
/// Its instance SetUpState hides the static base version and also shows the collect or timer group
/// and sets the countdown. It runs on enable and from OnDataReady, while static base callers such
/// as ResetState still reach the base method.
/// </summary>
public class BonusCollectMachineLeveling : BonusCollect
{
    void OnEnable()
    {
        SetUpState();
    }


    protected void OnDataReady()
    {
        SetUpState();
    }

    public void SetUpState()
    {
        if (CalculateTime() > 0)
        {
            state = COLLECT_STATE;
            NGUITools.SetActive(CollectGroup, true);
            NGUITools.SetActive(TimeGroup, false);
        }
        else
        {
            state = TIMER_STATE;
            countdownTimerLabel.SetTime(CalculateTime());
            NGUITools.SetActive(CollectGroup, false);
            NGUITools.SetActive(TimeGroup, true);
        }

        CalculateBonus(false);
    }
}
