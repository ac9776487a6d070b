/*
 * Shows health on a UI slider and tints the fill from a gradient.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void setHealth(int health)
    {
        slider.value = health;
        // normalizedValue is value over max, so 30 of 120 evaluates the gradient at 0.25.
        fill.color = gradient.Evaluate(slider.normalizedValue);
    }

    public void setMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
        fill.color = gradient.Evaluate(1f);
    }
}
