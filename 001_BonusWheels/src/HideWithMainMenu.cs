/*
 * Fades this GameObject fully in or out over half a second when HideMainUIWhenEnabled calls Show,
 * but only while fadeOut is true.
 */
using UnityEngine;

public class HideWithMainMenu : MonoBehaviour
{
    UIPanel panel;
    UITweener[] tweens;
    public bool fadeOut = true;
    public bool toggleTweens = true;

    // Use this for initialization
    void Start()
    {
        panel = GetComponent<UIPanel>();
		if(toggleTweens)
		{
            tweens = GetComponentsInChildren<UITweener>();
		}
    }

    public void Show(bool state)
    {
        if (fadeOut)
            TweenAlpha.Begin(gameObject, 0.5f, state ? 1f : 0f);
    }
}
