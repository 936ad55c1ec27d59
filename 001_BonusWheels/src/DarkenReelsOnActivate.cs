/*
 * Darkens the reels on WinBoxes while this object is enabled, and by default undarkens them when
 * it is disabled.
 */
using UnityEngine;

public class DarkenReelsOnActivate : MonoBehaviour
{
    public bool unDarkenOnDeactivate = true;

    void OnEnable()
    {
        WinBoxes.Instance.DarkenReels();
    }

    void OnDisable()
    {
        if (unDarkenOnDeactivate)
            WinBoxes.Instance.Undarken();
    }
}
