/*
 * Adds a charge speed that subclasses combine with base bullet speed at launch.
 */
using UnityEngine;

public class ChargeBulletController : BulletController
{
    private float chargeSpeed;

    public void setChargeSpeed(float charge)
    {
        chargeSpeed = charge;
    }

    public float getChargeSpeed()
    {
        return chargeSpeed;
    }
}
