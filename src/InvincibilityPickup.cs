/*
 * Respawning pickup with a 5 unit duration by default. Start primes the respawn timer, caches the
 * color and sets the boost bar's range.
 */
using UnityEngine;

public class InvincibilityPickup : PermenantPickupController
{
    public int duration = 5 ;

    private void Start()
    {
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}
