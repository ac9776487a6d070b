/*
 * Pulls the player and the bot that the linked boundary reports as targets toward the orb's
 * position on the x-z plane. This happens on every physics step.
 */
using UnityEngine;
/**
 * Controls the Traction Orb hazards when they are instaniated in the scene.
 */
public class TractionOrbController : MonoBehaviour
{
    //Boundaries
    public TurretBoundaryController tractionBoundary;

    /// <summary>
    /// Both fields are refreshed from tractionBoundary on every FixedUpdate, so a null means no
    /// current target.
    /// </summary>
    PlayerController player;
    BotController bot;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void FixedUpdate()
    {
        player = tractionBoundary.getTargetedPlayer();
        bot = tractionBoundary.getTargetedBot();
        Vector2 cage = new Vector2(transform.position.x, transform.position.z);
        if (player != null)
        {
            Rigidbody playerRig = player.GetComponent<Rigidbody>();
            Vector2 play = new Vector2(player.transform.position.x, player.transform.position.z);
            // The pull grows with the horizontal distance. VelocityChange ignores mass, so a
            // player 10 units away gains 0.5 units per second of speed toward the orb each step.
            playerRig.AddForce((new Vector3(cage.x, 0, cage.y) - new Vector3(play.x, 0, play.y)) * 0.05f, ForceMode.VelocityChange);
        }
        if (bot != null)
        {
            Rigidbody botRig = bot.GetComponent<Rigidbody>();
            Vector2 botPos = new Vector2(bot.transform.position.x, bot.transform.position.z);
            // Bots are pulled twice as hard as players, with a factor of 0.1.
            botRig.AddForce((new Vector3(cage.x, 0, cage.y) - new Vector3(botPos.x, 0, botPos.y)) * 0.1f, ForceMode.VelocityChange);
        }
    }

}
