/*
 * Respawning speed pickup with speed values 1 and max 2. Start primes the respawn timer, caches
 * the color and sets the boost bar's range.
 */
using UnityEngine;

public class SpeedPickup : PermenantPickupController
{
    public int maxSpeedIncrease = 2;
    public int currentSpeedIncrease = 1;

    private void Start()
    {
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}
