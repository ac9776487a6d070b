using UnityEngine;

// this class applies all per tick effects on this object
public class BottomTeleportController : MonoBehaviour {
    // top teleporter to teleport player to
    public TopTeleportController top;
    // boundary at top to check if objects are currently at the top teleporter
    public TurretBoundaryController topBoundary;
    // time buffer between teleporting
    private float cooldown;
    /// <summary>
    /// Counts down only while used is set and nobody stands on the paired top pad; reset to the one
    /// second cooldown on each teleport.
    /// </summary>
    public float currentCooldown;
    // check to see if the top teleport has been used
    public bool used;
    // check to see if only bots can use this teleporter along with top teleporter
    public bool botOnly;
    // Mesh renderer used if not visible to player
    private MeshRenderer meshRen;

    // cached material values for red teleporter
    private Material m;
    private Color originalColor;

    void Start() {
        cooldown = 1f;
        currentCooldown = cooldown;
        used = false;
        // Accessing material gives this renderer its own instance, so colour changes here do not
        // touch other objects sharing the asset.
        m = GetComponent<Renderer>().material;
        meshRen = GetComponent<MeshRenderer>();
        originalColor = m.color;
    }

    void Update() {
        if(botOnly){
            // teleporter will be transparent if bot only
            m.color = new Color(0.9f, 0f, 0.1f, 0f);
            // Hidden every frame while bot only; the cooldown branch below re-enables it, so it
            // flickers visible only during a cooldown.
            meshRen.enabled = false;
        }

        // if there are no objects currently at the top teleporter, then teleport players and bots
        if(this.topBoundary.getTargetedPlayer() == false && this.topBoundary.getTargetedBot() == false && used){
            // start cooldown after an object has used a teleporter
            if(currentCooldown > 0){
                // Red, partly transparent tint marks the pad as cooling down.
                m.color = new Color(0.9f, 0f, 0.1f, 0.8f);
                currentCooldown -= Time.deltaTime;
                if(botOnly){
                    meshRen.enabled = true;
                }
            }
            // once cooldown has finished, then reset and mark teleporter active
            else{
                if(!botOnly){
                    // Bot only pads skip this because Update already forces them fully transparent
                    // each frame.
                    m.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
                }
                currentCooldown = cooldown;
                this.used = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        moveObjects(other);
    }

    private void OnTriggerStay(Collider other) {
        // Stay is handled as well as Enter, so an object already standing on the pad is moved as
        // soon as the cooldown ends.
        moveObjects(other);
    }

    // general function used to teleport a player or bot
    private void moveObjects(Collider other){
        // logic when a player uses a teleporter
        if(this.used == false){
            if(other.CompareTag("Player")){
                if(!botOnly){
                    PlayerController player = other.GetComponent<PlayerController>();
                    // Placed two units ahead along the player's facing so it lands beside the top
                    // pad's trigger rather than inside it and is not sent straight back.
                    player.transform.position = this.top.transform.position + (player.transform.forward * 2);
                    this.used = true;
                    this.currentCooldown = this.cooldown;
                    // Locks the partner pad too, with a three second cooldown, so the arrival
                    // cannot bounce the object back at once.
                    this.top.used = true;
                    this.top.currentCooldown = 3;
                }
            }
            // logic when a bot uses a teleporter
            else if(other.CompareTag("Bot")){
                BotController bot = other.GetComponent<BotController>();
                // Only bots heading for a teleporter are moved, so bots chasing the player across
                // a pad stay on their floor.
                if(bot.seekingTeleporter == true){
                    // The navigation agent is turned off before the position is set, since an
                    // active agent would hold the bot to its current mesh position; BotController
                    // re-enables it next frame.
                    bot.agent.enabled = false;
                    bot.transform.position = this.top.transform.position + (bot.transform.forward * 2);
                    this.used = true;
                    this.currentCooldown = this.cooldown;
                    this.top.used = true;
                    this.top.currentCooldown = 3;
                }
            }
        }
    }
}
