/*
 * Adds multiplier labels to the blazing factory free-spin effect. ShowEffect turns on the root and
 * animation group only if the root is hidden. A call while the effect is showing just rewrites
 * every label, so a respin count of 3 reads "3X".
 */
using UnityEngine;

public class LightningRewindFreeSpinEffect : BlazingFactoryFreeSpinEffect
{
    [SerializeField] private EasyFontTextMesh[] multiplierLabel;

    public void ShowEffect(int respinCount)
    {
        if (!effectRoot.activeSelf)
        {
            NGUITools.SetActiveSelf(effectRoot, true);
            NGUITools.SetActiveSelf(animGroup, true);
        }

        SetMultLabels(respinCount);
    }

    private void SetMultLabels(int count)
    {
        for (var i = 0; i < multiplierLabel.Length; i++)
        {
            multiplierLabel[i].Text = count.ToString() + "X";
        }
    }
}
