/*
 * Reacts to colliders leaving this trigger: players and bots respawn through their controllers,
 * PlayerComponent objects are ignored, and anything else is destroyed.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    // Kill anything leaving the map
    void OnTriggerExit (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController player = other.GetComponent<PlayerController>();
            // Stops the player's timer and flags its time for recording before the respawn.
            player.timer.currentlyActive = false;
            player.timer.recordTime = true;
            player.killAndRespawnPlayer();
        }else if (other.CompareTag("Bot"))
        {
            BotController bot = other.GetComponent<BotController>();
            bot.killAndRespawnBot();
        }
        else if (!other.CompareTag("PlayerComponent")){
            Destroy(other.gameObject);
        } 

    }
}
