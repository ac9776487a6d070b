/*
 * Spinning turret with 100 health. After Start it rises to heightValue, then each frame it rotates
 * and updates its health bar. At zero health it explodes and goes inactive through ActiveObject's
 * respawn call.
 */
using UnityEngine;

public class SpinTurretController : ActiveObject
{
    public bool clockwise = true;
    public float rotationSpeed = .75f;
    public HealthBar healthBar;
    private int rotationMod;
    public float heightValue = 1;
    private bool respawning;

    // Start is called before the first frame update
    void Start()
    {
        defaultMaxHealh = 100;
        currentHealth = defaultMaxHealh;
        respawnTime = 5;
        healthBar.setMaxHealth(defaultMaxHealh);
        respawning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (respawning) {
            // Rises 2 units per second until its y reaches heightValue.
            if (transform.position.y < heightValue)
            {
                transform.Translate(new Vector3(0,2,0)*Time.deltaTime);
            }
            else
            {
                respawning = false;
            }
        }
        else
        {
            rotationMod = clockwise ? 1 : -1;
            // Scaled by deltaTime×60, so rotationSpeed is degrees per frame at 60 fps. The default
            // 0.75 turns 45 degrees per second.
            transform.Rotate(new Vector3(0, rotationSpeed * rotationMod * (Time.deltaTime * 60), 0));
            healthBar.setHealth(currentHealth);
            if (currentHealth <= 0)
            {
                explodeOnDeath();
                // Parked at y = -2, keeping x, z and rotation.
                setInactiveAndBeginRespawnTimer(new Vector3(transform.position.x, -2, transform.position.z), transform.rotation);
            }
        }
    }
}
