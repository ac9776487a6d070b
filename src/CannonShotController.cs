/*
 * Straight-flying cannon shell. It is pushed forward at a constant speed every physics step and is
 * destroyed on first ground, wall or target contact. Its destruction triggers a particle burst and
 * flat area damage to every player, bot, turret and spin turret collider within explosionRadius.
 */
using UnityEngine;

public class CannonShotController : BulletController
{

    public float explosionRadius;
    public GenericParticle deathParticle;

    // Start is called before the first frame update
    void Start()
    {
        
        // The particle prefab comes from the GameController's loader, replacing any inspector
        // value.
        deathParticle = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.deathParticle;
        rb = this.GetComponent<Rigidbody>();
        // True so that base-class contact handling destroys the shell, which leads into
        // OnDestroy's explosion.
        destroyOnCollision = true;
        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Velocity is reassigned each step, so gravity and contacts never slow the shell.
        rb.velocity = this.transform.forward * getBulletSpeed();
    }

    void OnDestroy()
    {
        explodeOnDeath();
        // Every collider in the sphere counts, so an object with two colliders inside the radius
        // loses 50 twice; no owner check applies here and no attacker is recorded.
        Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, explosionRadius);
        foreach (Collider hit in hitColliders)
        {
            if (hit.CompareTag("Player"))
            {
                PlayerController player = hit.GetComponent<PlayerController>();
                player.setCurrentHealth(player.getCurrentHealth() - 50);
            }
            if (hit.CompareTag("Bot"))
            {
                BotController bot = hit.GetComponent<BotController>();
                bot.setCurrentHealth(bot.getCurrentHealth() - 50);
            }
            if (hit.CompareTag("Turret"))
            {
                EnemyTurretController turret = hit.GetComponent<EnemyTurretController>();
                turret.setCurrentHealth(turret.getCurrentHealth() - 50);
            }
            if (hit.CompareTag("SpinTurret"))
            {
                SpinTurretController spin = hit.GetComponent<SpinTurretController>();
                spin.setCurrentHealth(spin.getCurrentHealth() - 50);
            }
        }
    }


    public void explodeOnDeath()
    {
        // 25 short-lived particles, a smaller burst than ActiveObject's 75.
        for (int i = 0; i < 25; i++)
        {
            createDeathParticle(new Vector2(Random.Range(-10, -90), Random.Range(0, 360)));
        }
    }

    private void createDeathParticle(Vector2 angle)
    {
        Transform parentGameObject = this.gameObject.transform;

        Quaternion rotationOffSetRef = Quaternion.Euler(parentGameObject.rotation.x + angle.x,
            parentGameObject.rotation.y + angle.y,
            parentGameObject.rotation.z);

        Quaternion spawnParticleRotation = parentGameObject.rotation * rotationOffSetRef;

        Vector3 spawnPosition = new Vector3(parentGameObject.position.x, parentGameObject.position.y + 0.5f, parentGameObject.position.z);

        GenericParticle spawnedParticle = Instantiate(deathParticle, spawnPosition, spawnParticleRotation);

        spawnedParticle.setSpeed(20f);
        // Lifetime 1 second at speed 20, so particles travel about 20 units.
        spawnedParticle.setLifetime(1);
    }

    /// <summary>
    /// The integer radius is stored as a float for the OverlapSphere query.
    /// </summary>
    public void setExplosionRadius(int radius)
    {
        this.explosionRadius = radius;
    }
}
