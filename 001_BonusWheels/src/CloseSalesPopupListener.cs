/*
 * On an NGUI click, reports a Decreasing_Bet action to AdsNonBuyerScore.
 */
using UnityEngine;

public class CloseSalesPopupListener : MonoBehaviour
{
    void OnClick()
    {
        AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Decreasing_Bet);
    }
}
