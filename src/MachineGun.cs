/*
 * Fires the repeater. Each time the cooldown opens, Update spawns one or two
 * MachineGunShotController bullets from the fire point, depending on upgrade level. setWeaponStats
 * then copies damage, speed, color, owner and destroy timing onto each bullet. This file never
 * decrements ammo, and from level 2 on the cooldown is halved.
 */
using UnityEngine;

public class MachineGun : Weapon
{
    private static float timeBetweenShots = 0.4f;
    private static string weaponName = "Repeater";

    private MachineGunShotController bullet;
    private float bulletDamage;

    public MachineGun() : base(timeBetweenShots, weaponName) {
        bulletSpeed = 12f;
        bulletDamage = 10f;
        defaultAmmoCount = 1;
        currentAmmoCount = defaultAmmoCount;
    }
    void Start()
    {

        bullet = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.bullet;
    }

    // Update is called once per frame
    void Update()
    {

        if (isFiring && timeToFireNextShot <= 0)
        {
            // Level 2 and above halve the cooldown: 0.4 s with modifier 1 becomes 0.2 s.
            if (weaponUpgradeLevel < 2)
            {
                timeToFireNextShot = getTimeBetweenShots() * this.timeBetweenShotsMod;
            }
            else
            {
                timeToFireNextShot = (getTimeBetweenShots() / 2) * this.timeBetweenShotsMod;

            }

            // Level 1 fires one full-damage bullet, and level 2 fires one bullet at 75% damage
            // (7.5 from base 10). Level 3 fires two bullets at 50% each.
            switch (weaponUpgradeLevel)
            {
                case 1:

                    MachineGunShotController newBullet = Instantiate(bullet, firePoint.position, transform.rotation);
                    setWeaponStats(newBullet, 1);
                    break;

                case 2:
                    MachineGunShotController newBullet2 = Instantiate(bullet, firePoint.position, transform.rotation);
                    setWeaponStats(newBullet2, .75f);

                    break;

                case 3:
                    // The two shots sit 0.45 units to either side along the fire point's right
                    // axis, so they travel side by side.
                    MachineGunShotController newBullet3 = Instantiate(bullet, firePoint.position + (firePoint.transform.right * .45f), transform.rotation);
                    MachineGunShotController newBullet4 = Instantiate(bullet, firePoint.position - (firePoint.transform.right * (.45f)), transform.rotation);
                    setWeaponStats(newBullet3, .5f);
                    setWeaponStats(newBullet4, .5f);
                    break;

                // Any other level spawns nothing, yet the cooldown above was still restarted.
                default:

                    break;
            }

        }

        if (timeToFireNextShot > 0)
        {
            timeToFireNextShot -= Time.deltaTime;
        }

    }

    /// <summary>
    /// Damage is base × per-shot factor × weapon modifier. For example, 10 × 0.5 × 1.2 gives 6.
    /// Speed ignores the per-shot factor.
    /// </summary>
    private void setWeaponStats(MachineGunShotController newShot, float shotDamageModifier)
    {
        newShot.setBulletDamage(bulletDamage * shotDamageModifier * this.bulletDamageMod);
        newShot.setBulletSpeed(bulletSpeed * this.bulletSpeedMod);
        newShot.setBulletColor(bulletColor);
        newShot.setBulletOwner(this.weaponOwner);
        newShot.setBulletOwnerObject(weaponOwnerObject);
        newShot.destroyTimer = this.destroyTimer;
        newShot.destroyTimeCheck = this.destroyAfterTime;
    }
}
