/*
 * One check-off slot. Checking fades the checked sprite in over 0.15 seconds and plays the
 * particles, unchecking fades it out, and both clear the ready marker. SetColor tints the
 * particles and both sprites alike.
 */
using UnityEngine;

public class BonusCollectCheckOffItem : MonoBehaviour
{
    public UISprite checkedSprite;
    public UISprite readySprite;
    public ParticleSystem particles;

    public void SetChecked()
    {
        SetCheckState(true);
        particles.Play();
        SetReady(false);
    }

    public void SetUnchecked()
    {
        SetCheckState(false);
        SetReady(false);
    }

    public void SetCheckState(bool state)
    {
        if (state)
        {
            TweenAlpha.Begin(checkedSprite.gameObject, 0.15f, 1f);
        }
        else
        {
            TweenAlpha.Begin(checkedSprite.gameObject, 0.15f, 0f);
        }
    }

    public void SetReady(bool state)
    {
        NGUITools.SetActive(readySprite.gameObject, state);
    }

    public void SetColor(Color color)
    {
        particles.startColor = color;
        checkedSprite.color = color;
        readySprite.color = color;
    }
}
