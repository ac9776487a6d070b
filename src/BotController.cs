using UnityEngine;
using UnityEngine.AI;

// this class handles all logic for movement, physics, and other actions that relate to the bot
public class BotController : ActiveObject
{
    // navigation mesh
    public NavMeshAgent agent;
    // closest teleporter coordinates
    public bool seekingTeleporter;
    public Vector3 teleporterPosition;
    
    // stopping distance for nav mesh
    public int stoppingDistance = 3;

    // max speed for nav mesh
    public int maxSpeed = 7;

    // bot starting health
    public int botHealth = 80;

    // bot respawn time
    public int botRespawnTime = 3;

    // player game object
    private PlayerController player;
    // references to other objects on the bot
    private GameObject playerObj;
    public BotGunController gunController;
    public TurretBoundaryController selectionBoundary;
    public TurretBoundaryController shootingBoundary;
    public HealthBar healthBar;
    
    // reference to upgrade pickup objects
    public BulletDamage bulletDamage;
    public BulletSpeed bulletSpeed;
    public TimeBetweenShots timeBetweenShots;
    private WeaponUpgrade weaponUpgrade;

    private GameController gameController;

    // Start is called before the first frame update
    void Start(){
        this.gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        this.bulletDamage = this.gameController.loader.bulletDamage;
        this.bulletSpeed = this.gameController.loader.bulletSpeed;
        this.timeBetweenShots = this.gameController.loader.timeBetweenShots;
        this.weaponUpgrade = this.gameController.loader.weaponUpgrade;
        // Health and respawn time are copied into fields from ActiveObject so inspector values
        // apply per bot.
        this.defaultMaxHealh = this.botHealth;
        this.currentHealth = this.defaultMaxHealh;
        this.respawnTime = this.botRespawnTime;
        // Uses currentMaxHealth, while Update resets the bar to defaultMaxHealh each frame.
        healthBar.setMaxHealth(this.currentMaxHealth);
        this.seekingTeleporter = false;
        this.agent.speed = this.maxSpeed;
    }

    // Update is called once per frame
    void Update(){
        // update health bar
        healthBar.setMaxHealth(this.defaultMaxHealh);
        healthBar.setHealth(this.currentHealth);
        // get player object if not null
        playerObj = GameObject.FindGameObjectWithTag("Player");  
        if(playerObj != null){
            player = playerObj.GetComponent<PlayerController>();
            // if the player and bot are on the same layer head towards them and the player
            if(Mathf.Round(Mathf.Abs(Mathf.Round(this.transform.position.y) - Mathf.Round(player.transform.position.y))) <= 2){
                this.seekingTeleporter = false;
                this.agent.enabled = true;
                // Stops three units short of the player instead of walking into it.
                this.agent.stoppingDistance = 3;
                this.agent.SetDestination(player.transform.position);
            }
            // if the player is above the level of the bot, head towards the bottom teleporter
            else if(Mathf.Round(player.transform.position.y) > Mathf.Round(this.transform.position.y) && Mathf.Round(player.transform.position.y) > 4){
                this.seekingTeleporter = true;
                this.agent.enabled = true;
                this.agent.stoppingDistance = 0;
                this.teleporterPosition = getClosestObjectAtLevel("BottomTeleporter");
                this.agent.SetDestination(this.teleporterPosition);
            }
            // if the player is below the level of the bot, head towards the top teleporter
            else if(Mathf.Round(player.transform.position.y) < Mathf.Round(this.transform.position.y) && Mathf.Round(this.transform.position.y) > 4){
                this.seekingTeleporter = true;
                this.agent.enabled = true;
                this.agent.stoppingDistance = 0;
                this.teleporterPosition = getClosestObjectAtLevel("TopTeleporter");
                this.agent.SetDestination(this.teleporterPosition);
            }
        }
        // if the player is null and the bot is at the top level, then head towards the top teleporter
        else{
            // Re-enabled every frame, which also restores it after a teleport turned it off.
            this.agent.enabled = true;
            if(Mathf.Round(this.transform.position.y) > 4){
                this.seekingTeleporter = true;
                this.agent.stoppingDistance = 0;
                this.teleporterPosition = getClosestObjectAtLevel("TopTeleporter");
                this.agent.SetDestination(this.teleporterPosition);
            }
            // otherwise head towards the re-group point
            else{
                this.seekingTeleporter = false;
                this.agent.stoppingDistance = 0;
                this.agent.SetDestination(gameController.botRegroupPoint);
            }
        }

        // set the gun controller player reference
        this.gunController.targetPlayer = this.shootingBoundary.getTargetedPlayer();

        // if the bot dies, then update the score if the player was the last unit to damage it 
        // spawn a weapon pickup at the position of the bot if their score is a multiple of 3
        // kill the bot
        if(this.currentHealth <= 0){
            if(this.getLastDamagedBy() == "Player"){
                gameController.scoreManager.incrementScore(1);
                // A weapon pickup drops on every third player kill, for example at kills 3, 6 and
                // 9.
                if(gameController.scoreManager.getScore() % 3 == 0){
                    Instantiate(
                        this.weaponUpgrade,
                        this.transform.position,
                        Quaternion.identity
                    );
                }
            }
            killAndRespawnBot();
        }
    }

    // a function that finds the closest object on the same level as the bot
    private Vector3 getClosestObjectAtLevel(string tagToLookFor){
        // Objects further than 10000 units are ignored; with no match Vector3.zero is returned and
        // the bot walks to the origin.
        float currentClosestDistance = 10000;
        Vector3 currentClosestVector = Vector3.zero;
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tagToLookFor);
        // increment through array of objects
        foreach (GameObject obj in objs){
            Vector3 objVector = obj.transform.position;
            // if the object is on the same level as the bot do the distance calculations
            if(Mathf.Abs(Mathf.Round(this.transform.position.y - 0.1f) - Mathf.Round(objVector.y)) < 2){
                Vector2 objVector2D = new Vector2(objVector.x, objVector.z); 
                // Distance is measured on the ground plane only, ignoring height.
                float distance = Vector2.Distance(new Vector2(this.transform.position.x, this.transform.position.z), objVector2D);
                // if the distance is smaller than the current closest distance, replace current values
                if(distance < currentClosestDistance){
                    currentClosestDistance = distance;
                    currentClosestVector = objVector;
                }
            }
        }

        return currentClosestVector;
    }

    // this function just wraps two other functions to kill and respawn the bot
    public void killAndRespawnBot(){
        explodeOnDeath();
        // Bots respawn facing the identity rotation.
        setInactiveAndBeginRespawnTimer(Quaternion.identity);
    }

    // get and seth the current nav mesh speed
    public float getCurrentSpeed(){
        return this.agent.speed;
    }

    public void setCurrentSpeed(float speed){
        this.agent.speed = speed;
    }
}
