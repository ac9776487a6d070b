/*
 * Base component for destructible objects: it holds health, max-health and last-attacker state,
 * and it can burst into death particles. On death it deactivates the object and hands it to a
 * freshly spawned ActiveObjectSpawner for respawn. Subclasses are expected to fill respawnTime,
 * defaultMaxHealh and the health fields before the death path runs. For example,
 * BreakableWallController checks health in Update, then calls explodeOnDeath and then
 * setInactiveAndBeginRespawnTimer.
 */
using UnityEngine;

public class ActiveObject : MonoBehaviour
{
    /// <summary>
    /// Spawners are instantiated at this shared point, away from the play area.
    /// </summary>
    public static Vector3 spawnerDefaultPosition = new Vector3(0, 1000, 0);

    protected float respawnTime;

    public ActiveObjectSpawner activityRespawner;

    protected int currentHealth;

    protected int currentMaxHealth;

    protected int defaultMaxHealh;

    protected bool isAlive;

    public GenericParticle deathParticle;

    int explosionParticleSpeed = 25;

    private string lastDamagedBy;

    public void setInactiveAndBeginRespawnTimer(Vector3 position, Quaternion rotation)
    {
        // Deactivating first stops this object's Update, so a subclass's health-zero check does
        // not trigger another spawner next frame.
        this.gameObject.SetActive(false);

        // A new spawner is created per death; the inactive object relies on it to come back after
        // respawnTime seconds.
        ActiveObjectSpawner activeObjectSpawner = Instantiate(activityRespawner, spawnerDefaultPosition, Quaternion.identity);

        activeObjectSpawner.respawnObject(this.gameObject, position, this.respawnTime, rotation);
    }

    public void setInactiveAndBeginRespawnTimer(Quaternion rotation)
    {
        this.gameObject.SetActive(false);

        ActiveObjectSpawner activeObjectSpawner = Instantiate(activityRespawner, spawnerDefaultPosition, Quaternion.identity);

        // Unlike the overload above, this one passes the fixed point (-100, -100, -100) instead of
        // a caller-supplied position.
        activeObjectSpawner.respawnObject(this.gameObject, new Vector3(-100, -100, -100), this.respawnTime, rotation);
    }

    public void explodeOnDeath()
    {

        for (int i = 0; i < 75; i++)
        {
            // Negative pitch tilts the forward vector upward and the yaw covers 0 to 359 degrees,
            // so 75 particles fan out in an upward cone.
            createDeathParticle(new Vector2(Random.Range(-10, -90), Random.Range(0, 360)));
        }
    }

    private void createDeathParticle(Vector2 angle)
    {
        Transform parentGameObject = this.gameObject.transform;

        Quaternion rotationOffSetRef = Quaternion.Euler(angle.x, angle.y, 0f);

        // The offset is applied in the object's local frame, so the cone follows the object's own
        // tilt.
        Quaternion spawnParticleRotation = parentGameObject.rotation * rotationOffSetRef;

        // Particles start 0.5 units above the pivot.
        Vector3 spawnPosition = new Vector3(parentGameObject.position.x, parentGameObject.position.y + 0.5f, parentGameObject.position.z);

        GenericParticle spawnedParticle = Instantiate(deathParticle, spawnPosition, spawnParticleRotation);

        spawnedParticle.setSpeed(explosionParticleSpeed);
        spawnedParticle.setLifetime(10);
    }

    public void setCurrentHealth(int health) { currentHealth = health; }

    public int getCurrentHealth() { return currentHealth; }

    public int getDefaultMaxHealth() { return defaultMaxHealh; }

    public int getCurrentMaxHealth() { return currentMaxHealth; }

    public void setCurrentMaxHealth(int health) { currentMaxHealth = health; }

    public string getLastDamagedBy() { return lastDamagedBy; }

    public void setLastDamagedBy(string by) { lastDamagedBy = by; }
}
