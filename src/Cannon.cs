/*
 * Fires cannon shots from a limited ammo pool. When firing, off cooldown and holding ammo, Update
 * spawns a CannonShotController and sets its speed, damage, color and owner. It also sets an
 * explosion radius chosen by upgrade level, then spends one round.
 */
using UnityEngine;

public class Cannon : Weapon
{
    private static float timeBetweenShots = 3f;
    private static string weaponName = "Cannon";

    private CannonShotController cannonShot;
    private float bulletDamage;

    public Cannon() : base(timeBetweenShots, weaponName) 
    {
        bulletSpeed = 35f;
        bulletDamage = 0f;
        defaultAmmoCount = 3;
        currentAmmoCount = defaultAmmoCount;
    }
    void Start()
    {

        cannonShot = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.cannonShot;
    }

    // Update is called once per frame
    void Update()
    {
        // Above level 1, the refill size becomes 6. Only defaultAmmoCount changes here, not the
        // rounds currently held.
        if(weaponUpgradeLevel > 1)
        {
            defaultAmmoCount = 6;
        }

        // All three conditions must hold, so an empty cannon stays silent until something restores
        // currentAmmoCount.
        if (isFiring && timeToFireNextShot <= 0 && currentAmmoCount > 0) 
        {


            timeToFireNextShot = getTimeBetweenShots() * this.timeBetweenShotsMod;
           
            CannonShotController newBullet = Instantiate(cannonShot, firePoint.position, transform.rotation);

            newBullet.setBulletSpeed(bulletSpeed * this.bulletSpeedMod);
            newBullet.setBulletDamage(bulletDamage * this.bulletDamageMod);
            newBullet.setBulletColor(bulletColor);
            newBullet.setBulletOwner(this.weaponOwner);
            newBullet.setBulletOwnerObject(weaponOwnerObject);
            // Level 3 or higher gives a blast radius of 4, and lower levels give 2.
            if(weaponUpgradeLevel > 2)
            {
                newBullet.setExplosionRadius(4);
            }
            else
            {
                newBullet.setExplosionRadius(2);
            }

            // Three rounds at a 3 s cooldown empty the default pool in about 6 s of continuous
            // fire.
            currentAmmoCount--;

        }

        if (timeToFireNextShot > 0)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}
