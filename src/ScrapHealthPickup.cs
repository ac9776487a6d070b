/*
 * Temporary pickup holding 10 health and a 100 max-health value. Its lifetime comes from
 * lifetimeAmount, 30 s unless changed, and it fades over that span.
 */
using UnityEngine;

public class ScrapHealthPickup : TemporaryPickupController
{
    public int maxHealthIncrease;
    public int healthIncrease;
    public float lifetimeAmount = 30;

    private void Start()
    {
        maxHealthIncrease = 100;
        healthIncrease = 10;
        lifeTime = lifetimeAmount;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }
}
