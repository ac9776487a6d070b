using UnityEngine;

/*
 * Mine layer weapon that releases mines to be activated by players
 */
public class MineLayer: Weapon
{
    /// <summary>
    /// Both mine prefabs are taken from the shared loader in Start. The upgrade level decides which
    /// one is spawned.
    /// </summary>
    private MineController mine;
    private ProximityMineController proxyMine;

    private static float timeBetweenShots = 3.0f;
    private static string weaponName = "Mine Layer";

    private float bulletDamage; //damage of the mine after it has exploded
    private float armTime; //the arm time of the mine

    public MineLayer() : base(timeBetweenShots, weaponName)
    {
        //initialize variables
        bulletDamage = 10f;
        bulletSpeed = 10f;
        armTime = 1f;
        defaultAmmoCount = 5;
        currentAmmoCount = defaultAmmoCount;
    }

    // Start is called before the first frame update
    void Start()
    {
        //take the mine from the loader
        mine = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.mine;
        proxyMine = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.proximityMineController;
    }

    // Update is called once per frame
    void Update()
    {
        // This raises only the cap reported by getMaxAmmo. The current ammo count is left as it
        // is.
        if (weaponUpgradeLevel > 2)
        {
            defaultAmmoCount = 10;
        }

        // A mine is laid only while fire is held, the cooldown has run out and at least one mine
        // is left. At zero ammo the layer stops firing.
        if (isFiring && timeToFireNextShot <= 0f && currentAmmoCount > 0)
        {
            // The base 3 seconds is scaled by the fire-rate modifier, so a 0.5 modifier gives a
            // 1.5 second cooldown.
            timeToFireNextShot = getTimeBetweenShots() * timeBetweenShotsMod;

            // Levels below 2 lay a plain mine, and level 2 and above lay a proximity mine.
            if (weaponUpgradeLevel < 2)
            {
                //create the mine
                MineController newMine = Instantiate(mine, firePoint.position, Quaternion.identity);
                //initialize variables
                newMine.setBulletSpeed(bulletSpeed * bulletSpeedMod);
                newMine.setArmTime(armTime);
                // Direct hit damage is zero and collision is off, so all of the mine's damage is
                // carried as cluster damage.
                newMine.setBulletDamage(0f);
                newMine.setBulletColor(bulletColor);
                newMine.setBulletCollision(false);
                // 10 times the damage modifier, so a 2x power-up makes this 20.
                newMine.setClusterDamage(bulletDamage * bulletDamageMod);
                newMine.setBulletOwner(weaponOwner);
                newMine.setBulletOwnerObject(weaponOwnerObject);
            }
            else
            {
                //create proximity mine if mine layer is upgraded
                ProximityMineController newMine = Instantiate(proxyMine, new Vector3(firePoint.position.x, 
                    firePoint.position.y - 0.5f, firePoint.position.z), Quaternion.identity);
                //initialize variables
                newMine.setBulletSpeed(bulletSpeed * bulletSpeedMod);
                newMine.setBulletDamage(0f);
                newMine.setBulletColor(bulletColor);
                newMine.setBulletCollision(false);
                // This uses a fixed 10 instead of bulletDamage, so changing bulletDamage does not
                // affect proximity mines.
                newMine.setClusterDamage(10f * bulletDamageMod);
                newMine.setBulletOwner(weaponOwner);
                newMine.setBulletOwnerObject(weaponOwnerObject);
            }

            currentAmmoCount--;
        }

        // The cooldown counts down every frame, firing or not, and can end up to one frame's
        // deltaTime below zero.
        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}
