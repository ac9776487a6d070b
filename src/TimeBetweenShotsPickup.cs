/*
 * Temporary pickup that offers a fire-delay reduction of 0.05, capped at 0.75. Start sets a 5
 * second lifetime and caches the material and color that the base class fades.
 */
using UnityEngine;

public class TimeBetweenShotsPickup : TemporaryPickupController
{

    private float timeDecrease;
    private float maxTimeDecrease;

    // Start is called before the first frame update
    void Start()
    {
        timeDecrease = 0.05f;
        maxTimeDecrease = 0.75f;
        lifeTime = 5f;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }


    public float getTimeDecrease()
    {
        return timeDecrease;
    }

    public float getMaxTimeDecrease()
    {
        return maxTimeDecrease;
    }
}
