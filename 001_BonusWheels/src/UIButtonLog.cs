/*
 * UIButton that registers itself with UIButtonLogManager in Awake.
 */
using UnityEngine;

public class UIButtonLog : UIButton {

    void Awake()
    {
        UIButtonLogManager.Register(this);
    }

    /// <summary>
    /// Empty override, so presses do nothing here.
    /// </summary>
    public override void OnPress (bool isPressed)
    {
    }
}
