/*
 * Base projectile that applies damage by tag on trigger contact and records who dealt it.
 * Subclasses move the body and usually set destroyOnCollision in Start. Firing code is expected to
 * set speed, damage, color, owner and, for bot or turret shooters, the owner object. Owner strings
 * are compared against target tags, so a shooter never hurts objects of its own tag.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    private float bulletSpeed;

    private int bulletDamage;

    /// <summary>
    /// False by default from the constructor, so shots that never set it pass through ground and
    /// walls.
    /// </summary>
    public bool destroyOnCollision;

    public Rigidbody rb;

    protected Vector3 rotation;

    protected Material m;

    protected Color bulletColor;

    public string bulletOwner;

    public GameObject bulletOwnerObject;

    public bool destroyTimeCheck;

    public float destroyTimer;

    public BulletController()
    {
        destroyOnCollision = false;
    }

    /// <summary>
    /// Tags are checked in order and only the first match applies, so each contact hits at most one
    /// kind of target.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground"))
        {
            if (destroyOnCollision)
            {
                Destroy(this.gameObject);
            }
        }
        else if (other.CompareTag("UnbreakableWall"))
        {
            if (destroyOnCollision)
            {
                Destroy(this.gameObject);
            }
        }
        else if (other.CompareTag("LaserWall"))
        {
            // An active laser wall removes any bullet, even one with destroyOnCollision off.
            if (other.GetComponent<laserWallController>().isOn)
            {
                Destroy(this.gameObject);
            }
        }
        else if (other.CompareTag("BreakableWall"))
        {
            BreakableWallController wall = other.GetComponent<BreakableWallController>();
            // Breakable walls take damage from every owner, including turrets and bots.
            wall.setHealth(wall.getHealth() - getBulletDamage());
            if (destroyOnCollision)
            {
                Destroy(this.gameObject);
            }
        }
        else if (other.CompareTag("Turret"))
        {
            if(bulletOwner != "Turret")
            {
                EnemyTurretController turret = other.GetComponent<EnemyTurretController>();

                turret.setCurrentHealth(turret.getCurrentHealth() - getBulletDamage());

                if (destroyOnCollision)
                {
                    Destroy(this.gameObject);
                }
                // Destroy is deferred to the end of the frame, so this still runs after the
                // Destroy call above.
                turret.setLastDamagedBy(bulletOwner);
            }
        } else if (other.CompareTag("SpinTurret"))
        {
            if (bulletOwner != "SpinTurret")
            {
                SpinTurretController spinTurret = other.GetComponent<SpinTurretController>();

                spinTurret.setCurrentHealth(spinTurret.getCurrentHealth() - getBulletDamage());

                if (destroyOnCollision)
                {
                    Destroy(this.gameObject);
                }
                // The "Spin " prefix marks hits on spin turrets, for example "Spin Player".
                spinTurret.setLastDamagedBy("Spin " + bulletOwner);
            }
        } else if (other.CompareTag("Player"))
        {
            if (bulletOwner != "Player")
            {
                PlayerController player = other.GetComponent<PlayerController>();
                // An invulnerable player still removes a colliding bullet and still has the last
                // attacker recorded.
                if (player.canPlayerBeDamaged())
                {
                    player.setCurrentHealth(player.getCurrentHealth() - getBulletDamage());
                }

                if (destroyOnCollision)
                {
                    Destroy(this.gameObject);
                }
                // The Bot, Turret and SpinTurret cases need bulletOwnerObject set with the
                // matching gun component, or the lookup fails.
                switch (bulletOwner)
                {
                    case "Bot": 
                        // The attacker text is the weapon name plus the shooter kind, for example
                        // "Machine Gun Bot" if the weapon name is "Machine Gun".
                        player.setLastDamagedBy(bulletOwnerObject.GetComponent<BotGunController>().activeWeapon.getWeaponName() + " Bot");
                        break;
                    case "Turret":
                        player.setLastDamagedBy(bulletOwnerObject.GetComponent<TurretGunController>().weapon.getWeaponName() + " Turret");
                        break;
                    case "SpinTurret":
                        player.setLastDamagedBy(bulletOwnerObject.GetComponent<SpinTurretGunController>().machineGun.getWeaponName() + " Spin Turret");
                        break;
                    default: 
                        player.setLastDamagedBy(bulletOwner);
                        break;
                }

            }
        } else if (other.CompareTag("Bot"))
        {
            if (bulletOwner != "Bot")
            {
                BotController bot = other.GetComponent<BotController>();
                bot.setCurrentHealth(bot.getCurrentHealth() - getBulletDamage());
                // Only the bot branch refreshes a health bar here; other targets take the new
                // value without a bar update.
                bot.healthBar.setHealth(bot.getCurrentHealth());

                if (destroyOnCollision)
                {
                    Destroy(this.gameObject);
                }
                bot.setLastDamagedBy(bulletOwner);
            }
        }
    }

    public float getBulletSpeed() { 
        return this.bulletSpeed;
    }

    public void setBulletSpeed(float _speed)
    {
        this.bulletSpeed = _speed;
    }

    public int getBulletDamage()
    {
        return bulletDamage;
    }

    public void setBulletDamage(float damage)
    {
        // The cast truncates toward zero, so 12.7 damage becomes 12.
        this.bulletDamage = (int)damage;
    }

    public void setBulletCollision(bool collide)
    {
        this.destroyOnCollision = collide;
    }

    public void setBulletColor(Color color)
    {
        this.bulletColor = color;
    }

    public void setBulletOwner(string owner)
    {
        this.bulletOwner = owner;
    }

    public void setBulletOwnerObject(GameObject obj)
    {
        this.bulletOwnerObject = obj;
    }

    public string getBulletOwner()
    {
        return bulletOwner;
    }
}
