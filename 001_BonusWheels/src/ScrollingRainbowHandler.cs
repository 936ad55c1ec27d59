/*
 * On enable, spaces a UIGrid by the level's symbol spacing. It then tweens each dropdown to the
 * height of the matching grid child and scales each one to the symbol scale.
 */
using UnityEngine;
using System.Collections;

public class ScrollingRainbowHandler : MonoBehaviour 
{
    public UIGrid grid;
    public GameObject wildOut;
    public TweenPosition[] dropdowns = new TweenPosition[3];
    public Transform[] scales = new Transform[3];

    void OnEnable()
    {
        SetUp();
        StartCoroutine(PlayEffect());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void SetUp()
    {
        wildOut.transform.localPosition = new Vector3(0f, LevelManager.CurrentLevel.symbolSpacing, 0f);
        grid.cellHeight = LevelManager.CurrentLevel.symbolSpacing;
        grid.Reposition(); 
    }

    IEnumerator PlayEffect()
    {
        // Waiting until the end of the frame means the repositioned grid is read only after that
        // point.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < dropdowns.Length; ++i)
        {
            // Needs at least as many grid children and scales as there are dropdowns.
            dropdowns[i].to = new Vector3(0, grid.transform.GetChild(i).transform.localPosition.y, 0);
            scales[i].localScale = new Vector3(LevelManager.CurrentLevel.symbolScale, LevelManager.CurrentLevel.symbolScale, 1);
        }

        for (int i = 0; i < dropdowns.Length; ++i)
        {
            dropdowns[i].Play(true);
        }
    }
}
