using UnityEngine;
using System.Collections;

/*
 * Shotgun controller that fires multiple end-of-beam shots to the player
 */
public class Shotgun : Weapon
{
    private static float timeBetweenShots = 0.8f;
    private static string weaponName = "Shotgun";

    private ShotgunShotController shot;
    private int bulletDamage;

    public Shotgun() : base (timeBetweenShots, weaponName)
    {
        //initialize variables
        bulletSpeed = 12f;
        bulletDamage = 10;
        defaultAmmoCount = 8;
        currentAmmoCount = defaultAmmoCount;

    }

    // Start is called before the first frame update
    void Start()
    {
        shot = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.shotgunShot;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring && timeToFireNextShot <= 0f && currentAmmoCount > 0)
        {
            timeToFireNextShot = getTimeBetweenShots() * timeBetweenShotsMod;

            // Level 3 spends one ammo on two six-pellet volleys fired 0.25 seconds apart. Pellet
            // damage is 8 instead of 10.
            int upgradeLevel = weaponUpgradeLevel;
            switch (upgradeLevel)
            {
                case 3:
                    bulletDamage = 8; //to balance out the number of end of beam shots
                    //fire two shots with a slight pause in-between for the third upgrade level
                    StartCoroutine(doubleShot(.25f));
                    break;
                default:
                    // Levels other than 3 fire a single volley, with the pellet count chosen by
                    // level.
                    createManyBullets(weaponUpgradeLevel);
                    break;
            }
            currentAmmoCount--;
        }

        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
    //creates one individual bullet (end of beam shot) based on the angle given.
    private void createBullet(float angle)
    {
        Quaternion yRotation = Quaternion.Euler(new Vector3(0, angle, 0));
        Quaternion newRot = transform.rotation * yRotation;
        //create an end of beam shot
        ShotgunShotController newShot = Instantiate(shot, firePoint.position, newRot);
        //initialize variables
        newShot.setBulletSpeed(bulletSpeed * bulletSpeedMod);
        // Shotgun never changes chargeLevel itself, so this passes whatever the base field holds.
        newShot.setChargeSpeed(chargeLevel);
        newShot.setBulletDamage(bulletDamage * bulletDamageMod);
        newShot.setBulletColor(bulletColor);
        newShot.setBulletOwner(weaponOwner);
        newShot.setBulletOwnerObject(weaponOwnerObject);
    }
    //creates many bullets with different angles for the shotgun.
    private void createManyBullets(int upgradeLevel)
    {
        //some upgrade levels fire more bullets
        if (upgradeLevel > 1)
        {
            // Six pellets 8 degrees apart cover -20 to 20 degrees. Lower levels fire four pellets
            // 10 degrees apart, covering -15 to 15.
            createBullet(20);
            createBullet(12);
            createBullet(4);
            createBullet(-4);
            createBullet(-12);
            createBullet(-20);
        }
        else
        {
            createBullet(15);
            createBullet(5);
            createBullet(-5);
            createBullet(-15);
        }
        
    }
    //fires two shots in rapid succession with a pause in between.
    public IEnumerator doubleShot(float pause)
    {
        // The second volley uses the fire point and rotation as they are when the pause ends, not
        // when the first volley fired.
        createManyBullets(3);
        yield return new WaitForSeconds(pause);
        createManyBullets(3);
    }
}
