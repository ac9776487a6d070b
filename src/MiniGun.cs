/*
 * Runs a minigun whose fire rate speeds up the longer the trigger is held and slows back down once
 * it is released. Each frame, Update spawns a bullet whenever the cooldown has run out, and every
 * shot shortens the gap to the next one. It also turns each shot by a random sideways angle and
 * counts the cooldown down by the frame time. The bullet prefab is read from the loader on the
 * object tagged GameController in Start, so Start must run before the first shot.
 */
using UnityEngine;

/*
 * Minigun Weapon that allows player to fire repeated shots while slowing down movement
 */
public class MiniGun : Weapon
{
    private static string weaponName = "Minigun";
    private static float maxTimeBetweenShots = 0.45f;
    private static float minimumTimeBetweenShots = 0.15f;

    /// <summary>
    /// Current gap between shots. It starts at 0.45, drops toward 0.15 while firing and climbs back
    /// when not firing.
    /// </summary>
    private float currentTimeBetweenShots;
    private int bulletDamage;
    private float xAxisPositive;
    private float xAxisNegative;
    private MachineGunShotController bullet;

    private float fireRateIncreaseMod = 2.75f;
    private float fireRateDecreaseMod = 0.5f;
    
    public MiniGun() : base(maxTimeBetweenShots, weaponName)
    {
    }

    void Start()
    {
        currentTimeBetweenShots = maxTimeBetweenShots;
        bullet = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.bullet;
        bulletDamage = 10;
        bulletSpeed = 8f;
        defaultAmmoCount = 50;
        currentAmmoCount = defaultAmmoCount;
        // Limits in degrees of the random yaw spread. Each bullet is turned by a value in [-20,
        // 20] around the owner's facing.
        xAxisPositive = 20f;
        xAxisNegative = -20f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring)
        {
            if (timeToFireNextShot <= 0f && currentAmmoCount > 0)
            {
                Quaternion yRotation = Quaternion.Euler(new Vector3(0, Random.Range(xAxisNegative, xAxisPositive), 0));
                // The spread is applied after the owner's rotation, so it is measured from where
                // the weapon points.
                Quaternion newRot = transform.rotation * yRotation;
                MachineGunShotController newBullet = Instantiate(bullet, firePoint.position, newRot);
                newBullet.setBulletSpeed(bulletSpeed);
                newBullet.setBulletDamage(bulletDamage);
                newBullet.setBulletColor(bulletColor);
                newBullet.setBulletOwner(weaponOwner);
                newBullet.setBulletOwnerObject(weaponOwnerObject);

                // The gap only shrinks on frames that fire a shot. For example, at deltaTime 0.02
                // each shot takes off 2.75 × 0.02 = 0.055, so 0.45 becomes 0.395 and then 0.34.
                if (currentTimeBetweenShots > minimumTimeBetweenShots)
                {
                    currentTimeBetweenShots -= (fireRateIncreaseMod * Time.deltaTime);
                }
                else
                {
                    // Once the gap is no longer above 0.15, it is pinned there.
                    currentTimeBetweenShots = minimumTimeBetweenShots;
                }
                timeToFireNextShot = currentTimeBetweenShots;
            }
        }
        else
        {
            // Recovery runs every frame while not firing, until the gap is back at the base time
            // of 0.45. At 0.5 per second, going from 0.15 to 0.45 takes about 0.6 seconds.
            if(currentTimeBetweenShots < getTimeBetweenShots())
            {
                currentTimeBetweenShots += (fireRateDecreaseMod * Time.deltaTime);
            }
        }

        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}
