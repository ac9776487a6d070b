/*
 * Temporary pickup that offers a speed step of 0.1 capped at 1.5. Start sets a 5 second lifetime
 * and caches the material and color that the base class fades.
 */
using UnityEngine;

public class BulletSpeedPickup : TemporaryPickupController
{

    private float speedIncrease;
    private float maxSpeedIncrease;

    // Start is called before the first frame update
    void Start()
    {
        speedIncrease = 0.1f;
        maxSpeedIncrease = 1.5f;
        lifeTime = 5f;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }


    public float getSpeedIncrease()
    {
        return speedIncrease;
    }

    public float getMaxSpeedIncrease()
    {
        return maxSpeedIncrease;
    }
}
