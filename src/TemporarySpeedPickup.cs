using UnityEngine;

/// <summary>
/// Permanent pickup raising speed by 3 for 10 seconds.
/// </summary>
public class TemporarySpeedPickup : PermenantPickupController
{

    public int speedIncrease = 3;
    public int duration = 10;

    private void Start()
    {
        // Starts unavailable for one full respawnTime.
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}
