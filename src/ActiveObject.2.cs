using UnityEngine;

public class ActiveObject: MonoBehaviour
{
    [SerializeField]
    public GameObject explodeParticle;

    private string lastDamagedBy;
    protected bool isActive;
    protected float respawnTime;
    protected int defaultMaxHealh;
    protected int currentMaxHealth;
    protected int currentHealth;

    /// <summary>
    /// Spawns the death effect at this object's position, rotated to face up, and destroys the
    /// effect after 0.75 seconds.
    /// </summary>
    protected void explodeOnDeath()
    {
        GameObject go = Instantiate(explodeParticle, transform.position, Quaternion.Euler(-90f, 0f, 0f));
        Destroy(go, 0.75f);
    }

    /// <summary>
    /// Deactivates this object and attaches a spawner to it that recreates it after respawnTime.
    /// </summary>
    protected void setInactiveAndBeginRespawnTimer(Quaternion rotation)
    {
        gameObject.SetActive(false);
        isActive = false;

        // The spawner is added to this same deactivated object, which it later destroys.
        ActiveObjectSpawner respawnpanel = gameObject.AddComponent<ActiveObjectSpawner>();
        // (-100, -100, -100) tells the spawner to pick a respawn point instead of a fixed
        // position.
        respawnpanel.respawnObject(gameObject, new Vector3(-100f, -100f, -100f), respawnTime, rotation);
    }

    public void setCurrentHealth(int health)
    {
        currentHealth = health;
    }

    public void setCurrentMaxHealth(int maxHealth)
    {
        currentMaxHealth = maxHealth;
    }

    public int getDefaultMaxHealth()
    {
        return defaultMaxHealh;
    }

    public int getCurrentMaxHealth()
    {
        return currentMaxHealth;
    }

    public int getCurrentHealth()
    {
        return currentHealth;
    }

    public void setLastDamagedBy(string name)
    {
        lastDamagedBy = name;
    }

    public string getLastDamagedBy()
    {
        return lastDamagedBy;
    }
}
