using UnityEngine;

/*
 * Shield Weapon (aka pushBackGun) that spawns a massive shield
 * in front of the player that blocks incoming shots
 */
public class PushBackGun : Weapon
{

    /// <summary>
    /// One shield every 7 seconds, with 10 shields per full ammo count.
    /// </summary>
    private static float timeBetweenShots = 7f;
    private static string weaponName = "Shield";

    private PushBackShotController bullet;

    public PushBackGun() : base(timeBetweenShots, weaponName)
    {
        //initialize variables
        defaultAmmoCount = 10;
        currentAmmoCount = defaultAmmoCount;
    }
    void Start()
    {
        bullet = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.shield;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring && timeToFireNextShot <= 0f && currentAmmoCount > 0)
        {
            // This uses the base 7 seconds with no fire-rate modifier.
            timeToFireNextShot = getTimeBetweenShots();

            //create the shield
            PushBackShotController newBullet = Instantiate(bullet, firePoint.position, transform.rotation);
            newBullet.setBulletOwner(weaponOwner);
            // The level is passed on to the shield as well. Level 1 gets a 4-wide shield, and
            // every other level gets 7 wide. Both are 4 high with zero depth.
            newBullet.setLevel(weaponUpgradeLevel);
            //if lower upgrade level, create smaller shield
            if (weaponUpgradeLevel == 1)
            {
                newBullet.setScale(new Vector3(4, 4, 0));
            }
            else
            {
                newBullet.setScale(new Vector3(7, 4, 0));
            }

            currentAmmoCount--;
        }

        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}
