/*
 * Drives a UI slider as a boost gauge, and setting the maximum also refills it to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostBar : MonoBehaviour
{
    public Slider slider;

    public Image fill;

    public void setValue(float boost)
    {
        slider.value = boost;
    }

    public void setMaxValue(float boost)
    {
        slider.maxValue = boost;

        slider.value = boost;
    }
}
