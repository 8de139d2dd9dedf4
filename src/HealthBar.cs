using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the hero's health on the Canvas slider.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Slider slider;

    public void SetHealth(float health, float maxHealth)
    {
        slider.maxValue = maxHealth;
        slider.value = health;
    }
}
