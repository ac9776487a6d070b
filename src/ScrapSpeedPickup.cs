using UnityEngine;

/// <summary>
/// Timed pickup that raises speed.
/// </summary>
public class ScrapSpeedPickup : TemporaryPickupController
{

    public int maxSpeedIncrease;
    public int currentSpeedIncrease;

    private void Start()
    {
        maxSpeedIncrease = 2;
        currentSpeedIncrease = 1;
        // currentLifetime, m and originalColor are not set here, so the base Update removes it on
        // its first frame.
        lifeTime = 5;
    }
}
