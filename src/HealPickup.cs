/*
 * Respawning pickup that restores 20 health by default. Start primes the respawn timer, caches the
 * material color and sets the boost bar's range.
 */
using UnityEngine;

public class HealPickup : PermenantPickupController
{
    public int healthRestore = 20;

    private void Start()
    {
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}
