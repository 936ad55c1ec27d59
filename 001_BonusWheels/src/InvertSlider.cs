/*
 * Mirrors a UISlider: the foreground sprite is drawn inverted, and sliderValue reads and writes 1
 * minus the real value, so 0.25 maps to 0.75.
 */
using UnityEngine;

public class InvertSlider : MonoBehaviour
{
    UISlider slider;

    private void Start()
    {
        slider = gameObject.GetComponent<UISlider>();
        slider.foreground.GetComponent<UISprite>().invert = true;
    }

    public float sliderValue
    {
        get
        {
            return 1 - slider.sliderValue;
        }

        set
        {
            slider.sliderValue = 1 - value;
        }
    }
}
