/*
 * Shows what the current win would have paid at the highest bet.
 */
using UnityEngine;

public class BigWinMaxBetUI : MonoBehaviour
{
    public UILabel amountLabel;

    void OnEnable()
    {
        // Example: 5000 won at a bet of 100 with a top bet of 500 shows 25,000.
        decimal maxBetPayoutNum = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout / MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinBetLevel * Economy.getBet(Economy.getBetCount() - 1);
        SetLabel(maxBetPayoutNum.ToString("#,##0"));
    }

    void SetLabel(decimal value)
    {
        amountLabel.text = value.ToString(Game.numberFormatInt);
    }

    void SetLabel(string text)
    {
        amountLabel.text = text;
    }
}
