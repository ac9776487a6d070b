/// <summary>
/// Hold fire to charge and release to fire. If charging is switched off, the weapon fires
/// repeatedly while fire is held, like a normal weapon.
/// </summary>
public class ChargeUpWeapon : Weapon
{
    //create a delegate to indicate what function will be called when the weapon fires.
    public delegate void createShots();

    protected bool isCharging;
    protected float rateOfCharging;
    private bool requiresCharging = true;

    public ChargeUpWeapon(float time, string name) : base(time, name)
    {
    }
    //default behavior for charge-up weapons.
    //parameter: a function to create the appropriate amount of shots for the weapon.
    protected void chargeAndFire(createShots shots)
    {
        //if a weapon has the requirement for charges, check if player is at max charge
        if (requiresCharging)
        {
            if (isFiring)
            {
                // Charging starts only after the cooldown has run out, so holding fire during
                // cooldown builds no charge.
                if (timeToFireNextShot <= 0f)
                {
                    isCharging = true;

                    //check if weapon is at max charge
                    if (chargeLevel < maxChargeLevel)
                    {
                        //increase charge level
                        chargeLevel += rateOfCharging;
                    }
                    else
                    {
                        // Charge rises by rateOfCharging each frame until it reaches the maximum.
                        // The last step can overshoot maxChargeLevel by less than one rate.
                        isMaxCharge = true;
                    }
                }

            }
            else if (isCharging)
            {
                // The shot fires on release only if charging had actually started, so a tap during
                // cooldown does nothing.
                timeToFireNextShot = getTimeBetweenShots() * timeBetweenShotsMod;

                //fire when player lets go of control again
                shots();

                isCharging = false;
                isMaxCharge = false;
                // Charge is reset so the next hold starts again from zero.
                chargeLevel = 0f;
            }

            if (timeToFireNextShot > 0f)
            {
                timeToFireNextShot -= UnityEngine.Time.deltaTime;
            }
        }
        else
        {
            // Without charging, chargeLevel mirrors bulletSpeed, so shots always get that value as
            // their charge.
            chargeLevel = bulletSpeed;

            if (isFiring && timeToFireNextShot <= 0f)
            {
                timeToFireNextShot = getTimeBetweenShots() * timeBetweenShotsMod;

                //fire when player holds down fire button
                shots();
            }

            if (timeToFireNextShot > 0f)
            {
                timeToFireNextShot -= UnityEngine.Time.deltaTime;
            }
        }
    }

    public bool getRequiresCharging()
    {
        return requiresCharging;
    }

    public void setRequiresCharging(bool charge)
    {
        requiresCharging = charge;
    }
}
