/*
 * Temporary pickup with speed values 1 and max 2. It lasts 5 seconds, fading out through the base
 * class.
 */
using UnityEngine;

public class ScrapSpeedPickup : TemporaryPickupController
{

    public int maxSpeedIncrease;
    public int currentSpeedIncrease;

    private void Start()
    {
        maxSpeedIncrease = 2;
        currentSpeedIncrease = 1;
        lifeTime = 5;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }
}
