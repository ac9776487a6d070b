/*
 * Applies pickups the player touches. OnTriggerEnter dispatches on the other collider's tag,
 * checks a cap or readiness, changes health, speed or weapon state through PlayerController and
 * its WeaponController, then consumes the pickup. Respawning pickups pass an isReadyForPickup
 * check and are consumed with setPickupInactiveAndRespawn, while scrap and modifier pickups call
 * destroyObject. A pickup whose cap is already reached is left in place. Timed effects run as
 * coroutines that raise, and later lower, the UI's active powerup count.
 */
using UnityEngine;
using System.Collections;

public class PlayerPickupController : MonoBehaviour
{
    private PlayerController player;
    private GameController gameController;

    private bool hasTemporarySpeed;
    private int speedMod;
    private int unlimitedBoostCount;

    private void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        player = GetComponent<PlayerController>();

        hasTemporarySpeed = false;
        speedMod = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("HealPickup"))
        {
            HealPickup heal = other.GetComponent<HealPickup>();
            // Taken only when the pickup is ready and the player is below max health. The result
            // is clamped, e.g. 90 health with a 25 restore and a max of 100 becomes 100.
            if (heal.isReadyForPickup() && player.getCurrentHealth() < player.getCurrentMaxHealth())
            {
                if ((player.getCurrentHealth() + heal.healthRestore) > player.getCurrentMaxHealth())
                {
                    player.setCurrentHealth(player.getCurrentMaxHealth());
                } else
                {
                    player.setCurrentHealth(player.getCurrentHealth() + heal.healthRestore);
                }
                heal.setPickupInactiveAndRespawn();
            }
        } else if (other.CompareTag("MaxHealthPickup"))
        {
            MaxHealthPickup maxHealth = other.GetComponent<MaxHealthPickup>();
            if (maxHealth.isReadyForPickup())
            {
                // The cap is default max plus maxHealthIncrease. A full step is applied if it
                // fits; otherwise the max is raised just to the cap. For example, default 100,
                // bonus 50, step 20 and a current max of 140 gives 150. At the cap the pickup
                // stays.
                if ((player.getCurrentMaxHealth() + maxHealth.healthIncrease) <= (player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease))
                {
                    player.setCurrentMaxHealth(player.getCurrentMaxHealth() + maxHealth.healthIncrease);
                    player.healthBar.setMaxHealth(player.getCurrentMaxHealth());
                    maxHealth.setPickupInactiveAndRespawn();
                } else if (player.getCurrentMaxHealth() != (player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease) && (player.getCurrentMaxHealth() < player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease))
                {
                    player.setCurrentMaxHealth(player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease);
                    player.healthBar.setMaxHealth(player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease);
                    maxHealth.setPickupInactiveAndRespawn();
                }
            }
        } else if (other.CompareTag("SpeedPickup"))
        {
            SpeedPickup speed = other.GetComponent<SpeedPickup>();
            // The cap test uses the value before the step is added, so with default 6, bonus 4,
            // step 2 and a current value of 9 the result is 11.
            if (speed.isReadyForPickup() && player.getUpdatedMaxSpeed() < (player.getDefaultMaxSpeed() + speed.maxSpeedIncrease))
            {
                if (!hasTemporarySpeed)
                {
                    player.setUpdatedMaxSpeed(player.getUpdatedMaxSpeed() + speed.currentSpeedIncrease);
                    // Current speed follows the new base at once instead of waiting for the next
                    // recharge frame.
                    player.setCurrentSpeed(player.getUpdatedMaxSpeed());
                    speed.setPickupInactiveAndRespawn();
                } else if (hasTemporarySpeed)
                {
                    // With hasTemporarySpeed set, speedMod counts the raises so the cap test
                    // includes them, and currentSpeed is left for the boost logic to update.
                    if (player.getUpdatedMaxSpeed() + speedMod <= (player.getDefaultMaxSpeed() + speed.maxSpeedIncrease))
                    {
                        speedMod += speed.currentSpeedIncrease;
                        player.setUpdatedMaxSpeed(player.getUpdatedMaxSpeed() + speed.currentSpeedIncrease);
                        speed.setPickupInactiveAndRespawn();
                    }
                }
            }
        } else if (other.CompareTag("UnlimitedBoost"))
        {
            // Objects with this tag carry a TemporarySpeedPickup, whose duration sets how long
            // unlimited boost lasts.
            TemporarySpeedPickup speed = other.GetComponent<TemporarySpeedPickup>();
            if (speed.isReadyForPickup())
            {
                speed.setPickupInactiveAndRespawn();
                StartCoroutine(setUnlimitedBoost(speed.speedIncrease, speed.duration));
            }
        } else if (other.CompareTag("ScrapHealthPickup"))
        {
            ScrapHealthPickup maxHealth = other.GetComponent<ScrapHealthPickup>();

            // Same cap rule as MaxHealthPickup, but with no readiness check, and the pickup is
            // destroyed instead of respawned.
            if ((player.getCurrentMaxHealth() + maxHealth.healthIncrease) <= (player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease))
            {
                player.setCurrentMaxHealth(player.getCurrentMaxHealth() + maxHealth.healthIncrease);
                player.healthBar.setMaxHealth(player.getCurrentMaxHealth());
                maxHealth.destroyObject();
            }
            else if (player.getCurrentMaxHealth() < (player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease))
            {
                player.setCurrentMaxHealth(player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease);
                player.healthBar.setMaxHealth(player.getDefaultMaxHealth() + maxHealth.maxHealthIncrease);
                maxHealth.destroyObject();
            }
        } else if (other.CompareTag("ScrapSpeedPickup"))
        {
            ScrapSpeedPickup speed = other.GetComponent<ScrapSpeedPickup>();

            // Same rules as SpeedPickup, without a readiness check.
            if (player.getUpdatedMaxSpeed() < (player.getDefaultMaxSpeed() + speed.maxSpeedIncrease))
            {
                if (!hasTemporarySpeed)
                {
                    player.setUpdatedMaxSpeed(player.getUpdatedMaxSpeed() + speed.currentSpeedIncrease);
                    player.setCurrentSpeed(player.getUpdatedMaxSpeed());
                    speed.destroyObject();
                }
                else if (hasTemporarySpeed)
                {
                    if (player.getUpdatedMaxSpeed() + speedMod <= (player.getDefaultMaxSpeed() + speed.maxSpeedIncrease))
                    {
                        speedMod += speed.currentSpeedIncrease;
                        player.setUpdatedMaxSpeed(player.getUpdatedMaxSpeed() + speed.currentSpeedIncrease);
                        speed.destroyObject();
                    }
                }
            }
        } else if (other.CompareTag("BulletDamagePickup"))
        {
            BulletDamagePickup pickup = other.GetComponent<BulletDamagePickup>();
            // Gun modifiers accumulate, because setBulletDamageModifier adds the increase to the
            // current value, e.g. 1 plus 0.25 gives 1.25. Pickups are refused once the modifier
            // reaches the maximum.
            if (player.gunController.getBulletDamageModifier() < pickup.getMaxDamageIncrease())
            {
                player.gunController.setBulletDamageModifier(pickup.getDamageIncrease());
                pickup.destroyObject();
            }
        } else if (other.CompareTag("BulletSpeedPickup"))
        {
            BulletSpeedPickup pickup = other.GetComponent<BulletSpeedPickup>();
            if (player.gunController.getBulletSpeedModifier() < pickup.getMaxSpeedIncrease())
            {
                player.gunController.setBulletSpeedModifier(pickup.getSpeedIncrease());
                pickup.destroyObject();
            }
        } else if (other.CompareTag("TimeBetweenShotsPickup"))
        {
            TimeBetweenShotsPickup pickup = other.GetComponent<TimeBetweenShotsPickup>();
            // Here the limit is a floor. setTimeBetweenShotsModifier subtracts, so 1 with a 0.1
            // decrease becomes 0.9, and pickups are refused once the modifier is at or below
            // getMaxTimeDecrease.
            if (player.gunController.getTimeBetweenShotsModifier() > pickup.getMaxTimeDecrease())
            {
                player.gunController.setTimeBetweenShotsModifier(pickup.getTimeDecrease());
                pickup.destroyObject();
            }
        } else if (other.CompareTag("Invulnerability"))
        {
            InvincibilityPickup invulnerability = other.GetComponent<InvincibilityPickup>();
            // Refused while the player already cannot be damaged, whether from an earlier pickup
            // or the spawn window, so one invincibility run does not start on top of another.
            if (player.canPlayerBeDamaged() && invulnerability.isReadyForPickup())
            {
                StartCoroutine(setInvincibility(invulnerability.duration));
                invulnerability.setPickupInactiveAndRespawn();
            }
        } else if (other.CompareTag("WeaponUpgrade"))
        {
            WeaponUpgradePickup pickup = other.GetComponent<WeaponUpgradePickup>();
            Weapon weapon = player.gunController.getCurrentWeapon();
            // Upgrades apply to whichever weapon is selected at the moment of contact.
            if (weapon.getWeaponUpgradeLevel() < pickup.getMaxLevelIncrease())
            {
                weapon.setWeaponUpgradeLevel(weapon.getWeaponUpgradeLevel() + pickup.getLevelIncrease());
                pickup.destroyObject();
            }
        } else if (other.CompareTag("WeaponPickup"))
        {
            WeaponPickup pickup = other.GetComponent<WeaponPickup>();
            WeaponController controller = player.gunController;

            if (pickup.isReadyForPickup())
            {
                // Slot numbers match the inventory order set up in WeaponController.Start: 1 is
                // the shotgun, through 6 for the airstrike.
                if (controller.inventory[pickup.weaponIndex] == null)
                {
                    switch (pickup.weaponIndex)
                    {
                        case 1:
                            controller.inventory[1] = controller.shotgun;
                            break;
                        case 2:
                            controller.inventory[2] = controller.railgun;
                            break;
                        case 3:
                            controller.inventory[3] = controller.mineLayer;
                            break;
                        case 4:
                            controller.inventory[4] = controller.shield;
                            break;
                        case 5:
                            controller.inventory[5] = controller.cannon;
                            break;
                        case 6:
                            controller.inventory[6] = controller.airstrike;
                            break;
                        default:
                            break;
                    }
                    pickup.setPickupInactiveAndRespawn();
                } else
                {
                    // An owned weapon is refilled to max ammo; if it is already full, the pickup
                    // stays in place.
                    Weapon inventoryWeapon = controller.inventory[pickup.weaponIndex];
                    if (inventoryWeapon.getCurrentAmmo() < inventoryWeapon.getMaxAmmo())
                    {
                        inventoryWeapon.setCurrentAmmo(inventoryWeapon.getMaxAmmo());
                        pickup.setPickupInactiveAndRespawn();
                    }
                }
            }
        }
    }

    /// <summary>
    /// unlimitedBoostCount lets overlapping pickups stack: each run raises it and lowers it again
    /// after its own duration.
    /// </summary>
    public IEnumerator setUnlimitedBoost(int speed, int duration)
    {
        gameController.uiTextManager.setPowerupAndTimer("Unlimited Boost", duration);
        gameController.uiTextManager.currentlyActivePowerupCount++;
        unlimitedBoostCount++;
        player.unlimitedBoost = true;
        yield return new WaitForSeconds(duration);
        gameController.uiTextManager.currentlyActivePowerupCount--;
        // Stays on while a later pickup's timer still runs.
        unlimitedBoostCount--;
        player.unlimitedBoost = unlimitedBoostCount > 0;
    }

    public IEnumerator setInvincibility(int duration)
    {
        // The UI powerup count and the immunity set here are undone after duration seconds.
        GameController controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        controller.uiTextManager.setPowerupAndTimer("Invulnerability", duration);
        controller.uiTextManager.currentlyActivePowerupCount++;
        player.setPlayerCanBeDamaged(false);
        yield return new WaitForSeconds(duration);
        controller.uiTextManager.currentlyActivePowerupCount--;
        player.setPlayerCanBeDamaged(true);
    }
}
