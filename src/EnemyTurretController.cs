using UnityEngine;

// this pretain to the simple enemy turrets found throughout the scene
public class EnemyTurretController : ActiveObject
{
    // point that the turret goes to when respawning
    public float positionToGoTo = 1.5f;

    // references to other objects on the turret
    public TurretBoundaryController boundary;
    public TurretGunController gunController;
    public HealthBar healthBar;
    // scrap metal prefab
    private ScrapHealth scrap;
    private bool respawning;

    // Start is called before the first frame update
    void Start()
    {
        this.scrap = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.scrapHealth;
        this.defaultMaxHealh = 100;
        this.currentHealth = this.defaultMaxHealh;
        this.respawnTime = 10;
        // Starts rising from its placed position until it reaches positionToGoTo.
        this.respawning = true;
        healthBar.setMaxHealth(this.defaultMaxHealh);
    }

    // Update is called once per frame
    void Update()
    {
        // slowly move turred upwards to surface once destroyed
        if(respawning){
            if(transform.position.y < this.positionToGoTo){
                // Rises at 2.5 units per second; from the respawn depth of -2 to 1.5 takes about
                // 1.4 seconds.
                transform.Translate(new Vector3(0, 2.5f, 0) * Time.deltaTime);
            }
            else{
                respawning = false;
            }
        }
        // if the turret is not currently respawning, then update health and target player
        // if the turret dies reset it and spawn a scrap metal object
        // otherwise hide and deactivate it until respawn countdown is over
        else{
            healthBar.setHealth(this.currentHealth);
            // set player reference
            gunController.targetPlayer = boundary.getTargetedPlayer();

            if(currentHealth <= 0){
                explodeOnDeath();
                Instantiate(
                    this.scrap,
                    new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z) + transform.forward * 3 ,
                    Quaternion.identity
                );
                // Sent to a height of -2 so it can rise back up, with a ten second respawn time.
                setInactiveAndBeginRespawnTimer(new Vector3(transform.position.x, -2, transform.position.z), transform.rotation);
            }
        }
    }

}
