/*
 * Takes 5 health from each player or bot inside the orb's trigger, on every physics step while
 * they stay there.
 */
using UnityEngine;
/**
 * Controls the Traction Orb's hitbox dealing damage to players that get too close.
 */
public class TractionOrbDamageController : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController player = other.GetComponent<PlayerController>();
            // Players are only hurt when canPlayerBeDamaged allows it. Bots are hurt with no such
            // check.
            if (player.canPlayerBeDamaged())
            {
                // The subtraction is done in integers, so the rounded result is exactly the old
                // health minus 5.
                player.setCurrentHealth((int)Mathf.Round((float)(player.getCurrentHealth() - 5)));
            }
        }
        if (other.CompareTag("Bot"))
        {
            BotController bot = other.GetComponent<BotController>();
            bot.setCurrentHealth((int)Mathf.Round((float)(bot.getCurrentHealth() - 5)));
        }
    }
}
