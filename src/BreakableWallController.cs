using UnityEngine;

/// <summary>
/// Wall with 100 health that explodes and respawns 6 s after being destroyed.
/// </summary>
public class BreakableWallController : ActiveObject
{
    // Start is called before the first frame update
    void Start()
    {
        defaultMaxHealh = 100;
        // Start runs only on first activation, so health is not reset here after a respawn.
        currentHealth = defaultMaxHealh;
        respawnTime = 6;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; deactivating on the same frame stops repeat bursts.
        if (currentHealth <= 0)
        {
            explodeOnDeath();
            setInactiveAndBeginRespawnTimer(this.gameObject.transform.position, this.gameObject.transform.rotation);
        }
    }

    public void setHealth(int health)
    {
        currentHealth = health;
    }

    public int getHealth()
    {
        return currentHealth;
    }
}
