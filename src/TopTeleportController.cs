using UnityEngine;

// this class applies all per tick effects on this object
public class TopTeleportController : MonoBehaviour {
    // bottom teleporter to teleport player to
    public BottomTeleportController bottom;
    // boundary at the bottom to check if objects are currently at the bottom teleporter
    public TurretBoundaryController bottomBoundary;
    // time buffer between teleporting
    private float cooldown;
    // check to see if the bottom teleport has been used
    public float currentCooldown;
    /// <summary>
    /// Set by either pad of the pair; while true this pad ignores all objects.
    /// </summary>
    public bool used;
    // check to see if only bots can use this teleporter along with bottom teleporter
    public bool botOnly;
    private MeshRenderer meshRen;
    // cached material values for red teleporter
    private Material m;
    private Color originalColor;

    // Start is called before the first frame update
    void Start()
    {
        cooldown = 1f;
        currentCooldown = cooldown;
        used = false;
        m = GetComponent<Renderer>().material;
        meshRen = GetComponent<MeshRenderer>();
        originalColor = m.color;
    }

    // Update is called once per frame
    void Update()
    {
        if(botOnly){
            // teleporter will be transparent if bot only
            m.color = new Color(0.9f, 0f, 0.1f, 0f);
            // Hidden every frame while bot only; the cooldown branch re-enables it so the pad
            // shows only while cooling down.
            meshRen.enabled = false;
        }

        // if there are no objects currently at the bottom teleporter, then teleport players and bots
        if(bottomBoundary.getTargetedPlayer() == false && bottomBoundary.getTargetedBot() == false && used == true){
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
                    // Bot only pads skip this because Update already forces them fully
                    // transparent.
                    m.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
                }
                currentCooldown = cooldown;
                used = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        moveObjects(other);
    }

    private void OnTriggerStay(Collider other) {
        // Stay is handled too, so an object waiting on the pad is moved once the pad frees.
        moveObjects(other);
    }

    // general function used to teleport a player or bot
    private void moveObjects(Collider other){
        // logic when a player uses a teleporter
        if(used == false){
            if(other.CompareTag("Player")){
                if(!botOnly){
                    PlayerController player = other.GetComponent<PlayerController>();
                    // Offset two units along the player's facing keeps the arrival off the bottom
                    // pad's trigger.
                    player.transform.position = bottom.transform.position + (player.transform.forward * 2);
                    used = true;
                    currentCooldown = cooldown;
                    // Partner pad is locked for three seconds so the arrival is not sent back up
                    // immediately.
                    bottom.used = true;
                    bottom.currentCooldown = 3;
                }
            }
            // logic when a bot uses a teleporter
            else if(other.CompareTag("Bot")){
                BotController bot = other.GetComponent<BotController>();
                // Only bots seeking a teleporter are moved; others pass over the pad.
                if(bot.seekingTeleporter == true){
                    // Agent disabled before the move so navigation does not hold the bot in place;
                    // BotController re-enables it.
                    bot.agent.enabled = false;
                    bot.transform.position = bottom.transform.position + (bot.transform.forward * 2);
                    used = true;
                    currentCooldown = cooldown;
                    bottom.used = true;
                    bottom.currentCooldown = 3;
                }
            }
        }
    }
}
