using UnityEngine;

/// <summary>
/// Permanent pickup raising maximum health by 50 and current health by 25.
/// </summary>
public class MaxHealthPickup : PermenantPickupController
{
    public int maxHealthIncrease;
    public int healthIncrease;

    private void Start()
    {
        // Set in Start, so these override any values set on the component in the editor.
        maxHealthIncrease = 50;
        healthIncrease = 25;
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}
