/*
 * Runs a railgun that fires one fast shot per trigger, with a 1.5 second cooldown, drawing on five
 * rounds of ammo. The shot prefab is read from the loader in Start. Speed, damage and cooldown are
 * each scaled by the power-up modifiers kept in Weapon.
 */
using UnityEngine;

/*
 * Railgun weapon that fires very fast non-destroyable bullets
 */
public class Railgun : Weapon
{
    private static float timeBetweenShots = 1.5f;
    private static string weaponName = "Railgun";

    private RailgunShotController bullet;
    private int bulletDamage;

    public Railgun() : base(timeBetweenShots, weaponName)
    {
        //initialize variables
        bulletSpeed = 35f;
        // Base damage is an int, and it is multiplied by the float damage modifier when a shot is
        // made.
        bulletDamage = 25;
        defaultAmmoCount = 5;
        currentAmmoCount = defaultAmmoCount;
    }

    // Start is called before the first frame update
    void Start()
    {
        bullet = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.railgunShot;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring && timeToFireNextShot <= 0f && currentAmmoCount > 0)
        {
            // Cooldown is the base time times the modifier. For example, a modifier of 0.5 gives
            // 1.5 × 0.5 = 0.75 seconds.
            timeToFireNextShot = getTimeBetweenShots() * timeBetweenShotsMod;
            //create a railgun shot
            RailgunShotController newRailgunShot = Instantiate(bullet, firePoint.position, transform.rotation);
            //initialize variables
            newRailgunShot.setBulletSpeed(bulletSpeed * bulletSpeedMod);
            newRailgunShot.setBulletDamage(bulletDamage * bulletDamageMod);
            newRailgunShot.setBulletCollision(true);
            newRailgunShot.setBulletColor(bulletColor);
            newRailgunShot.setBulletOwner(weaponOwner);
            newRailgunShot.setBulletOwnerObject(weaponOwnerObject);

            // With five rounds, firing stops once the count reaches 0, until setCurrentAmmo
            // refills it.
            currentAmmoCount--;

        }

        // The countdown runs every frame, whether or not the trigger is held.
        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}
