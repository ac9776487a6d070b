using UnityEngine;

/*
 * Parent weapon class that contains data for all weapons and live updates
 * player's weapon
 */
public class Weapon : MonoBehaviour
{
    /// <summary>
    /// Each subclass reads isFiring and firePoint in its own Update. Fire only stores them.
    /// </summary>
    protected bool isFiring;
    protected Transform firePoint; //where each weapon will fire
    protected Quaternion firePointRotation; //the start rotation of the firepoint

    private float timeBetweenShots;
    private string weaponName;

    protected bool isMaxCharge; //boolean to check if charge up weapon is at full charge
    protected float chargeLevel; //current charge level of weapon
    protected float maxChargeLevel; //maximum charge of weapon
    protected float bulletSpeed; //speed of bullet fired
    protected Color bulletColor; //color of bullet fired
    protected float timeToFireNextShot; // the time that the player can fire their next shot.

    // modifiers for weapons that can be changed by power ups or items.
    protected float bulletDamageMod;
    protected float bulletSpeedMod;
    protected float timeBetweenShotsMod;
    

    //current and default ammo counts
    protected int defaultAmmoCount;
    protected int currentAmmoCount;

    /// <summary>
    /// Subclasses copy this owner onto every projectile they create.
    /// </summary>
    public string weaponOwner; //who owns the weapon (player, bot), null, bot, player.
    public GameObject weaponOwnerObject; //the weapon owner as a gameObject (usually to check for itself.)

    //weapon upgrades.
    protected int weaponUpgradeLevel;

    public float destroyTimer;
    public bool destroyAfterTime;

    /// <summary>
    /// Modifiers start at 1 so an unboosted weapon uses its base values. Every weapon starts at
    /// upgrade level 1.
    /// </summary>
    public Weapon(float _timeBetweenShots, string _weaponName)
    {
        //A weapon will create a constructor and call super with it's time between shots and weapon name
        timeBetweenShots = _timeBetweenShots;
        weaponName = _weaponName;

        // modifiers should be original weapon otherwise.
        bulletDamageMod = 1;
        bulletSpeedMod = 1;
        timeBetweenShotsMod = 1;

        weaponUpgradeLevel = 1;
        destroyTimer = 0;
    }

    /// <summary>
    /// Call this every frame with the current input. isFiring stays at its last value until the
    /// next call.
    /// </summary>
    public void Fire(bool firing, Transform firePoint, Quaternion rotation)
    {
        //If the player is firing, then update this weapon's booleans
        isFiring = firing;
        this.firePoint = firePoint;
        firePointRotation = rotation;
    }

    #region Get and Set functions for weapon data

    //return the string name of the weapon.
    public string getWeaponName()
    {
        return weaponName;
    }

    //return the time between shots of the weapon.
    public float getTimeBetweenShots()
    {
        return timeBetweenShots;
    }

    //return whether a charge weapon has reached it's max level.
    public bool getMaxCharge()
    {
        return isMaxCharge;
    }

    //return the charge level of a charge weapon.
    public float getChargeLevel()
    {
        return chargeLevel;
    }

    //return the max charge level a charge weapon can reach.
    public float getMaxChargeLevel()
    {
        return maxChargeLevel;
    }

    //return the time left until the next shot can be fired.
    public float getTimeToNextShot()
    {
        return timeToFireNextShot;
    }

    //return the base speed of the weapon.
    public float getBulletSpeed()
    {
        return bulletSpeed;
    }

    public void setBulletSpeed(float speed)
    {
        bulletSpeed = speed;
    }

    public void setBulletColor(Color color)
    {
        bulletColor = color;
    }

    //bullet speed can be changed with the bullet speed powerup, which should affect it by a multiplier.
    public void setBulletSpeedModifier(float speed)
    {
        // The modifier multiplies bullet speed, so 1.5 makes shots 50% faster.
        bulletSpeedMod = speed;
    }

    //bullet damage can be changed with the damage powerup, which should affect it by a multiplier.
    public void setBulletDamageModifier(float damage)
    {
        // The modifier multiplies damage, so 2 doubles damage on weapons that apply it.
        bulletDamageMod = damage;
    }

    //firing rate can be changed with the bullet speed powerup, which should decrease time by a multiplier.
    public void setTimeBetweenShotsModifier(float time)
    {
        // The modifier multiplies the cooldown, so 0.5 halves the time between shots.
        timeBetweenShotsMod = time;
    }

    public float getBulletSpeedModifier()
    {
        return bulletSpeedMod;
    }

    public float getBulletDamageModifier()
    {
        return bulletDamageMod;
    }

    public float getTimeBetweenShotsModifier()
    {
        return timeBetweenShotsMod;
    }

    public int getCurrentAmmo()
    {
        return currentAmmoCount;
    }

    /// <summary>
    /// The maximum is defaultAmmoCount, which an upgrade can raise at runtime.
    /// </summary>
    public int getMaxAmmo()
    {
        return defaultAmmoCount;
    }

    /// <summary>
    /// The value is stored as given, with no clamp to the maximum or to zero.
    /// </summary>
    public void setCurrentAmmo(int ammo)
    {
        currentAmmoCount = ammo;
    }

    public void setWeaponOwner(string owner)
    {
        weaponOwner = owner;
    }

    public void setWeaponOwnerObject(GameObject owner)
    {
        weaponOwnerObject = owner;
    }

    public void setWeaponUpgradeLevel(int level)
    {
        weaponUpgradeLevel = level;
    }

    public int getWeaponUpgradeLevel()
    {
        return weaponUpgradeLevel;
    }

    #endregion
}
