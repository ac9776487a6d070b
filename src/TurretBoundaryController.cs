using UnityEngine;

/// <summary>
/// Tracks at most one player and one bot inside the trigger volume, for turrets and mines to query
/// as their current targets.
/// </summary>
public class TurretBoundaryController : MonoBehaviour
{
    private PlayerController player;
    private BotController bot;
    // Start is called before the first frame update
    void Start()
    {
        player = null;
        bot = null;
    }

    private void OnTriggerStay(Collider other)
    {
        // The null check keeps the first target locked in; a second player entering never replaces
        // it until the first leaves.
        if(other.CompareTag("Player") && player == null)
        {
            player = other.GetComponent<PlayerController>();
        }
        if (other.CompareTag("Bot") && bot == null)
        {
            bot = other.GetComponent<BotController>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the tracked object clears the slot, so another player leaving the volume does not
        // drop the current target.
        if (other.CompareTag("Player") && other.GetComponent<PlayerController>() == player && player!=null)
        {
            player = null;
        }
        if (other.CompareTag("Bot") && other.GetComponent<BotController>() == bot && bot != null)
        {
            bot = null;
        }
    }

    public PlayerController getTargetedPlayer()
    {
        if(player == null)
        {
            return null;
        }
        return player;
    }

    public BotController getTargetedBot()
    {
        if (bot == null)
        {
            return null;
        }
        return bot;
    }

    /// <summary>
    /// A disabled target never fires OnTriggerExit, so the slot is cleared here instead or it would
    /// stay targeted forever.
    /// </summary>
    private void Update()
    {
        //if player gets hit while rolling while the turret is targeting them, the object is deactivated and the target has to null to fix this.
        if (player != null && player.gameObject.activeSelf == false)
        {
            player = null;
        }

        if (bot != null && bot.gameObject.activeSelf == false)
        {
            bot = null;
        }
    }

}
