/*
 * Fires airstrike beacons. While firing and off cooldown, Update spawns one AirstrikeBeacon at the
 * fire point and copies speed, color, owner and upgrade level onto it. Each frame it then counts
 * the cooldown down.
 */
using UnityEngine;

public class Airstrike : Weapon
{
    private static float timeBetweenShots = .6f;
    private static string weaponName = "Airstrike";
    private AirstrikeBeacon bullet;

    public Airstrike() : base(timeBetweenShots, weaponName)
    {
        bulletSpeed = 15f;
        defaultAmmoCount = 1;
        currentAmmoCount = defaultAmmoCount;
    }
    void Start()
    {
        // The beacon prefab comes from the loader on the object tagged GameController, so that
        // object must exist when Start runs.
        bullet = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.airstrikeBeacon;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring && timeToFireNextShot <= 0)
        {


            // The cooldown is the base time scaled by the modifier. For example, 0.6 s with a
            // modifier of 0.5 allows a beacon every 0.3 s.
            timeToFireNextShot = getTimeBetweenShots() * this.timeBetweenShotsMod;
            AirstrikeBeacon newBullet = Instantiate(bullet, firePoint.position, transform.rotation);

            newBullet.setBulletSpeed(bulletSpeed * this.bulletSpeedMod);
            newBullet.setBulletColor(bulletColor);
            newBullet.setBulletOwner(this.weaponOwner);
            newBullet.setBulletOwnerObject(weaponOwnerObject);
            newBullet.weaponLevel = this.weaponUpgradeLevel;

        }

        if (timeToFireNextShot > 0)
        {
            timeToFireNextShot -= Time.deltaTime;
        }

    }
}
