/*
 * Temporary pickup that offers a damage step of 0.1 capped at 1.5. Start sets a 5 second lifetime
 * and caches the material and color that the base class fades.
 */
using UnityEngine;

public class BulletDamagePickup : TemporaryPickupController
{

    private float damageIncrease;
    private float maxDamageIncrease;

    // Start is called before the first frame update
    void Start()
    {
        damageIncrease = 0.1f;
        maxDamageIncrease =1.5f;
        lifeTime = 5f;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }

    public float getDamageIncrease()
    {
        return damageIncrease;
    }

    public float getMaxDamageIncrease()
    {
        return maxDamageIncrease;
    }
}
